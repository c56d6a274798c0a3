/*
 * Builds the license file paths and checks the license through the native feb validator. The
 * license directory comes from the INI key "license_path", with a "License" folder under the
 * plugin's Quadaria directory passed as the default. getLicense validates the license and key
 * files on every call. has_expired, licenseType, unload and license_is_valid each call it first,
 * so they always work on freshly validated state.
 */
using System;

using System.IO;
using Quadaria.Utilities;


namespace Quadaria.Licenses {
  public static class License {
    public static string MissingQuadariaDllMsg =
    "Grasshopper can not find a suitable version of 'quadaria.dll'."
    + " Check whether you use Quadaria3D 64bit with Rhino 5 64bit (it has 64 in its program name)"
    + " and Quadaria3D 32 bit with all other Rhino versions. Try to uninstall and"
    + " reinstall Quadaria3D. If this does not help check out the trouble shooting section"
    + " of the manual.";

    public static string version() {
      return "Quadaria3D 2.2.0.180-230616";
    }

    public static string licensePath() {
      return INIReader.Instance().asString("license_path",
                                      Path.Combine(Utils.PluginPath(), Utils.quadariaDir(), "License"));
    }

    public static string licenseFilePath() {
      // If licensePRO.lic exists in the license directory, it wins. Otherwise license.lic is
      // returned, whether or not that file exists.
      if (File.Exists(licenseProFilePath())) {
        return licenseProFilePath();
      }
      return Path.Combine(licensePath(), "license.lic");
    }

    public static string licenseProFilePath() {
      return Path.Combine(licensePath(), "licensePRO.lic");
    }

    public static string keyFilePath() {
      return Path.Combine(licensePath(), "public.key");
    }

    /// <summary> Path and name of the machine id file. </summary>
    public static string machineIDFilePath() {
      return Path.Combine(licensePath(), "machine.id");
    }




    public static feb.LicenseValidation getLicense(string licFilepath = "", string keyFilepath = "") {
      // Only an empty string selects the default path; a null argument is passed on unchanged.
      if (licFilepath == string.Empty) {
        licFilepath = licenseFilePath();
      }
      if (keyFilepath == string.Empty) {
        keyFilepath = keyFilePath();
      }
      feb.LicenseValidation lic = feb.LicenseValidation.instance();
      // With swigCMemOwn false, the C# wrapper will not free the native object when it is disposed
      // or collected.
      lic.swigCMemOwn = false; // workaround for singleton problem.
      lic.validate_license(licFilepath, keyFilepath);
      return lic;
    }


    public static bool has_expired() {
      return (getLicense()).license_info().has_expired();
    }

    public static feb.LicenseType licenseType() {
      return (getLicense()).license_info().license_type();
    }

    public static void unload() {
      (getLicense()).unload();
    }

    public static bool license_is_valid(Quadaria.Models.Model model, out string message) {
      feb.LicenseValidation lic = (getLicense());
      // A null, empty or whitespace-only message from test_withErrorMsg means the license is
      // valid. Any other text is returned as the reason it failed.
      message = lic.test_withErrorMsg(model.febmodel);
      return message == null || message.Trim() == String.Empty;
    }

  };
}
