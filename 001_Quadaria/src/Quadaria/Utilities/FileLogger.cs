/*
 * A singleton log writer. The first Instance call creates or overwrites the fixed file, and every
 * line is flushed at once. MethodIn and MethodOut shift the indent of later lines by two spaces
 * per nesting level.
 */
using System;
using System.IO;

namespace Quadaria.Utilities {
/// <summary>
/// A class for singleton that writes a file C:/temp/quadaria3d.log.
/// </summary>
  public class FileLogger {
    static FileLogger instance = null;

    readonly StreamWriter writer_;
    int indent = 0;

    FileLogger(string path) {
      writer_ = new StreamWriter(path, false);
    }

    public static FileLogger Instance() {
      string path = "C:/temp/quadaria3d.log";
      if (instance == null) {
        instance = new FileLogger(path);
      }
      return instance;
    }

    public void addLine(string line) {
      writer_.WriteLine(line);
      writer_.Flush();
    }

    public  void MethodIn(string msg) {
      Instance().addLine(String.Empty.PadRight(indent) + msg);
      indent = indent + 2;
    }

    public  void MethodOut(string msg) {
      indent = indent - 2;
      // Clamps the indent at zero, so a surplus MethodOut call does not produce a negative pad
      // width.
      indent = (indent < 0) ? 0 : indent;
      Instance().addLine(String.Empty.PadRight(indent) + msg);
    }

  } // class FileLogger
} //namespace Quadaria
