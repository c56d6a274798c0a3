using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Quadaria.Utilities;


#pragma warning disable 649

/// <summary>
/// Owns one native triangulation handle for its lifetime; the handle is created in the constructor
/// and released only in the finalizer.
/// </summary>
public class TriangulationFCsharp
{
  private const string nativeLibname = "TriangulationF.dll";

  [DllImport("kernel32.dll", SetLastError=true, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
  [return: MarshalAs(UnmanagedType.Bool)]
  private static extern bool SetDllDirectory(string lpPathName);

  [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
  private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpFileName);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void createtriangulationF (out IntPtr a);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void deletetriangulationF (IntPtr a);

  [DllImport(nativeLibname, EntryPoint = "commitHash", CallingConvention = CallingConvention.Cdecl)]
  private static extern void commitHashTriangulationF (IntPtr a, IntPtr dest);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void setboundarytriangulationF (IntPtr a, int npoints, double[] data, int[] vertexids);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int requirevertextriangulationF (IntPtr a, double x, double y, int id);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int requirecornertriangulationF (IntPtr a, double x, double y, int id);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void addHoletriangulationF (IntPtr a, int npoints, double[] data, int[] ids);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int setVerticesConstraintstriangulationF(IntPtr a, double[]vertices, int nvertices, int[]constraints, int nconstraints);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int triangulatetriangulationF (IntPtr a, double desiredDistance);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int nverticestriangulationF (IntPtr a);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int ntrianglestriangulationF (IntPtr a);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int nvertices3dtriangulationF (IntPtr a);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int ntriangles3dtriangulationF (IntPtr a);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void verticestriangulationF (IntPtr a, double[] buffer);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int trianglestriangulationF (IntPtr a, int[] buffer);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int vertices3dtriangulationF (IntPtr a, double[] buffer);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int normals3dtriangulationF (IntPtr a, double[] buffer);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int triangles3dtriangulationF (IntPtr a, int[] buffer);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int writeobjtriangulationF(IntPtr a, string filename);

  //msh file 
  [DllImport(nativeLibname, EntryPoint = "savemmgtofileTriangulationF", CallingConvention = CallingConvention.Cdecl)]
  private static extern int writemshtriangulationF(IntPtr a, string filename);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int writeobjstriangulationF(IntPtr a, string filename);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int writesvgtriangulationF(IntPtr a, string filename);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void imagedatatriangulationF(IntPtr a, byte[] buffer);

  [DllImport(nativeLibname, EntryPoint = "getvertexidstriangulationF", CallingConvention = CallingConvention.Cdecl)]
  private static extern int getvertexidsstriangulationF(IntPtr a, int[] buffer);

  // mmg remeshing routines
  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int refinewithmetrictriangulationF(IntPtr a, double[] solution, int dimension, double scalarFactor);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int refinewithmetricstriangulationF(IntPtr a, double[] solution, int dimension);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int remeshstriangulationF(IntPtr a, double desiredDistance);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void promoteverticestosurfacetriangulationF(IntPtr a, double[] coords);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void setnormalstriangulationF(IntPtr a, double[] normals);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void setmetrictensortriangulationF(IntPtr a, double[] normals, double scalarFactor);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void refinewithlevelstriangulationF(IntPtr a, double[] levels, double[] solution);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int eulerCharacteristictriangulationF(IntPtr a);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void setGradationtriangulationF(IntPtr a, double grad);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern void sethausdtriangulationF(IntPtr a, double grad);

  [DllImport(nativeLibname, CallingConvention = CallingConvention.Cdecl)]
  private static extern int ispromotedto3d(IntPtr a);

  private readonly IntPtr a = IntPtr.Zero;

  /// <summary>
  /// The library loading order matches MMGStatic.MMGSLIB: mmg.dll first, then TriangulationF.dll,
  /// each throwing with the Win32 error attached.
  /// </summary>
  public TriangulationFCsharp()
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

    // Every other member passes this handle, so a failed load above leaves no object to call into.
    createtriangulationF (out a);
  }

  /// <summary>
  /// Release happens on the finalizer thread at an unspecified time, since the class offers no
  /// Dispose.
  /// </summary>
  ~TriangulationFCsharp()
  {
    if (a != IntPtr.Zero)
      deletetriangulationF (a);
  }

  public string commitHash()
  {
    // The native routine writes into this 40-byte block and the result is read back as a
    // null-terminated ANSI string.
    var buffer = new byte[40];
    // Pinning keeps the buffer at a fixed address while native code writes through the raw
    // pointer.
    var pinnedArray = System.Runtime.InteropServices.GCHandle.Alloc(buffer, System.Runtime.InteropServices.GCHandleType.Pinned);

    IntPtr pointer = pinnedArray.AddrOfPinnedObject();
    commitHashTriangulationF(a, pointer);
    GC.KeepAlive(this);
    var retval = Marshal.PtrToStringAnsi(pointer);

    pinnedArray.Free();

    return retval;
  }

  /// <summary>
  /// Boundary points are flat xy pairs, so 8 doubles mean 4 points; vertexids is passed alongside
  /// them.
  /// </summary>
  public void setBoundary(double[] t, int[] vertexids)
  {
    int n = t.Length / 2;
    setboundarytriangulationF (a, n, t, vertexids);
    GC.KeepAlive(t);
    GC.KeepAlive(this);
  }

  public int[] getVertexIds()
  {
    // The id buffer is sized by whichever mesh is current: the 3D count once vertices were
    // promoted to a surface, otherwise the 2D count.
    int[] reti = new int[ispromotedto3d() ? nvertices3d() : nvertices()];
    getvertexidsstriangulationF (a, reti);
    return reti;
  }

  public void addHole(double[] t, int[] ids)
  {
    addHoletriangulationF (a, t.Length / 2, t, ids);
    GC.KeepAlive(t);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Triangulate the mesh in the triangulation object with the targeted size.
  /// </summary>
  /// <param name="desiredDistance">The targeted size of the generated mesh
  /// elements.  If this value is less than or equal to zero, the targeted
  /// size will be determined automatically.</param>
  /// <returns></returns>
  public int Triangulate(double desiredDistance = -1.0)
  {
    int error = triangulatetriangulationF (a, desiredDistance);
    switch (error)
    {
      case 0: return 0;
      case 101: throw new Exception("Target mesh edge size too large to resolve topology correctly. Please decrease the target mesh edge size.");
      default: throw new Exception("Unknown error with code " + error + " occured during first pass meshing. " +
                      "Please file a bug report.");
    }
  }

  // without loosing volume and other features
  public int RemeshS (double desiredDistance = -1.0)
  {
    return remeshstriangulationF (a, desiredDistance);
  }

  public int nvertices3d()
  {
    return nvertices3dtriangulationF (a);
  }

  public int ntriangles3d()
  {
    return ntriangles3dtriangulationF (a);
  }

  /// <summary>
  /// Three doubles per vertex, sized from the native count just before the fill.
  /// </summary>
  public double[] vertices3d()
  {
    int n = nvertices3dtriangulationF (a);
    double[] ret = new double[3 * n];
    vertices3dtriangulationF (a, ret);
    return ret;
  }

  public double[] normals3d()
  {
    int n = nvertices3dtriangulationF (a);
    double[] ret = new double[3 * n];
    normals3dtriangulationF (a, ret);
    return ret;
  }

  public int nvertices()
  {
    return nverticestriangulationF (a);
  }

  public int ntriangles()
  {
    return ntrianglestriangulationF (a);
  }

  /// <summary>
  /// The 2D mesh stores two doubles per vertex: 6 vertices need 12 slots.
  /// </summary>
  public double[] vertices()
  {
    int n = nverticestriangulationF (a);
    double[] ret = new double[2 * n];
    verticestriangulationF (a, ret);
    return ret;
  }

  public int EulerCharacteristic()
  {
    return eulerCharacteristictriangulationF (a);
  }

  /// <summary>
  /// Each triangle is three vertex indices, so the buffer length is three times the native count.
  /// </summary>
  public int[] triangles()
  {
    int n = ntrianglestriangulationF (a);
    var ret = new int[3 * n];
    trianglestriangulationF (a, ret);
    return ret;
  }

  public int[] triangles3d()
  {
    int n = ntriangles3dtriangulationF (a);
    var ret = new int[3 * n];
    triangles3dtriangulationF (a, ret);
    return ret;
  }

  public void WriteObj (string filename)
  {
    writeobjtriangulationF (a, filename);
  }

  public int WriteMsh (string filename)
  {
    return writemshtriangulationF (a, filename);
  }

  public void WriteObjS (string filename)
  {
    writeobjstriangulationF (a, filename);
  }

  public void WriteSvg (string filename)
  {
    writesvgtriangulationF (a, filename);
  }
  /////////////////////////////////////////////////
  // mmg remeshing routines

  public int refineWithMetric (double[] solution, int dimension, double scalarFactor)
  {
    int error = refinewithmetrictriangulationF (a, solution, dimension, scalarFactor);
    if (error == 100)
      return error;
    else if (error == 102)
      return error;
    else
    {
      GC.KeepAlive(solution);
      return error;
    }
  }

  /// <summary>
  /// Tag vertices in a lower-dimensional mesh (e.g. 2D triangle mesh)
  /// such that MMG knows they are part of an explicit surface, and 
  /// provide their normal coordinates so MMG computes that surface
  /// correctly.
  /// </summary>
  /// <param name="coords">The xyz coordinates for each vertex to be promoted to a surface</param>
  public void promoteVerticesToSurface (double[] coords)
  {
    promoteverticestosurfacetriangulationF (a, coords);
    GC.KeepAlive(coords);
  }

  /// <summary>
  /// Tag vertices in a lower-dimensional mesh (e.g. 2D triangle mesh)
  /// such that MMG knows they are part of an explicit surface, and 
  /// provide the *normals* for each vertex, since they generally do
  /// not align with the current lower-dimensional mesh.
  /// </summary>
  /// <param name="coords">The xyz coordinates for each vertex to be promoted to a surface</param>
  /// <param name="normals">The xyz|h direction normals for each vertex, normalized</param>
  public void promoteVerticesToSurface (double[] coords, double[] normals)
  {
    promoteverticestosurfacetriangulationF (a, coords);
    setnormalstriangulationF (a, normals);
    GC.KeepAlive(coords);
    GC.KeepAlive(normals);
  }

  /// <summary>
  /// Tag vertices in a lower-dimensional mesh (e.g. 2D triangle mesh)
  /// such that MMG knows they are part of an explicit surface, provide the 
  /// *normals* for each vertex, and provide the affine *metric tensor* for
  /// each vertex, as they may not necessarily align with the current
  /// lower-dimensional mesh.
  /// </summary>
  /// <param name="coords">The xyz coordinates for each vertex to be promoted to a surface</param>
  /// <param name="normals">The xyz|h direction normals for each vertex, normalized</param>
  /// <param name="metricTensor">The metric tensor matrix for each vertex, normalized</param>
  public void promoteVerticesToSurface (double[] coords, double[] normals, double[] metricTensor, double scalarFactor)
  {
    promoteverticestosurfacetriangulationF (a, coords);
    setnormalstriangulationF (a, normals);
    setmetrictensortriangulationF (a, metricTensor, scalarFactor);
    GC.KeepAlive(coords);
    GC.KeepAlive(normals);
    GC.KeepAlive(metricTensor);
  }

  /// <summary>
  /// Supply the levelset function values at each vertex of the
  /// original mesh. Then allow MMG to iteratively refine the 
  /// mesh around the iso-contour of the specified level.
  /// </summary>
  /// <param name="levels">Vertex-level values for each vertex in the current mesh.
  /// NOTE: The array of `levels` should match the existing mesh exactly. There
  /// is little safeguarding in place to prevent you from passing in the wrong
  /// data.
  /// </param>
  /// <param name="solution">The function values at each corresponding mesh vertex,
  /// as an array (1D) of doubles.
  /// NOTE: Th array of `solution` should match the existing mesh exactly. There
  /// is little safeguarding in place to prevent you from passing in the wrong
  /// data.</param>
  public void refineWithLevels (double[] levels, double[] solution)
  {
    refinewithlevelstriangulationF (a, levels, solution);
    GC.KeepAlive(levels);
    GC.KeepAlive(solution);
  }

  public int requireVertex (double x, double y, int id)
  {
    int n = requirevertextriangulationF (a, x, y, id);
    return n;
  }

  public int requireCorner (double x, double y, int id)
  {
    int n = requirecornertriangulationF (a, x, y, id);
    return n;
  }

  public void setGradation (double grad)
  {
    setGradationtriangulationF (a, grad);
  }

  public void setHausdorff (double haus)
  {
    sethausdtriangulationF (a, haus);
  }

  // Adapt the mesh so as to satisfy the specifications given via the solution.
  //  When dimension == 2 the coordinates and volume of the surface mesh are
  //  also updated.
  public int RefineWithMetricS (double[] solution, int dimension)
  {
    int error = refinewithmetricstriangulationF (a, solution, dimension);
    GC.KeepAlive(solution);
    return error;
  }

  /// <summary>
  /// The native flag is an int; any nonzero value counts as promoted.
  /// </summary>
  private bool ispromotedto3d()
  {
    return Convert.ToBoolean(ispromotedto3d(a));
  }
}
