namespace Quadaria.CrossSections {
  /// <summary>
  /// This class provides defaults for beams and shells.
  /// </summary>
  public class CroSec_Default {
    static CroSec_Default instance;

    readonly CroSec_Beam beam_;
    readonly CroSec_Shell shell_;

    CroSec_Default() {
      beam_ = new CroSec_Circle();
      shell_ = new CroSec_Shell();
    }

    public CroSec_Beam beam { get { return beam_; } }
    public CroSec_Shell shell { get { return shell_; } }

    /// <summary>
    /// The next Instance() call builds fresh defaults; references handed out earlier keep the old
    /// beam and shell.
    /// </summary>
    public static void ClearSingleton() {
      instance = null;
    }
    /// <summary>
    /// Created lazily on first call and not guarded by a lock, so concurrent first calls may build
    /// separate instances.
    /// </summary>
    public static CroSec_Default Instance() {
      return instance ?? (instance = new CroSec_Default());
    }
  } // class CroSec_Default
} // namespace Quadaria.CrossSections
