/*
 * Runs a native remeshing routine on a triangle surface, and opens a native viewer for one, both
 * through TriangulationF.dll. MMGSLIB first loads mmg.dll and then TriangulationF.dll from the
 * plugin path. It passes flat coordinate and index arrays to the native call, copies the returned
 * buffers into managed arrays, and hands the native buffers back to be freed. DisplayWindow
 * forwards a bounding box and a mesh to the viewer without loading any library itself.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Quadaria.Utilities;

#pragma warning disable 649

static public class MMGStatic
{
  private const string nativeLibname = "TriangulationF.dll";

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  extern internal static void mmgslib(int nv3d, double[] v3d, int nt3d, int[] t3d, double hsiz, ref int sizev, ref IntPtr arrayv, ref int sizet, ref IntPtr arrayt, ref int error);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  extern internal static void mmgslibfree(IntPtr v, IntPtr t);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  extern internal static void openguiwindow(double minx, double miny, double minz, double maxx, double maxy, double maxz,
  int nv, double[] v, int nt, int[] t);

  ///<summary>
  ///Displays the marching cube triangulation in a window.
  ///</summary>
  public static void DisplayWindow(double minx, double miny, double minz, double maxx, double maxy, double maxz, double[] v, int[] t)
  {
    // Counts come from flat arrays of three values per entry: 12 doubles give 4 vertices and 6
    // ints give 2 triangles, with any leftover values dropped by the integer division.
    openguiwindow(minx, miny, minz, maxx, maxy, maxz, v.Length / 3, v, t.Length / 3, t);
  }

  [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
  private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpFileName);

  [DllImport("kernel32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  [return: MarshalAs(UnmanagedType.Bool)]
  private static extern bool SetDllDirectory(string lpPathName);

  /// <summary>
  /// Returns the new vertices, the new triangles and the native error code; on a nonzero code both
  /// arrays are null, so callers check Item3 before using them.
  /// </summary>
  public static Tuple<double[],int[],int> MMGSLIB(double[]v, int[]t, double hsiz)
  {
    var mmgslibPath = Utils.PluginPath();
    var trianglefPath = Utils.PluginPath();
    SetDllDirectory(mmgslibPath);
    if (LoadLibrary("mmg.dll") == IntPtr.Zero)
    {
        var lastWin32Error = Marshal.GetLastWin32Error();
        var exception = new Win32Exception(lastWin32Error);
        exception.Data.Add("LastWin32Error ", lastWin32Error);
        throw new Exception($"can't load DLL mmg.dll (or one of its dependencies) which I expected in {mmgslibPath}", exception);
    }
    SetDllDirectory(trianglefPath);
    if (LoadLibrary(nativeLibname) == IntPtr.Zero)
    {
        var lastWin32Error = Marshal.GetLastWin32Error();
        var exception = new Win32Exception(lastWin32Error);
        exception.Data.Add("LastWin32Error ", lastWin32Error);
        throw new Exception($"can't load DLL TriangulationF.dll (or one of its dependencies) which I expected in {trianglefPath}", exception);
    }

    int sizev=0, sizet=0;
    IntPtr vptr=IntPtr.Zero, tptr=IntPtr.Zero;
    int error=0;
    // The native side writes the vertex and triangle counts, and pointers to its own buffers,
    // through the ref parameters.
    mmgslib(v.Length/3, v, t.Length/3, t, hsiz, ref sizev, ref vptr, ref sizet, ref tptr, ref error);

    if (error!=0)
      return new Tuple<double[],int[],int>(null,null,error);

    //create C# arrays
    var vnew = new double[3*sizev];
    // Each count is scaled by three, so sizev = 5 copies 15 doubles.
    Marshal.Copy(vptr, vnew, 0, 3*sizev);
    var tnew = new int[3*sizet];
    Marshal.Copy(tptr, tnew, 0, 3*sizet);

    // Called only after both copies, since the managed arrays are what gets returned.
    mmgslibfree(vptr, tptr);

    return new Tuple<double[],int[],int>(vnew, tnew, 0);
  }
}
