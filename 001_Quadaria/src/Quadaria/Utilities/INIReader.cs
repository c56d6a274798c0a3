/*
 * Loads a key-value settings file once per process and serves typed lookups from it. The
 * constructor reads the file's lines, readValues splits them into keys, values and the comment
 * blocks above each key, and setInitialValues then copies limit_parallel into the CooSysConst
 * singleton. Instance() picks the file on first use and keeps the reader in a static field, so
 * later calls, including Instance(path) with another path, return the same object until
 * ClearSingleton is called. The as* accessors parse values on demand, and Contents rebuilds the
 * file text from the stored keys in first-seen order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using feb;

namespace Quadaria.Utilities {
  public class INIReader {
    private static INIReader instance;

    /// <summary>
    /// Comment block found above each key; every key in ordered_keys_ has an entry here, possibly
    /// empty.
    /// </summary>
    private readonly Dictionary<string, string> comments_;

    /// <summary>
    /// Keys in the order they first appeared, so Contents can write them back in that order.
    /// </summary>
    private readonly List<string> ordered_keys_ = new List<string>();

    /// <summary>
    /// First comment block that ends at a blank line rather than at an entry; readValues sets it
    /// once.
    /// </summary>
    private string head_comment_ = String.Empty;

    private Dictionary<string, string> values_;
    public string warning = String.Empty;
    public static double default_limit_parallel = 0.99999995;

    #region Constructors

    private INIReader(string path) {
      values_ = new Dictionary<string, string>();
      comments_ = new Dictionary<string, string>();
      // A missing file leaves both dictionaries empty, so every accessor returns its default, and
      // setInitialValues is skipped.
      if (!File.Exists(path)) {
        warning = "File " + path + " not found. \nDefault values will be used instead of ini-file values.";
      }
      else {
        var lines = new List<string>();
        // Read all lines in file
        using (var r = new StreamReader(path)) {
          while (!r.EndOfStream) {
            lines.Add(r.ReadLine().TrimEnd());
          }
        }
        // Order matters: setInitialValues reads limit_parallel from values_, which readValues
        // fills.
        readValues(lines);
        setInitialValues();
      }
    }

    #endregion

    #region Public members

    public Dictionary<string, string> Values {
      get { return values_; }
      set { values_ = value; }
    }

    /// <summary>
    /// The next Instance call builds a new reader and reads the file again.
    /// </summary>
    public static void ClearSingleton() {
      instance = null;
    }

    /// <summary>
    ///   Gets the singleton instance of Reader object.
    /// </summary>
    public static INIReader Instance(string path) {
      // Once an instance exists, the path argument is ignored.
      return instance ?? (instance = new INIReader(path));
    }

    /// <summary>
    ///   Gets the singleton instance of Reader object.
    /// </summary>
    public static INIReader Instance() {
      // Search order on first call is quadaria_user.ini and then quadaria.ini in the quadaria
      // subfolder, then the same two names in the plugin folder. The last candidate is used even
      // if it is missing, which yields the not-found warning.
      if (instance == null) {
        string path = Path.Combine(Utils.PluginPath(), Utils.quadariaDir(), "quadaria_user.ini");
        if (File.Exists(path)) {
          return Instance(path);
        }
        path = Path.Combine(Utils.PluginPath(), Utils.quadariaDir(), "quadaria.ini");
        if (File.Exists(path)) {
          return Instance(path);
        }
        path = Path.Combine(Utils.PluginPath(), "quadaria_user.ini");
        if (!File.Exists(path)) {
          path = Path.Combine(Utils.PluginPath(), "quadaria.ini");
        }
        return Instance(path);
      }
      return instance;
    }

    //----------------------------------

    public bool asBool(string key) {
      // Only the text TRUE, in any case, counts as true. A missing key throws
      // KeyNotFoundException, which the overload with a default catches.
      return values_[key].Trim().ToUpper() == "TRUE";
    }

    public bool asBool(string key, bool default_value) {
      try {
        return asBool(key);
      }
      catch {
        return default_value;
      }
    }

    public Color asColor(string key, Color default_value) {
      if (values_.TryGetValue(key, out var res)) {
        res = values_[key].Trim();
        // The value goes to Color.FromName as it is; the default is used only when the key is
        // absent.
        return Color.FromName(res);
      }
      return default_value;
    }

    public List<Color> asColorList(string key) {
      var res = new List<Color>();
      string value;
      try {
        value = values_[key];
      }
      catch {
        return res;
      }
      // Entries are separated by '|', and each is either an r,g,b triple of one to three digits or
      // a color name, e.g. "255, 0, 0|Blue" gives red then Blue.
      string[] colors = value.Split('|');
      var regex = new Regex(@"[ \t]*(\d{3}|\d{2}|\d{1})[ \t]*,[ \t]*(\d{3}|\d{2}|\d{1})[ \t]*,[ \t]*(\d{3}|\d{2}|\d{1})[ \t]*");
      foreach (var c in colors) {
        var match = regex.Match(c);
        if (match.Success) {
          int r = Convert.ToInt32(match.Groups[1].Value.Trim());
          int g = Convert.ToInt32(match.Groups[2].Value.Trim());
          int b = Convert.ToInt32(match.Groups[3].Value.Trim());
          // Components above 255 make Color.FromArgb throw, which only the overload with a default
          // catches.
          res.Add(Color.FromArgb(255, r, g, b));
        }
        else {
          res.Add(Color.FromName(c.Trim()));
        }
      }
      return res;
    }




    public List<Color> asColorList(string key, List<Color> default_value) {
      try {
        return asColorList(key);
      }
      catch {
        return default_value;
      }
    }


    public List<Tuple<string, string>> asCustomUnitsList(string key) {
      var res = new List<Tuple<string, string>>();

      if (!values_.TryGetValue(key, out var resstr)) {
        return res;
      }
      // Pairs are comma separated and split at '>', e.g. "mm>cm, kN>N" gives (mm, cm) and (kN, N);
      // a piece without exactly one '>' is dropped.
      foreach (string pair in resstr.Split(',')) {
        var splitted = pair.Split('>');
        if (splitted.Length == 2) {
          res.Add(new Tuple<string, string>(splitted[0].Trim(), splitted[1].Trim()));
        }
      }
      return res;
    }

    public double asDouble(string key, double default_value) {
      if (!values_.TryGetValue(key, out var value)) {
        return default_value;
      }
      // Parsed with the invariant culture, so the file must use a decimal point; an unparsable
      // value throws FormatException rather than returning the default.
      return Double.Parse(value, CultureInfo.InvariantCulture);
    }

    public List<double> asDoubleList(string key, List<double> default_values) {
      var list_results = new List<double>();
      if (values_.TryGetValue(key, out var value)) {
        var items = value.Split(',');
        // Each comma-separated item is parsed with the invariant culture; Double.Parse accepts the
        // blanks around items.
        list_results.AddRange(items.Select(value1 => Double.Parse(value1, CultureInfo.InvariantCulture)));
        // The parsed list is used only when its length matches the defaults, e.g. defaults [0, 0,
        // 0] with value "1,2" give the defaults back.
        if (list_results.Count == default_values.Count) {
          return list_results;
        }
        return default_values;
      }
      return new List<double>(default_values);
    }

    public int asInt(string key, int default_value) {
      if (!values_.TryGetValue(key, out var value)) {
        return default_value;
      }
      // Parsed with the current culture, unlike asDouble.
      return Int32.Parse(value);
    }

    public string asString(string key, string default_value) {
      if (values_.TryGetValue(key, out var value)) {
        // Every double quote is removed, not only the surrounding ones.
        value = value.Replace("\"", String.Empty);
        return value;
      }
      return default_value;
    }

    /// <summary>
    ///   Returns the content (e.g. for user file).
    /// </summary>
    public string Contents() {
      var lines = new List<string>();
      // Comments from readValues, the head block included, start with a newline, so joining leaves
      // a blank line above each of them.
      if (head_comment_ != String.Empty) {
        lines.Add(head_comment_);
      }
      foreach (string key in ordered_keys_) {
        if (comments_[key] != String.Empty) {
          lines.Add(comments_[key]);
        }
        if (values_.TryGetValue(key, out string value)) {
          lines.Add(key + " = " + value);
        }
        else {
          // Keys read from a line without a value are written back as "key =".
          lines.Add(key + " =");
        }
      }
      return String.Join("\n", lines);
    }

    #endregion

    #region Private members

    public void readValues(List<string> lines) {
      string commentoperators = "#;";
      string strcomment = $@"(\s*[{commentoperators}](?<comment>.*))?";
      // An entry is a key, '=', a value, and an optional trailing comment after # or ;. For
      // example, "scale = 2.5 ; note" gives key scale and value 2.5. The value may not contain
      // '=', '#' or ';', and the trailing comment is not stored.
      var regex_entry = new Regex($@"^[ \t]*(?<entry>([^=])+)=(?<value>([^={commentoperators}])+){strcomment}$");
      // Fallback for lines with a key but no value, such as "name =" or "name".
      var regex_emptyvalue = new Regex($"^[ \\t]*(?<entry>([^=])+)=?{strcomment}$");
      string cur_comment = String.Empty;
      foreach (string l in lines) {
        string line = l.Trim();
        if (line == String.Empty) {
          // The first blank line sets head_comment_ to the block collected so far; later blank
          // lines only drop the pending block.
          head_comment_ = head_comment_ == String.Empty ? cur_comment : head_comment_;
          cur_comment = String.Empty;
        }
        else if (Regex.IsMatch(line, @"^[ \t]*[" + commentoperators + "]")) {
          // Consecutive comment lines accumulate, each prefixed by a newline, until an entry or a
          // blank line takes them.
          cur_comment += "\n" + line; // attach comment
        }
        else {
          // line is an entry with a value
          var match = regex_entry.Match(line);
          if (match.Success) {
            string key = match.Groups["entry"].Value.Trim();
            string value = match.Groups["value"].Value.Trim();
            // A repeated key keeps its first position but takes the later value.
            if (!values_.ContainsKey(key)) {
              ordered_keys_.Add(key);
            }
            values_[key] = value;
            if (comments_.ContainsKey(key)) {
              // keep old comment if the new one is empty
              if (cur_comment != string.Empty)
                comments_[key] = cur_comment;
            }
            else {
              comments_[key] = cur_comment;
            }
            cur_comment = String.Empty;
          }
          else {
            var match_emptyvalue = regex_emptyvalue.Match(line);
            if (match_emptyvalue.Success) {
              // Such keys get an order slot and a comment but no entry in values_, so typed
              // lookups return defaults for them.
              string key = match_emptyvalue.Groups["entry"].Value.Trim();
              if (!values_.ContainsKey(key)) {
                ordered_keys_.Add(key);
              }
              if (comments_.ContainsKey(key)) {
                // keep old comment if the new one is empty
                if (cur_comment != string.Empty)
                  comments_[key] = cur_comment;
              }
              else {
                comments_[key] = cur_comment;
              }
              cur_comment = String.Empty;
            }
          }
        }
      }
    }

    private void setInitialValues() {
      double lp = asDouble("limit_parallel", default_limit_parallel);
      // The value reaches CooSysConst only when a file was found and read.
      CooSysConst.getInstance().limit_parallel = lp;
    }

    #endregion
  }
}
