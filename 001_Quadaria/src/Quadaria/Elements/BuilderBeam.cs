using System;
using Quadaria.CrossSections;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a beam element.
  /// </summary>
  /// 
  [Serializable]
  public class BuilderBeam : BuilderElementStraightLine, ISerializable
  {
    /// <summary>
    /// The cross section.
    /// </summary>
    protected CroSec crosec_ = CroSec_Default.Instance().beam;

    #region constructors
    /// <summary>
    /// The default parameterless constructor.
    /// </summary>
    public BuilderBeam() { }

    /// <summary>
    /// Constructs an instance from the given node indices.
    /// </summary>
    /// <param name="vtx1">Start node.</param>
    /// <param name="vtx2">End node.</param>
    public BuilderBeam(int vtx1, int vtx2):base(vtx1, vtx2) { }

    /// <summary>
    /// Constructs an instance from the given end point coordinates.
    /// </summary>
    /// <param name="p1">Start node.</param>
    /// <param name="p2">End node.</param>
    public BuilderBeam(Geometry.Point3 p1, Geometry.Point3 p2):base(p1, p2) { }

    /// <summary cref="ISerializable.GetObjectData"/>
    protected BuilderBeam(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // The key "CroSec" must match the one written in GetObjectData. The value is assigned
      // directly, so the type check in the crosec setter is not applied on restore.
      crosec_ = (CroSec)info.GetValue("CroSec", typeof(CroSec));
    }
    #endregion

    /// <summary>
    /// The cross section.
    /// </summary>
    public override CroSec crosec
    {
      set
      {
        // Only CroSec_Beam or CroSec_Spring instances are accepted; any other type, and also null
        // (both casts fail), ends in the exception below.
        if (((CroSec)(value as CroSec_Beam) ?? value as CroSec_Spring) is CroSec crosec)
        {
          crosec_ = crosec;
        }
        else
        {
          throw new Exception("The provided cross section is not a beam cross section.");
        }
      }
      get { return crosec_; }
    }

    /// <summary>
    /// Makes a shallow copy of the element.
    /// </summary>
    /// <returns>A shallow copy of the element.</returns>
    override public BuilderElement Clone()
    {
      // Shallow copy: the clone shares the cross section, eccentricity, orientation, position and
      // secondary ID set with this instance. Call CloneSecondaryIDs on the clone before adding IDs
      // if the sets must stay separate.
      return (BuilderElement)MemberwiseClone();
    }

    /// <summary>
    /// Overwrites this instance with the values of another instance.
    /// </summary>
    /// <param name="other">The instance to copy from.</param>
    public void Copy(BuilderBeam other)
    {
      // Copying onto itself is a no-op.
      if (this == other)
        return;

      base.Copy(other);

      // Reference assignment, so both beams share one cross section object.
      this.crosec_ = other.crosec_;
    }

    /// <summary>
    /// Evaluates this element's properties.
    /// </summary>
    /// <param name="out_points">Corner points.</param>
    /// <param name="out_axis">Axis of this element.</param>
    /// <param name="out_crosec">Cross section.</param>
    /// <param name="out_joint">Joints.</param>
    /// <param name="out_material">FEM material.</param>
    /// <param name="out_ecce_loc">Eccentricity.</param>
    /// <param name="out_ecce_glo">Eccentricity.</param>
    /// <param name="out_localPlane">Local plane.</param>
    /// <param name="out_x_ori">x orientation.</param>
    /// <param name="out_y_ori">y0rientation.</param>
    /// <param name="out_z_ori">z orientation.</param>
    /// <param name="out_alpha">alpha orientation.</param>
    /// <param name="out_bklLenY">Buckling length y direction.</param>
    /// <param name="out_bklLenZ">Buckling length z direction.</param>
    /// <param name="out_bklLenLt">Buckling length torsional.</param>
    /// <param name="out_zg">Optimal buckling reference axis.</param>
    /// <param name="out_nII">Factor for linear increase of normals II.</param>
    /// <param name="logger">A logger for error propagation.</param>
    override public void disassembleElement(
    out System.Collections.Generic.IReadOnlyList<Geometry.Point3> out_points,
    out Geometry.Line3 out_axis,
    out CroSec out_crosec,
    out System.Collections.Generic.List<double> out_joint,
    out Materials.FemMaterial out_material,
    out Geometry.Vector3 out_ecce_loc,
    out Geometry.Vector3 out_ecce_glo,
    out Geometry.Plane3 out_localPlane,
    out Geometry.Vector3? out_x_ori,
    out Geometry.Vector3? out_y_ori,
    out Geometry.Vector3? out_z_ori,
    out double out_alpha,
    out double out_bklLenY,
    out double out_bklLenZ,
    out double out_bklLenLt,
    out double out_zg,
    out Geometry.Vector3? out_nII,
    Utilities.MessageLogger logger)
    {
      // The base call must come first: it creates out_joint with 12 entries of -1, which the loop
      // below then overwrites by index.
      base.disassembleElement(
      out out_points,
      out out_axis,
      out out_crosec,
      out out_joint,
      out out_material,
      out out_ecce_loc,
      out out_ecce_glo,
      out out_localPlane,
      out out_x_ori,
      out out_y_ori,
      out out_z_ori,
      out out_alpha,
      out out_bklLenY,
      out out_bklLenZ,
      out out_bklLenLt,
      out out_zg,
      out out_nII,
        logger);


      // Unset joint entries (null) are reported as -1, the same value the base uses for no joint.
      // The count of 12 must match the list size made by the base, or indexing throws.
      for (int i = 0; i < 12; i++)
        out_joint[i] = joint?.c[i] ?? -1;
    }

    /// <summary>
    /// Converts this object into its string representation.
    /// </summary>
    /// <returns>A string representation of this object.</returns>
    override public string ToString()
    {
      // Lengths and eccentricities are printed in cm, buckling lengths in m and nII in kN.
      UnitsConversionFactory conv = UnitsConversionFactory.Conv();
      UnitConversion cmConv = conv.cm();
      UnitConversion mConv = conv.m();
      UnitConversion kNConv = conv.kN();

      string str = string.Empty;
      str += bending_stiff ? "Beam " : "Truss ";
      str += "'" + id + "';";
      str += _position.ToString();
      str += "crosec:" + crosec.name + ";";
      str += "mod.height:";
      // A non-positive value means no modification and is printed as "-". This matches the -1
      // default in BuilderElement.
      if (modified_height > 0)
        str += cmConv.toUnit(modified_height).ToString() + cmConv.unitB + ";";
      else
        str += "-;";
      str += "mod.thickness:";
      if (modified_thick > 0)
        str += cmConv.toUnit(modified_thick).ToString() + cmConv.unitB + ";";
      else
        str += "-;";
      if (is_active) str += "active;"; else str += "inactive;";
      if (is_valid) str += "valid;"; else str += "invalid;";
      str += "ecce-loc:";
      Geometry.Vector3 eLoc = ecce_loc;
      str += "(" +
          cmConv.toUnit(ecce_loc.X).ToString() + "/" +
          cmConv.toUnit(ecce_loc.Y).ToString() + "/" +
          cmConv.toUnit(ecce_loc.Z).ToString() + ")" + cmConv.unitB + ";";
      str += "ecce-glo:";
      Geometry.Vector3 eGlo = ecce_glo;
      str += "(" +
          cmConv.toUnit(ecce_glo.X).ToString() + "/" +
          cmConv.toUnit(ecce_glo.Y).ToString() + "/" +
          cmConv.toUnit(ecce_glo.Z).ToString() + ")" + cmConv.unitB + ";";
      str += "Buckling:";
      if (canBuckle) str += "on;"; else str += "off;";
      str += "BklLenY:" + mConv.toUnit(BucklingLength(BucklingDir.bklY)) + mConv.unitB + ";";
      str += "BklLenZ:" + mConv.toUnit(BucklingLength(BucklingDir.bklZ)) + mConv.unitB + ";";
      str += "BklLenLt:" + mConv.toUnit(BucklingLength(BucklingDir.bklLT)) + mConv.unitB + ";";
      str += "lg:" + cmConv.toUnit(lg) + cmConv.unitB + ";";
      str += "nII:" + kNConv.toUnit(nII) + kNConv.unitB + ";";
      str += Ori.ToString();
      // The base description is appended after the beam-specific fields.
      str += base.ToString();
      return str;
    }

    /// <inheritdoc cref="ISerializable.GetObjectData"/>
    override public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The key must match the one read in the serialization constructor.
      info.AddValue("CroSec", crosec_);
    }
  } // class BuilderBeam
} // namespace Quadaria.Elements
