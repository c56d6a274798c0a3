/*
 * Holds the licence state and checks models against the free limits. LicenseValidation is a lazily
 * created singleton holding one LicenseInfo and an error text. validate_license resets both, and
 * for any existing licence file it records a refusal. Limited is true while that error is set or
 * the type is free; test_withErrorMsg and test then count the model's beam-like and shell-like
 * elements against the two limits. LicenseInfoFloating writes and reads a key=value text record
 * through LicenseInfo.Fields, with dates stored as whole seconds since Epoch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace feb.kernel
{
    /// <summary>
    /// The licence: the free limits, licence files (each refused, since no verification key ships with this build), floating records.
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// TimeT, LicenseInfoFloating and wsummary convert between DateTime and seconds counted
        /// from this point.
        /// </summary>
        public static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        /// <summary>
        /// Index pairs position i with the LicenseType member whose value is i, so the order here
        /// has to follow the enum values.
        /// </summary>
        private static readonly string[] typeNames = { "Not required", "Free", "Trial", "Student", "Professional", "Developer", "Workshop" };
        private static readonly string[] mechanismNames = { "static", "floating" };

        /// <summary>
        /// A fresh instance is a free licence with no dates, so has_expired is false and
        /// issue_date_as_string gives "none".
        /// </summary>
        public LicenseType type = LicenseType.lic_free;
        public string user_name = "", user_email = "", machine_id = "";
        public bool commercial;
        public DateTime? issue_date, expir_date;
        /// <summary>
        /// With int.MaxValue, supportHasExpired never reports expired support for a licence that
        /// sets no version.
        /// </summary>
        public int support_version = int.MaxValue;
        public double version = LicenseValidation.minimum_lic_version;

        public byte[] bluser_name() { return Encoding.UTF8.GetBytes(user_name); }

        /// <summary>
        /// A missing expiry date never expires; an expiry date on today's date (at midnight) is not
        /// yet past DateTime.Today.
        /// </summary>
        public bool has_expired() { return expir_date.HasValue && expir_date.Value < DateTime.Today; }

        public bool has_issue_date() { return issue_date.HasValue; }

        public string issue_date_as_string() { return DateString(issue_date); }

        public string expir_date_as_string() { return DateString(expir_date); }

        /// <summary>
        /// The invariant culture keeps the yyyy-MM-dd text independent of the user's locale.
        /// </summary>
        private static string DateString(DateTime? d) { return d.HasValue ? d.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "none"; }

        /// <summary>
        /// Whole seconds, with the fraction cut off; for example 1970-01-02 gives 86400, and dates
        /// before Epoch give negative values.
        /// </summary>
        public static long TimeT(DateTime d) { return (long)(d - Epoch).TotalSeconds; }

        /// <summary>
        /// A value outside the name table prints as its number instead of throwing; for example
        /// (LicenseType)9 gives "9".
        /// </summary>
        public static string license_type_as_string(LicenseType t) { int i = (int)t; return i >= 0 && i < typeNames.Length ? typeNames[i] : i.ToString(); }

        public static LicenseType license_type_from_string(string s) { return (LicenseType)Index(typeNames, s, typeof(LicenseType), "licence type"); }

        /// <summary>
        /// There is no range check here, so a value other than 0 or 1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string license_mechanism_to_string(LicenseMechanism m) { return mechanismNames[(int)m]; }

        public static LicenseMechanism license_mechanism_from_string(string s) { return (LicenseMechanism)Index(mechanismNames, s, typeof(LicenseMechanism), "licence mechanism"); }

        // A name matches its display text or its enum member name, ignoring case.
        private static int Index(string[] names, string s, Type e, string what)
        {
            // A null input is treated as empty and surrounding blanks are dropped, so " Trial "
            // finds index 2.
            string t = (s ?? "").Trim();
            // If the enum has no member with value i, Enum.GetName returns null, and the
            // comparison is then simply false.
            for (int i = 0; i < names.Length; i++)
                if (string.Equals(t, names[i], StringComparison.OrdinalIgnoreCase) || string.Equals(t, Enum.GetName(e, i), StringComparison.OrdinalIgnoreCase))
                    return i;
            // The message quotes the input as given, before it was trimmed.
            throw new ArgumentException("Unknown " + what + " '" + s + "'.");
        }

        /// <summary>
        /// Splits each line at its first '=' and trims both sides, so "a = b = c" gives key "a"
        /// with value "b = c". Lines without '=', or that start with one, are skipped, and a
        /// repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, string> Fields(IEnumerable<string> lines)
        {
            var f = new Dictionary<string, string>();
            foreach (string l in lines)
            {
                int i = l.IndexOf('=');
                if (i > 0) f[l.Substring(0, i).Trim()] = l.Substring(i + 1).Trim();
            }
            return f;
        }
    }

    public class LicenseValidation
    {
        /// <summary>
        /// Both limits are checked with '&gt;', so exactly 20 beams or 50 shell elements still
        /// pass.
        /// </summary>
        public const int TRIALVERSION_MAX_BEAMS = 20;
        public const int TRIALVERSION_MAX_SHELLS = 50;
        public const double minimum_lic_version = 1.0;
        /// <summary>
        /// validate_license sets this from an existing licence path. While it is empty,
        /// LicenseInfoFloating.default_path resolves to "floating.lic" in the working directory.
        /// </summary>
        public static string lastDir = "";
        private static LicenseValidation inst;
        private LicenseInfo info = new LicenseInfo();
        private string err = "";

        public static LicenseValidation instance() { return inst ?? (inst = new LicenseValidation()); }

        /// <summary>
        /// The next instance() call builds a fresh object with a free licence and no error.
        /// </summary>
        public static void instance_delete() { inst = null; }

        public LicenseInfo license_info() { return info; }

        public bool error_flg() { return err.Length > 0; }

        public string error_msg() { return err; }

        /// <summary>
        /// Used by validate_license before every check, so no earlier result or refusal survives a
        /// new call.
        /// </summary>
        public void unload() { info = new LicenseInfo(); err = ""; }

        // The free limits hold without a licence, for the free type and for a licence that was refused.
        private bool Limited { get { return err.Length > 0 || info.type == LicenseType.lic_free; } }

        public void validate_license(string lic_path, string key_path)
        {
            unload();
            // A missing or empty path returns with no error, so the free limits still hold through
            // the free type; lastDir is not changed.
            if (string.IsNullOrEmpty(lic_path) || !File.Exists(lic_path)) return;
            lastDir = Path.GetDirectoryName(lic_path);
            // No verification key ships with this build, so no licence file can be genuine; no key file is read.
            err = "The licence '" + lic_path + "' is refused: no verification key ships with this build. The limits of the free licence apply.";
        }

        /// <summary>
        /// Hashes machine name, OS platform and processor count, joined with '|', using SHA-256. It
        /// keeps the first 32 of the 64 uppercase hex digits, so the ID stays the same as long as
        /// those three values do.
        /// </summary>
        public static string machine_id()
        {
            using (SHA256 sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.OSVersion.Platform + "|" + Environment.ProcessorCount))).Replace("-", "").Substring(0, 32);
        }

        /// <summary>
        /// Overwrites the file; a write failure throws rather than returning false.
        /// </summary>
        public bool save_machine_id(string path) { File.WriteAllText(path, machine_id()); return true; }

        /// <summary>
        /// Returns "" when no limit applies. Trusses count as beams and membranes count as shells.
        /// Beams are checked first, so a model with 21 beams and 60 shells reports only the beam
        /// limit, after any refusal text.
        /// </summary>
        public string test_withErrorMsg(Model model)
        {
            if (!Limited) return "";
            int beams = model.elements.Count(e => e is Beam3D || e is Truss3D);
            int shells = model.elements.Count(e => e is TriShell3D || e is TriMembrane3D);
            string pre = err.Length > 0 ? err + " " : "";
            if (beams > TRIALVERSION_MAX_BEAMS)
                return pre + "The free licence allows at most " + TRIALVERSION_MAX_BEAMS + " beams (TRIALVERSION_MAX_BEAMS); the model has " + beams + ".";
            if (shells > TRIALVERSION_MAX_SHELLS)
                return pre + "The free licence allows at most " + TRIALVERSION_MAX_SHELLS + " shell elements (TRIALVERSION_MAX_SHELLS); the model has " + shells + ".";
            return "";
        }

        /// <summary>
        /// The element limits are checked first. Then any requirement above the free type fails
        /// while Limited; otherwise the comparison follows the numeric order of LicenseType.
        /// </summary>
        public void test(Model model, LicenseType min_requirement)
        {
            string msg = test_withErrorMsg(model);
            if (msg.Length > 0) throw new Exception(msg);
            if (min_requirement > LicenseType.lic_free && (Limited || info.type < min_requirement))
                throw new Exception("This needs a licence of type '" + LicenseInfo.license_type_as_string(min_requirement) + "' or higher.");
        }

        /// <summary>
        /// With lic_free as the requirement, only the element limits are checked.
        /// </summary>
        public void test(Model model) { test(model, LicenseType.lic_free); }

        /// <summary>
        /// While the free limits apply, expired support is never reported.
        /// </summary>
        public bool supportHasExpired(int mainVersionNumber) { return !Limited && info.support_version < mainVersionNumber; }
    }

    // A floating licence record, kept beside the licence file; it lifts no limit.
    public class LicenseInfoFloating
    {
        public LicenseType type = LicenseType.lic_free;
        public string user_name = "";
        public bool is_cloud_license;
        public int product_version, license_version;
        public long issue_date, expiration_date;

        /// <summary>
        /// Depends on lastDir, so the path follows the most recently validated existing licence
        /// file.
        /// </summary>
        public static string default_path() { return Path.Combine(LicenseValidation.lastDir, "floating.lic"); }

        /// <summary>
        /// Returns false only for a missing file. A missing key throws KeyNotFoundException and a
        /// bad number throws FormatException; fields are assigned in order, so a failure partway
        /// leaves the earlier fields changed.
        /// </summary>
        public bool load_from_file(string lic_path)
        {
            if (!File.Exists(lic_path)) return false;
            var f = LicenseInfo.Fields(File.ReadAllLines(lic_path));
            // save_to_file writes the enum member name, which Index also accepts, so a saved
            // record reads back.
            type = LicenseInfo.license_type_from_string(f["type"]);
            user_name = f["user"];
            // bool.Parse ignores case, so the "True"/"False" written by save_to_file parses.
            is_cloud_license = bool.Parse(f["cloud"]);
            product_version = int.Parse(f["product_version"]);
            license_version = int.Parse(f["license_version"]);
            issue_date = long.Parse(f["issued"]);
            expiration_date = long.Parse(f["expires"]);
            return true;
        }

        /// <summary>
        /// The version is truncated toward zero, and a missing date becomes 0, which wsummary shows
        /// as 1970-01-01. is_cloud_license and product_version keep their current values.
        /// </summary>
        public bool load_from_license_info(LicenseInfo li)
        {
            type = li.type;
            user_name = li.user_name;
            license_version = (int)li.version;
            issue_date = li.issue_date.HasValue ? LicenseInfo.TimeT(li.issue_date.Value) : 0;
            expiration_date = li.expir_date.HasValue ? LicenseInfo.TimeT(li.expir_date.Value) : 0;
            return true;
        }

        /// <summary>
        /// Overwrites the file with one key=value line per field, the layout load_from_file
        /// expects; returns the path it wrote.
        /// </summary>
        public string save_to_file(string lic_path)
        {
            File.WriteAllText(lic_path, "type=" + type + "\nuser=" + user_name + "\ncloud=" + is_cloud_license + "\nproduct_version=" + product_version
                + "\nlicense_version=" + license_version + "\nissued=" + issue_date + "\nexpires=" + expiration_date + "\n");
            return lic_path;
        }

        /// <summary>
        /// Returns false when there is no record at default_path, true after deleting it.
        /// </summary>
        public static bool remove_file()
        {
            if (!File.Exists(default_path())) return false;
            File.Delete(default_path());
            return true;
        }

        public string wsummary()
        {
            return "Floating licence: " + LicenseInfo.license_type_as_string(type) + ", user '" + user_name + "'" + (is_cloud_license ? ", cloud" : "")
                + ", product version " + product_version + ", licence version " + license_version
                + ", issued " + LicenseInfo.Epoch.AddSeconds(issue_date).ToString("yyyy-MM-dd") + ", expires " + LicenseInfo.Epoch.AddSeconds(expiration_date).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Stores local midnight of the given day; an invalid date such as month 13 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void setIssueDate(int year, int month, int day) { issue_date = LicenseInfo.TimeT(new DateTime(year, month, day)); }
    }
}
