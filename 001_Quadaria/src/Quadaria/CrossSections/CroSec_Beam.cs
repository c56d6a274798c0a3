/*
 * Holds the section values of a beam cross section (areas, second moments, section moduli, torsion
 * and warping values, three alpha factors), together with its material and a production type. It
 * passes them to the finite-element layer. Every setter of a stored value, including the bulk
 * props setter, calls renewGuid, so any change gives the section a new identity. Values are moved
 * in three ways: the ISerializable pair (the serialization constructor reads the keys
 * GetObjectData writes), the props array sized by nProps, and table rows that store product as an
 * int. FECroSecs builds one feb.Beam3DCroSecZSymm from these values, and the protected mesh
 * helpers add vertices with per-vertex strain values for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Materials;
using System.Drawing;
using Newtonsoft.Json;
using Quadaria.Elements;
using System.Runtime.Serialization;
using Quadaria.Utilities;


namespace Quadaria.CrossSections
{
  [Serializable, DataContract()]
  public abstract class CroSec_Beam : CroSec, ISerializable
  {
    [DataMember]
    protected double Zg;
    [DataMember]
    protected double Zs;
    [DataMember]
    protected double A_;
    [DataMember]
    protected double Ay_;
    [DataMember]
    protected double Az_;
    [DataMember]
    protected double Cw_;
    [DataMember]
    protected double Ipp_;
    [DataMember]
    protected double iy_;
    [DataMember] 
    protected double Iyy_;
    [DataMember] 
    protected double iz_;
    [DataMember] 
    protected double Izz_;
    [DataMember]
    protected double Wely_z_neg_;
    [DataMember]
    protected double Wely_z_pos_;
    [DataMember]
    protected double Welz_y_neg_;
    [DataMember]
    protected double Welz_y_pos_;
    [DataMember]
    protected double Wply_;
    [DataMember]
    protected double Wplz_;
    [DataMember]
    protected double Wt_;
    /// <summary>
    /// Defaults for the three alpha factors; the serialization constructor overwrites them with the
    /// stored values.
    /// </summary>
    [DataMember]
    protected double AlphaY = 0.34;
    [DataMember]
    protected double AlphaZ = 0.34;
    [DataMember]
    protected double AlphaLt = 0.76;
    /// <summary>
    /// Assigned through setMaterial, which substitutes the default steel for null; the
    /// parameterless constructor leaves it unset, and materialName dereferences it without a check.
    /// </summary>
    [DataMember]
    FemMaterial material_;

    /// <summary>
    /// readFromTableRow maps table codes 0 to 3 onto the first four members in declaration order
    /// and any other code to undefined; writeToTableRow stores the member's int value, so
    /// reordering members changes stored codes.
    /// </summary>
    [Serializable, DataContract()]
    public enum Production
    {
      [EnumMember]
      cold_formed,
      [EnumMember]
      hot_finished,
      [EnumMember]
      welded,
      [EnumMember]
      rolled,
      [EnumMember]
      undefined
    }
    [DataMember]
    Production product_ = Production.welded;
    /// <summary>
    /// Set to true by every write through the product setter, including the one made by
    /// readFromTableRow.
    /// </summary>
    [DataMember]
    bool productUserDefined_;

    protected CroSec_Beam()
    { }

    protected CroSec_Beam(string family, string name, string country, Color? color,
                          FemMaterial material)
      : base(family, name, country, color)
    {
      setMaterial(material);
    }

    /// De-serialization constructor.
    protected CroSec_Beam(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // Each key must match a key written in GetObjectData; SerializationInfo.GetValue throws when
      // a key is absent.
      material_ = (FemMaterial)info.GetValue("Material", typeof(FemMaterial));
      A_ = (double)info.GetValue("A", typeof(double));
      Ay_ = (double)info.GetValue("Ay", typeof(double));
      Az_ = (double)info.GetValue("Az", typeof(double));
      Iyy_ = (double)info.GetValue("Iyy", typeof(double));
      Wely_z_neg_ = (double)info.GetValue("WelyZNeg", typeof(double));
      Wely_z_pos_ = (double)info.GetValue("WelyZPos", typeof(double));
      Wply_ = (double)info.GetValue("Wply", typeof(double));
      iy_ = (double)info.GetValue("Iy", typeof(double));
      Izz_ = (double)info.GetValue("Izz", typeof(double));
      Welz_y_neg_ = (double)info.GetValue("WelzYNeg", typeof(double));
      Welz_y_pos_ = (double)info.GetValue("WelzYPos", typeof(double));
      Wplz_ = (double)info.GetValue("Wplz", typeof(double));
      iz_ = (double)info.GetValue("Iz", typeof(double));
      Ipp_ = (double)info.GetValue("Ipp", typeof(double));
      Cw_ = (double)info.GetValue("Cw", typeof(double));
      Wt_ = (double)info.GetValue("Wt", typeof(double));
      Zs = (double)info.GetValue("Zs", typeof(double));
      Zg = (double)info.GetValue("Zg", typeof(double));
      AlphaY = (double)info.GetValue("AlphaY", typeof(double));
      AlphaZ = (double)info.GetValue("AlphaZ", typeof(double));
      AlphaLt = (double)info.GetValue("AlphaLt", typeof(double));
      product_ = (Production)info.GetValue("Production", typeof(Production));
      productUserDefined_ = (bool)info.GetValue("ProductionUserDefined", typeof(bool));
    }

    /// <summary>
    /// Throws NullReferenceException if no material has been set, as after the parameterless
    /// constructor.
    /// </summary>
    public override string materialName { get { return material_.name; } }
    public override FemMaterial material { get { return material_; } }
    public virtual double iy { get { return iy_; } }
    public virtual double iz { get { return iz_; } }

    public override double zs { get { return Zs; } }
    /// <summary>
    /// iy and iz have no setters; they change only through calculate_iy_iz or the props setter, so
    /// changing A, Iyy or Izz here leaves them stale.
    /// </summary>
    public virtual double A { get { return A_; } set { A_ = value; renewGuid(); } }
    public virtual double Ay { get { return Ay_; } set { Ay_ = value; renewGuid(); } }
    public virtual double Az { get { return Az_; } set { Az_ = value; renewGuid(); } }
    public virtual double Iyy { get { return Iyy_; } set { Iyy_ = value; renewGuid(); } }
    public virtual double Wely_z_neg { get { return Wely_z_neg_; } set { Wely_z_neg_ = value; renewGuid(); } }
    public virtual double Wely_z_pos { get { return Wely_z_pos_; } set { Wely_z_pos_ = value; renewGuid(); } }
    public virtual double Wply { get { return Wply_; } set { Wply_ = value; renewGuid(); } }
    public virtual double Izz { get { return Izz_; } set { Izz_ = value; renewGuid(); } }
    public virtual double Welz_y_neg { get { return Welz_y_neg_; } set { Welz_y_neg_ = value; renewGuid(); } }
    public virtual double Welz_y_pos { get { return Welz_y_pos_; } set { Welz_y_pos_ = value; renewGuid(); } }
    public virtual double Wplz { get { return Wplz_; } set { Wplz_ = value; renewGuid(); } }
    public virtual double Ipp { get { return Ipp_; } set { Ipp_ = value; renewGuid(); } }
    public virtual double Cw { get { return Cw_; } set { Cw_ = value; renewGuid(); } }
    public virtual double Wt { get { return Wt_; } set { Wt_ = value; renewGuid(); } }
    public double zg { get { return Zg; } set { Zg = value; renewGuid(); } }
    public virtual double alpha_y { get { return AlphaY; } set { AlphaY = value; renewGuid(); } }
    public virtual double alpha_z { get { return AlphaZ; } set { AlphaZ = value; renewGuid(); } }
    public virtual double alpha_lt { get { return AlphaLt; } set { AlphaLt = value; renewGuid(); } }
    public Production product
    {
      get { return product_; }
      set { product_ = value; productUserDefined_ = true; renewGuid(); }
    }
    public bool productUserDefined { get { return productUserDefined_; } }
    /// <summary>
    /// Flat view of the values for bulk editing; the getter and setter index the same array, whose
    /// length comes from nProps.
    /// </summary>
    public override double?[] props
    {
      get
      {
        double?[] out_props = new double?[nProps];
        out_props[0] = zs;
        out_props[1] = A;
        out_props[2] = Ay;
        out_props[3] = Az;
        out_props[4] = Iyy;
        out_props[5] = Wely_z_neg;
        out_props[6] = Wely_z_pos;
        out_props[7] = Wply;
        out_props[8] = iy;
        out_props[9] = Izz;
        out_props[10] = Welz_y_neg;
        out_props[11] = Wplz;
        out_props[12] = iz;
        out_props[13] = Ipp;
        out_props[14] = Wt;
        out_props[15] = Cw;
        out_props[16] = alpha_y;
        out_props[17] = alpha_z;
        out_props[18] = alpha_lt;
        return out_props;
      }

      set
      {
        // A null slot keeps the current value; for example, passing 19 nulls except slot 1 = 50
        // changes only A.
        Zs = value[0] ?? zs;
        A_ = value[1] ?? A;
        Ay_ = value[2] ?? Ay;
        Az_ = value[3] ?? Az;
        Iyy_ = value[4] ?? Iyy;
        // The sign is forced whatever comes in: -120 or 120 in slot 5 both store -120, and in slot
        // 6 both store 120.
        Wely_z_neg_ = -Math.Abs(value[5] ?? Wely_z_neg);
        Wely_z_pos_ = Math.Abs(value[6] ?? Wely_z_pos);
        Wply_ = value[7] ?? Wply;
        iy_ = value[8] ?? iy;
        Izz_ = value[9] ?? Izz;
        // Both z-axis elastic moduli are read from slot 10, one forced negative and the other
        // forced positive.
        Welz_y_neg_ = -Math.Abs(value[10] ?? Welz_y_neg);
        Welz_y_pos_ = Math.Abs(value[10] ?? Welz_y_pos);
        Wplz_ = value[11] ?? Wplz;
        iz_ = value[12] ?? iz;
        Ipp_ = value[13] ?? Ipp;
        Wt_ = value[14] ?? Wt;
        Cw_ = value[15] ?? Cw;
        AlphaY = value[16] ?? alpha_y;
        AlphaZ = value[17] ?? alpha_z;
        AlphaLt = value[18] ?? alpha_lt;

        // A single renewGuid after all slots are written, instead of one per value.
        renewGuid();
      }
    }
    /// <summary>
    /// Comparing with double.Epsilon, the smallest positive double, amounts to requiring strictly
    /// positive values; section moduli, Wt and Cw are not checked here.
    /// </summary>
    public override bool isPlausible 
    { 
      get 
      {
        return A_ > double.Epsilon && Ay_ > double.Epsilon && Az_ > double.Epsilon
               && Iyy_ > double.Epsilon && Izz_ > double.Epsilon && Ipp_ > double.Epsilon;

      } 
    }
    protected override int nProps { get { return 19; } }
    public override void accept(CroSecVisitor visitor)
    {
      visitor.VisitCroSecBeam(this);
    }

    /// <summary>
    /// Radius of gyration i = sqrt(I / A); for example, Iyy = 8000 and A = 20 give iy = 20. With A
    /// equal to zero both radii keep their previous values, and a negative quotient would give NaN.
    /// </summary>
    public void calculate_iy_iz()
    {
      if (A != 0)
      {
        iy_ = Math.Sqrt(Iyy / A);
        iz_ = Math.Sqrt(Izz / A);
      }
    }

    /// <summary>
    /// Returns a clone of other, not a change to this section: it carries this section's element
    /// ids and eccentricity, and gets a new guid so it is not taken for the section it was cloned
    /// from.
    /// </summary>
    public CroSec_Beam ConvertTo(CroSec_Beam other)
    {
      CroSec_Beam other_clone = (CroSec_Beam)other.Clone();
      other_clone.elem_ids_ = elem_ids_;
      other_clone.eccent_ = eccent_;
      other_clone.has_eccent_ = has_eccent_;
      other_clone.renewGuid();
      return other_clone;
    }

    /// <summary>
    /// Moduli are checked before areas, and only the first exact zero is named; for example, Wply =
    /// 0 and A = 0 give a message about Wply. Nonzero values of either sign pass.
    /// </summary>
    public override bool crossSectionHasNoResistance(out string msg)
    {
      msg = string.Empty;

      if (Wely_z_neg == 0) { msg = "Wely_neg"; }
      else if (Wely_z_pos == 0) { msg = "Wely_pos"; }
      else if (Welz_y_neg == 0) { msg = "Welz_neg"; }
      else if (Welz_y_pos == 0) { msg = "Welz_pos"; }
      else if (Wply == 0) { msg = "Wply"; }
      else if (Wplz == 0) { msg = "Wplz"; }
      else if (Wt == 0) { msg = "Wt"; }

      // A non-empty msg means one of the modulus checks fired.
      if (!string.Empty.Equals(msg))
      {
        msg = "Beam cross section " + family + "/" + name + ": has no resistance moment " + msg + ".";
        return true;
      }

      if (A == 0) { msg = "A"; }
      else if (Ay == 0) { msg = "Ay"; }
      else if (Az == 0) { msg = "Az"; }

      if (!string.Empty.Equals(msg))
      {
        msg = "Beam cross section " + family + "/" + name + ": has no resistance area " + msg + ".";
        return true;
      }

      return false;
    }

    public override void enlistAllMaterials(
      System.Collections.Generic.Dictionary<Guid, int> mat_guid2ind,
      List<FemMaterial> materials)
    {
      // enlistMaterial may return a different instance, which replaces material_; any failure is
      // rethrown as a plain Exception carrying the section name.
      try { material_ = enlistMaterial(material_, mat_guid2ind, materials); }
      catch (Exception ex) { throw new Exception("Cross section '" + name + "': " + ex.Message); }
    }

    public override List<feb.ElementCroSec>
      FECroSecs(Model model, feb.Model fe_model, int family_id)
    {
      List<feb.ElementCroSec> fecrosecs = new List<feb.ElementCroSec>();

      double yNeg = 1;
      double yPos = 1;
      // Taking absolute values makes the props sign convention irrelevant; for example, -80 and 95
      // give 80.
      double weMin = Math.Min(Math.Abs(Welz_y_neg), Math.Abs(Welz_y_pos));

      // The material index is resolved through the model, and that index selects the material in
      // the FE model. swigCMemOwn = false keeps the managed wrapper from deleting the native
      // object when it is collected.
      feb.Beam3DCroSecZSymm croSecFE =
        new feb.Beam3DCroSecZSymm(
          fe_model.material(model.material_ind(material)),
          A, Iyy, Izz, Ipp, yNeg, yPos, family_id, Wely_z_neg, Wely_z_pos, iy,
          weMin, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay, Az, Cw, alpha_lt, zg)
        { swigCMemOwn = false };

      // The eccentricity is passed only when hasEccent is set; otherwise the FE section keeps its
      // own default.
      if (hasEccent) { croSecFE.eccentricity(new feb.Vec3d(eccent_.X, eccent_.Y, eccent_.Z)); }
      fecrosecs.Add(croSecFE);

      return fecrosecs;
    }

    /// <summary>
    /// True only if no one of the seven values is smaller than in other; equal values count as
    /// stronger, so a section is stronger than itself. Section moduli and Wt are not compared.
    /// </summary>
    public bool isStrongerThan(CroSec_Beam other)
    {
      if (A < other.A) { return false; }
      if (Ay < other.Ay) { return false; }
      if (Az < other.Az) { return false; }
      if (Iyy < other.Iyy) { return false; }
      if (Izz < other.Izz) { return false; }
      if (Ipp < other.Ipp) { return false; }
      if (Cw < other.Cw) { return false; }
      return true;
    }

    /// <summary>
    /// Assigning through product marks the production as user-defined. The base class then reads
    /// the remaining columns and supplies the returned string.
    /// </summary>
    public override string readFromTableRow(CroSecTableRow crosec_table_row)
    {
      switch (crosec_table_row.product)
      {
        case 0: product = Production.cold_formed; break;
        case 1: product = Production.hot_finished; break;
        case 2: product = Production.welded; break;
        case 3: product = Production.rolled; break;
        default: product = Production.undefined; break;
      }

      return base.readFromTableRow(crosec_table_row);
    }

    public override void setMaterial(FemMaterial material = null)
    {
      // A null argument falls back to the default steel, so material_ is non-null after this call.
      if(material == null) { material = Material_Default.Instance().steel; }
      renewGuid();
      material_ = material;
    }

    /// <summary>
    /// Axial stiffness is E·A/L and bending stiffness is E·Imax/L; for example, E = 210000, A = 20
    /// and L = 100 give 42000. L = 0 yields infinity or NaN.
    /// </summary>
    public override void stiffness(
      double L, out double axial_stiffness, out double bending_stiffness)
    {
      double Ebeam = material.E(0);
      axial_stiffness = Ebeam * A / L;

      // take the largest moment of inertia
      double Ibeam = Math.Max(Iyy, Math.Max(Izz, Ipp));

      bending_stiffness = Ebeam * Ibeam / L;
    }

    public override void writeToTableRow(CroSecTableRow crosec_table_row)
    {
      // The base writes its columns first; product is then stored as the enum's int value.
      base.writeToTableRow(crosec_table_row);
      crosec_table_row.product = (int)product;
    }

    /// <summary>
    /// Keys written here are the ones the serialization constructor reads back.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Material", material_);
      info.AddValue("A", A_);
      info.AddValue("Ay", Ay_);
      info.AddValue("Az", Az_);
      info.AddValue("Iyy", Iyy_);
      info.AddValue("WelyZNeg", Wely_z_neg_);
      info.AddValue("WelyZPos", Wely_z_pos_);
      info.AddValue("Wply", Wply_);
      info.AddValue("Iy", iy_);
      info.AddValue("Izz", Izz_);
      info.AddValue("WelzYNeg", Welz_y_neg_);
      info.AddValue("WelzYPos", Welz_y_pos_);
      info.AddValue("Wplz", Wplz_);
      info.AddValue("Iz", iz_);
      info.AddValue("Ipp", Ipp_);
      info.AddValue("Cw", Cw_);
      info.AddValue("Wt", Wt_);
      info.AddValue("Zs", Zs);
      info.AddValue("Zg", Zg);
      info.AddValue("AlphaY", AlphaY);
      info.AddValue("AlphaZ", AlphaZ);
      info.AddValue("AlphaLt", AlphaLt);
      info.AddValue("Production", product_);
      info.AddValue("ProductionUserDefined", productUserDefined_);
    }

    /// <summary>
    /// Duplicates the last vertex and repeats the last value, so the values list stays one entry
    /// per vertex; a non-null values list must not be empty.
    /// </summary>
    protected static void duplicateMeshPoint(
      Mesh3 mesh,
      List<double> values)
    {
      mesh.DuplicateVertex();
      if (values != null)
        values.Add(values[values.Count - 1]);
    }
    /// <summary>
    /// Duplicates the vertex at ind and appends values[ind], so ind must be valid for both the mesh
    /// and the list.
    /// </summary>
    protected static void duplicateMeshPoint(
      int ind,
      Mesh3 mesh,
      List<double> values)
    {
      mesh.DuplicateVertex(ind);
      if (values != null)
        values.Add(values[ind]);
    }
    /// <summary>
    /// Places the local point (y, z) at origin + y·axis[1] + z·axis[2], then appends the tension
    /// strain at that point if it is non-negative, or else the compression strain. When either
    /// strain object is null, no value is appended for the new vertex.
    /// </summary>
    protected void addMeshPoint(
      double y, double z,
      Mesh3 mesh,
      List<double> values,
      Point3 origin, Vector3[] axis,
      feb.CroSecStrain strainTen, feb.CroSecStrain strainCom)
    {
      Point3 pnt = origin;
      pnt.Add(y * axis[1]);
      pnt.Add(z * axis[2]);
      mesh.AddVertex(pnt);
      if (values != null && strainTen != null && strainCom != null)
      {
        double valsTen = strainTen.strainAt(y, z);
        values.Add(valsTen >= 0 ? valsTen : strainCom.strainAt(y, z));
      }
    }
  }
}
