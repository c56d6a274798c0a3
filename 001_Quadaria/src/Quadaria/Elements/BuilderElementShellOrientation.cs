/*
 * Adds a triangle mesh to the orientation data so that a local coordinate system can be worked out
 * per face. The x and z vector lists are read as one vector per face, with segment_ind used as the
 * face index. CooSys takes the face's first three vertices and the face's x and z vectors, builds
 * a feb.TriShell3D from them and copies out its three axes. ToString prints the x and z lists face
 * by face, and serialization appends the mesh to the base data.
 */
using Quadaria.Geometry;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Elements
{
  /// <summary>
  /// Stores orientation data as used by SynoRo's model builders.
  /// </summary>
  [Serializable]
  [DataContract]
  public class BuilderElementShellOrientation : BuilderElementOrientation, ISerializable
  {
    /// <summary>
    /// Supplies the faces and vertices that CooSys looks up by segment index.
    /// </summary>
    [DataMember]
    protected readonly IReadonlyMesh Mesh;

    #region constructors
    /// <summary>
    /// (Overloaded) constructor. Creates an instance from the given local orientation and mesh.
    /// </summary>
    /// <param name="mesh">The mesh to be used.</param>
    /// <param name="xOrientations">The x-orientations per face.</param>
    /// <param name="zOrientations">The z-orientations per face.</param>
    public BuilderElementShellOrientation(
      IReadonlyMesh mesh,
      List<Vector3> xOrientations,
      List<Vector3> zOrientations)
      :
      base(
        new List<ExtendedList<Vector3>>
        {
          xOrientations != null ? new ExtendedList<Vector3>(xOrientations) : new ExtendedList<Vector3>(1),
          new ExtendedList<Vector3>(1),
          zOrientations != null ? new ExtendedList<Vector3>(zOrientations) : new ExtendedList<Vector3>(1)
        }) { Mesh = mesh; }

    /// <summary cref="BuilderElementOrientation(List{ExtendedList{Vector3}}, List{double})"/>
    public BuilderElementShellOrientation(
      IReadonlyMesh mesh,
      List<ExtendedList<Vector3>> ori = null,
      List<double> alphas = null)
      :
      base(ori, alphas) { Mesh = mesh; }

    /// <summary cref="ISerializable.GetObjectData"/>
    protected BuilderElementShellOrientation(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Reads the "Mesh" key, which GetObjectData writes after the base values.
      Mesh = (IReadonlyMesh)info.GetValue("Mesh", typeof(IReadonlyMesh));
    }
    #endregion constructors

    #region setters and getters
    public IReadonlyMesh mesh => Mesh;

    public override IBuilderElementOrientationWriter Writer
    {
      // The shell writer also takes the mesh, so it is passed along with the direction and alpha
      // lists.
      get { return new BuilderElementShellOrientationWriter(Mesh, Ori, Alphas); }
    }

    /// <summary cref="BuilderElementOrientation.CooSys(IBuilderElementPosition, int)"/>
    public override Vector3[] CooSys(
      IBuilderElementPosition elem_pos, int segment_ind = 0)
    {
      feb.Vec3d x = null;
      // When any x vector is given, XOriList needs an entry at segment_ind, otherwise the indexer
      // throws; without x input the global x axis (1,0,0) is used.
      if (this.XOriGiven)
      {
        var xVal = this.XOriList[segment_ind];
        x = new feb.Vec3d(xVal.X, xVal.Y, xVal.Z);
      }
      else { x = new feb.Vec3d(1, 0, 0); }

      // Unlike x, z stays null when none is given, and the shell is built with that null value.
      feb.Vec3d z = null;
      if (this.ZOriGiven)
      {
        var zVal = this.ZOriList[segment_ind];
        z = new feb.Vec3d(zVal.X, zVal.Y, zVal.Z);
      }

      // Only the face's first three vertex indices are read, so each face is handled as a
      // triangle.
      var Fref = Mesh.Faces[segment_ind];
      var instPointsShell = new List<feb.Vertex>(0);
      for (int i = 0; i < 3; i++)
      {
        var p = Mesh.Vertices[Fref[i]];
        instPointsShell.Add(new feb.Vertex(p.X, p.Y, p.Z));
      }
      var axes = new Vector3[3];
      // The using block disposes the shell once its three axes have been copied into plain Vector3
      // values.
      using (feb.TriShell3D instShell = new feb.TriShell3D(
        instPointsShell[0], instPointsShell[1], instPointsShell[2],
        null,
        x, z))
      {
        var cs = instShell.coosys();
        for (int i = 0; i < 3; i++)
        {
          axes[i] = new Vector3(cs.axis(i).x(), cs.axis(i).y(), cs.axis(i).z());
        }
      }
      // These calls keep the three vertex objects reachable up to this point, so they cannot be
      // collected while the shell built from them is still in use.
      GC.KeepAlive(instPointsShell[2]);
      GC.KeepAlive(instPointsShell[1]);
      GC.KeepAlive(instPointsShell[0]);
      return axes;
    }

    /// <summary cref="object.ToString()"/>
    public override string ToString()
    {
      MessageLogger ml = new MessageLogger();
      // XOri is non-null only when at least one x vector exists; y and alpha values are not
      // printed.
      if (XOri != null)
      {
        int ind = 0;
        ml.add(" X-ori:");
        foreach (var xo in XOriList)
        {
          // Example: two x vectors give entries labelled face[0] and face[1], since ind counts up
          // from zero.
          ml.add(" face[" + ind.ToString() + "](" + xo.X + "/" + xo.Y + "/" + xo.Z + ");");
          ind = ind + 1;
        }
      }
      if (ZOri != null)
      {
        int ind = 0;
        ml.add(" Z-ori:");
        foreach (var zo in ZOriList)
        {
          ml.add(" face[" + ind.ToString() + "](" + zo.X + "/" + zo.Y + "/" + zo.Z + ");");
          ind = ind + 1;
        }
      }
      return ml.message();
    }
    
    /// <summary cref="BuilderElementOrientation.GetObjectData"/>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Mesh", this.Mesh);
    }
    #endregion setters and getters
  }
}
