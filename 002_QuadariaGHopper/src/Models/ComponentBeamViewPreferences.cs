/*
 * Holds the beam result display settings and saves them through .NET's ISerializable interface.
 * Each property starts from a constant default declared at the bottom of the class. Saved data
 * uses short numeric string keys, and the deserialization constructor reads exactly the keys that
 * GetObjectData writes, so both methods must change together. The force-flag array is copied per
 * instance, so the shared default array is not edited.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Quadaria.GHopper.Models
{
  /// <summary>
  /// Preferences for the viewing of the beam in CyveBex
  /// </summary>
  [Serializable()]
  public class ComponentBeamViewPreferences : ISerializable
  {
    #region public getter-setter
    public bool DisplayCrossSectionForcesAsMeshes { get; set; } = DefaultDisplayCrossSectionForcesAsMeshes;

    /// <summary>
    /// ToArray gives each instance its own six-element copy of the defaults, all false, so setting
    /// a flag on one instance leaves the static default and other instances untouched.
    /// </summary>
    public bool[] DisplayCrossSectionForces { get; set; } = DefaultDisplayCrossSectionForces.ToArray();

    public bool DisplayCrossSectionForceNumbers { get; set; } = DefaultDisplayCrossSectionForceNumbers;

    public double ScalingFactorForce { get; set; } = DefaultScalingFactorForceKn;

    public double ScalingFactorMoment { get; set; } = DefaultScalingFactorMomentKnm;

    public int CrossSectionMeshFaceCount { get; set; } = DefaultCrossSectionMeshFaceCount;

    public DrawableBeamEntity BeamEntityToDraw { get; set; } = DefaultBeamResultToDraw;
    #endregion

    #region constructors and serialization
    /// <summary>
    /// Standard constructor
    /// </summary>
    public ComponentBeamViewPreferences()
    {
    }

    /// <summary>
    /// Constructor with serialization info
    /// </summary>
    protected ComponentBeamViewPreferences(SerializationInfo info, StreamingContext context)
    {
      if (info == null) throw new System.ArgumentNullException();

      // Replaces the copied default array with the saved one, so the array's length after loading
      // is whatever was saved.
      DisplayCrossSectionForces = (bool[])info.GetValue("1", typeof(bool[]));
      DisplayCrossSectionForceNumbers = info.GetBoolean("2");

      ScalingFactorForce = info.GetDouble("3");
      ScalingFactorMoment = info.GetDouble("4");

      DisplayCrossSectionForcesAsMeshes = info.GetBoolean("5");

      // The keys jump from "5" to "10", and the writer uses the same keys, so the gap is harmless
      // as long as both sides agree.
      CrossSectionMeshFaceCount = info.GetInt32("10");

      // The enum is saved as a plain int and cast back here; the cast accepts any int, including
      // values that have no named member.
      BeamEntityToDraw = (DrawableBeamEntity)info.GetInt32("11");

    }

    /// <summary>
    /// serialization
    /// </summary>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {

      info.AddValue("1", DisplayCrossSectionForces);
      info.AddValue("2", DisplayCrossSectionForceNumbers);

      info.AddValue("3", ScalingFactorForce);
      info.AddValue("4", ScalingFactorMoment);

      info.AddValue("5", DisplayCrossSectionForcesAsMeshes);

      info.AddValue("10", CrossSectionMeshFaceCount);

      // Written as an int so that the GetInt32 call in the deserialization constructor can read it
      // back.
      info.AddValue("11", (int)BeamEntityToDraw);

    }
    #endregion

    #region fields
    public const bool DefaultDisplayCrossSectionForcesAsMeshes = false;
    public const bool DefaultDisplayCrossSectionForceNumbers = false;
    public const double DefaultScalingFactorForceKn = 1.0;
    public const double DefaultScalingFactorMomentKnm = 1.0;
    public const int DefaultCrossSectionMeshFaceCount = 2;
    public const DrawableBeamEntity DefaultBeamResultToDraw = DrawableBeamEntity.None;

    /// <summary>
    /// Six force-display flags, all false; instances receive copies through ToArray rather than
    /// this array itself.
    /// </summary>
    public static readonly bool[] DefaultDisplayCrossSectionForces = new bool[6];

    #endregion
  }
}
