using System.Resources;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using System;
using System.Drawing;
using Quadaria.Licenses;
using feb;

namespace Quadaria
{
  //Info panel for the Grasshopper plugin
  public class QuadariaAssemblyInfo : GH_AssemblyInfo
  {
    public override string Name => "CyveBex";
    public override Bitmap Icon => Quadaria.Properties.Resources.AssemblyInfo;
    public override string Description => "CyveBex interactively calculates the statical response of three dimensional beam and shell structures under the action of external loads."; 
    public override Guid Id => new Guid("06126871-6C90-44C6-8D4E-8B68CC178608");
    public override string AuthorName => "Jane Doe";
    public override string AuthorContact => "info@plugin.example";

    public override GH_LibraryLicense License {
      get {
        LicenseValidation lic = Quadaria.Licenses.License.getLicense ("", "");
        var info = lic.license_info ();
        if (info.has_expired()) {
          return GH_LibraryLicense.expired;
        }
        if (info.for_commercial_use()) {
          return GH_LibraryLicense.commercial;
        }
        if (info.license_type() == LicenseType.lic_trial) {
          return GH_LibraryLicense.trial;
        }
        return GH_LibraryLicense.opensource;
      }
    }
    public override string Version => Quadaria.Licenses.License.version();
  }
}
