/*
 * Defines the abstract base for every cross-section shape. It holds the shared identity data:
 * name, family, country, color, an eccentricity vector and the ids of the elements it applies to.
 * Every state-changing setter replaces the guid, so the guid identifies the current state, and
 * isDefault compares it with a per-type default guid. Subclasses supply height, thickness,
 * stiffness, material and finite-element conversion. The base packs dimensions and properties into
 * nullable arrays that feed table-row and binary reading and writing, with unit factors applied on
 * the way in and out.
 */
using Quadaria.Geometry;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Utilities;
using feb;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Model = Quadaria.Models.Model;

namespace Quadaria.CrossSections
{
  [KnownType(typeof(CroSec_Beam))]
  [KnownType(typeof(CroSec_Box))]
  [KnownType(typeof(CroSec_Circle))]
  [KnownType(typeof(CroSec_I))]
  [KnownType(typeof(CroSec_Shell))]
  [KnownType(typeof(CroSec_Spring))]
  [KnownType(typeof(CroSec_T))]
  [KnownType(typeof(CroSec_Trapezoid))]
  [Serializable, DataContract]
  public abstract class CroSec : SynoRo.Utilities.CommonObject, ICloneable, ISerializable
  {
    [DataMember]
    public string country_ = String.Empty;
    [DataMember]
    protected int fe_ind_;
    [DataMember]
    protected bool user_defined_ = true;
    [DataMember]
    protected List<string> elem_ids_ = new List<string>();
    [DataMember]
    protected string name_ = String.Empty;
    [DataMember]
    protected string family_ = String.Empty;
    [DataMember]
    protected Vector3 eccent_;
    [DataMember]
    protected bool has_eccent_;
    [DataMember]
    protected Guid guid_ = Guid.NewGuid();
    [DataMember]
    private Color? color_;

    /// <summary>
    /// Builds a default instance: it is marked not user-defined and filled by setDefaults and
    /// calculateProperties. The guid is set to the default again last, so the object ends with the
    /// default guid whatever the two virtual calls did to guid_.
    /// </summary>
    protected CroSec()
    {
      user_defined_ = false;
      setDefaults();
      calculateProperties();
      guid_ = defaultGuid();
    }

    /// <summary>
    /// Stores the given identity fields only; user_defined_ keeps its initializer value true, and
    /// guid_ keeps the fresh guid from its initializer.
    /// </summary>
    protected CroSec(string family, string name, string country, Color? color)
    {
      family_ = family;
      name_ = name;
      country_ = country;
      color_ = color;
    }

    /// <summary>
    /// disassembles the cross section info
    /// </summary>
    protected CroSec(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Each key here must match the key written in GetObjectData, or deserialization fails to
      // find the value.
      country_ = info.GetValue("Country",typeof(string)) as string;
      fe_ind_ = (int) info.GetValue("FeIndex", typeof(int));
      user_defined_ = (bool)info.GetValue("UserDefined", typeof(bool));
      elem_ids_ = info.GetValue("ElementIds", typeof(List<string>)) as List<string>;
      name_ = info.GetValue("Name",typeof(string)) as string;
      family_ = info.GetValue("Family", typeof(string)) as string;
      eccent_ = (Vector3)info.GetValue("Eccent",typeof(Vector3));
      has_eccent_ = (bool) info.GetValue("HasEccent",typeof(bool));
      guid_ = (Guid)info.GetValue("Guid", typeof(Guid));
      color_ = (Color?)info.GetValue("Color", typeof(Color?));
    }


    #region constants
    public bool user_defined => user_defined_;
    public Guid guid => guid_;
    public string familyID => family;
    public virtual int nDims => 10;
    public bool hasEccent => has_eccent_;
    public bool IsValid => true;
    /// <summary>
    /// Both default to half the height; for a height of 0.4 they give 0.2.
    /// </summary>
    public virtual double zs => 0.5 * getHeight();
    public virtual double zm => 0.5 * getHeight();
    public virtual double exteriorPerimeter => 0;
    #endregion

    #region member functions
    public Color? color
    {
      get { return color_; }
      set { color_ = value; renewGuid(); }
    }

    public virtual double?[] props
    {
      get
      {
        // The base has no properties, so the getter returns an empty array and the setter discards
        // its input.
        return new double?[0];
      }
      set { }
    }

    public virtual double?[] dims
    {
      get
      {
        // Slots 0 to 6 stay null here; only the eccentricity occupies slots 7 to 9 of the
        // nDims-long array.
        var result = new double?[nDims];
        result[7] = eccent_.X;  // eccx
        result[8] = eccent_.Y;  // eccy
        result[9] = eccent_.Z;  // eccz
        return result;
      }

      set
      {
        // The eccentricity is replaced only if at least one of slots 7 to 9 has a value, and
        // missing components become 0. For example, {..., 0.1, null, null} gives (0.1, 0, 0). The
        // value array needs at least ten entries, and has_eccent_ is not changed here.
        if (value[7].HasValue || value[8].HasValue || value[9].HasValue)
          eccent_ = new Vector3(
              value[7] ?? 0.0,
              value[8] ?? 0.0,
              value[9] ?? 0.0);
        // The guid is renewed even when the eccentricity was left unchanged.
        renewGuid();
      }
    }

    public virtual string name
    {
      get { return name_; }
      set { name_ = value; renewGuid(); }
    }

    public virtual string family
    {
      get { return family_; }
      set { family_ = value; renewGuid(); }
    }

    public virtual Vector3 ecce_loc
    {
      get { return eccent_; }
      // Stores a new Vector3 built from the value and marks the section as eccentric, which
      // ToString uses to decide whether to print it.
      set { eccent_ = new Vector3(value); has_eccent_ = true; renewGuid(); }
    }

    public virtual List<string> elemIds { get { return elem_ids_; } set { elem_ids_ = value; } }

    public virtual bool isPlausible => true;
    public abstract string materialName { get; }
    public abstract FemMaterial material { get; }
    protected virtual int nProps { get { return 0; } }

    private double[] dims_conv
    {
      get
      {
        // Provides ten factors taken from the "m" unit. read multiplies stored doubles by them and
        // write divides by them, so a value survives a write and read round trip.
        UnitConversion convCm = UnitsConversionFactory.Conv().conversion["m"];
        return new double[]
          {
            convCm.toBase(1),
            convCm.toBase(1),
            convCm.toBase(1),
            convCm.toBase(1),
            convCm.toBase(1),
            convCm.toBase(1),
            convCm.toBase(1),
            convCm.toBase(1), // eccent
            convCm.toBase(1), // eccent
            convCm.toBase(1)  // eccent
          };
      }
    }

    private double[] props_conv
    {
      get
      {
        // Provides one factor per property slot, matched to the slot's power of length (m, m2, m3,
        // m4, m6); the last three slots are unitless with factor 1. Only the first nProps entries
        // are used.
        var conv = UnitsConversionFactory.Conv();
        UnitConversion convCm = conv.conversion["m"];
        UnitConversion convCm2 = conv.conversion["m2"];
        UnitConversion convCm3 = conv.conversion["m3"];
        UnitConversion convCm4 = conv.conversion["m4"];
        UnitConversion convCm6 = conv.conversion["m6"];
        return new double[]
            {
              convCm.toBase(1),
              convCm2.toBase(1),
              convCm2.toBase(1),
              convCm2.toBase(1), 
              convCm4.toBase(1),
              convCm3.toBase(1),
              convCm3.toBase(1),
              convCm3.toBase(1),

              convCm.toBase(1),
              convCm4.toBase(1),
              convCm3.toBase(1),
              convCm3.toBase(1),

              convCm.toBase(1),
              convCm4.toBase(1),
              convCm3.toBase(1),
              convCm6.toBase(1),
              1,
              1,
              1
            };
      }
    }
    #endregion

    #region private member functions
    public void renewGuid()
    {
      // Called by the state-changing setters so that any edit gives the section a new identity and
      // it is no longer treated as default.
      guid_ = Guid.NewGuid();
    }

    public void renewGuid(Guid guid)
    {
      guid_ = guid;
    }

    public virtual CroSec Clone()
    {
      // MemberwiseClone is shallow, so the clone shares elem_ids_ with this instance until
      // cloneElemIds or clearElemIds gives it its own list.
      return (CroSec)this.MemberwiseClone();
    }

    public virtual void enlistAllMaterials( Dictionary<Guid,int> mat_guid2ind, List<FemMaterial> materials)
    {}


    protected static FemMaterial enlistMaterial(FemMaterial material, Dictionary<Guid, int> mat_guid2ind, List<FemMaterial> materials)
    { return material.enlistMaterial(mat_guid2ind, materials); }


    /// <summary>
    /// For use by trait selectors in Quadaria 1.*
    /// </summary>
    public abstract string shape();
    /// <summary>
    /// For use by trait selectors in Quadaria 1.*
    /// </summary>
    public string trait(int ind) { 
      // Index 0 yields country, 1 the shape and 2 the family; any other index also falls back to
      // the family.
      switch(ind) {
        case 0: return country_;
        case 1: return shape();
        case 2: return family_;
      }

      return family_;
    }

    public virtual void setMaterial( FemMaterial material = null) {}
    public virtual void setMaterial( List<FemMaterial> materials) { }

    public abstract void accept( CroSecVisitor visitor);

    public abstract List<ElementCroSec> FECroSecs(Model fe_model, feb.Model febmodel, int family_id);

    public virtual double maxWidth() { return 0.0; }
    public virtual int fe_ind(int ind = 0) { return fe_ind_; }

    public bool matchIds(List<string> ids) { return Utils.Match(elem_ids_, ids); }
    public bool matchId(string id) { return Utils.Match(id, elem_ids_); }


    public void addDuplicate(Model model, feb.Model febmodel)
    {
      // fe_ind_ is set to the count reported before the new entries are added, so it points at the
      // first cross section this call adds. For example, with 3 already present, fe_ind_ becomes
      // 3.
      var eChList = FECroSecs(model, febmodel, 0);
      fe_ind_ = febmodel.numberOfCroSecs();
      foreach (var eCh in eChList)
        febmodel.add(eCh);
    }


    public virtual void calculateProperties() { }

    public virtual void AddElemId(string id)
    {
      // Only a repeat of the most recently added id is skipped: adding b to [a,b] leaves it
      // unchanged, while adding a gives [a,b,a].
      if (elem_ids_.Count > 0 && elem_ids_[elem_ids_.Count - 1] == id)
        return;
      elem_ids_.Add(id);
    }
    public void cloneElemIds()
    { elem_ids_ = new List<string>(elem_ids_); }
    public void clearElemIds()
    { elem_ids_ = new List<string>(); }
    public virtual string readFromTableRow( CroSecTableRow crosec_table_row)
    {
      string msg = string.Empty;
      // Dims are assigned first so that calculateProperties can derive properties from them. The
      // verification compares those computed values with the row before the row's own props
      // replace them, and any messages are accumulated.
      dims = crosec_table_row.dims;
      if (!crosec_table_row.verified)
      {
        calculateProperties();
        msg += crosec_table_row.verifyProps(props);
      }
      props = crosec_table_row.props;
      return msg;
    }
    public virtual void writeToTableRow(CroSecTableRow crosec_table_row)
    {
      crosec_table_row.name = name;
      crosec_table_row.family = family;
      crosec_table_row.shape = shape();
      crosec_table_row.country = country_;
      crosec_table_row.props = props;
      crosec_table_row.dims = dims;
    }

    public virtual void read( BinaryReader reader)
    {
      var dims_convert = dims_conv;
      var props_convert = props_conv;
      // Dims are read before props, in the same order write emits them, each scaled by its unit
      // factor.
      var celem = new double?[nDims];
      for (int i = 0; i < nDims; ++i)
        celem[i] = reader.ReadDouble() * dims_convert[i];
      dims = celem;

      var pelem = new double?[nProps];
      for ( int i = 0; i < nProps; ++i )
        pelem[i] = reader.ReadDouble() * props_convert[i];
      props = pelem;
    }

    public virtual void write( BinaryWriter writer)
    {
      var dims_convert = dims_conv;
      var props_convert = props_conv;
      var celem = dims;
      // A null entry is written as 0, so it reads back as 0 rather than null.
      for (int i = 0; i < nDims; ++i)
        writer.Write(celem[i].GetValueOrDefault() / dims_convert[i]);
      var pelem = props;
      for ( int i = 0; i < nProps; ++i )
        writer.Write(pelem[i].GetValueOrDefault() / props_convert[i]);
    }

    /// <summary>
    /// True only while the guid still equals the type's default, that is, until a setter renews it.
    /// </summary>
    public bool isDefault() { return defaultGuid() == guid_; }

    public virtual void sketch( Mesh3 mesh
                              , List<double> values
                              , Point3 origin
                              , Vector3[] axis
                              , CroSecStrain strainTen
                              , CroSecStrain strainCom
                              , int n_faces) { }
    /// <summary>
    /// The base sketches one face group of n_faces and does not flip its normals; shapes with
    /// several groups override both lists together.
    /// </summary>
    public virtual List<int> sketchGroupSizes(int n_faces) { return new List<int> { n_faces }; }

    public virtual List<bool> sketchFlipFaceNormals() { return new List<bool> { false }; }
    public List<ElementCroSec> FECroSecs(Model model, feb.Model febmodel) { return FECroSecs(model, febmodel, 0); }

    public virtual ElementCroSec FECroSecDefault(Model model, feb.Model fe_model, int family_id) 
                                                                        { return FECroSecs(model, fe_model, family_id)[0]; }


    public virtual void minmaxEps(CroSecStrain strain, ref double minEpsX, ref double maxEpsX)
    {
      // The base reports an empty strain range of 0 to 0.
      minEpsX = 0.0;
      maxEpsX = 0.0;
    }
    #endregion

    #region overrides
    /// <summary>
    /// Overrides ToString()
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      string msg = "family:'" + family + "' name:'" + name + "'";
      // The country is printed only when it is non-empty. The material's own name is preferred,
      // with materialName used when no material object exists.
      if (country_ != string.Empty)
        msg = msg + " country:'" + country_ + "'";
      msg = msg + " material:'";
      if (material != null)
        msg = msg + material.name + "'";
      else
        msg = msg + materialName + "'";
      
      string elemids = "'" + String.Join("','", elem_ids_.ToArray()) + "'";
      msg = msg + " applies to elements:" + elemids;
      UnitConversion cm = UnitsConversionFactory.Conv().cm();
      // The eccentricity is shown in the centimetre unit only when it was set through ecce_loc or
      // arrived with has_eccent_ already true.
      if (hasEccent)
      {
          msg = msg + " eccent:local("
            + cm.toUnit(this.ecce_loc.X).ToString() + "/"
            + cm.toUnit(this.ecce_loc.Y).ToString() + "/"
            + cm.toUnit(this.ecce_loc.Z).ToString() + ")"
            + cm.unitB;
      }
      msg = msg + "; " + base.ToString();
      return msg;
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    public virtual bool crossSectionHasNoResistance(out string msg)
    {
      // The base always reports no resistance, giving the runtime type name, name and family in
      // msg.
      msg = "cross section type " + GetType()?.ToString() +
            " is not fit for cross section design. " +
            "Name:'" + name + "', family:'" + family + "'";
      return true;
    }

    /// <summary>
    /// The index is ignored; single-height shapes have only one height.
    /// </summary>
    public virtual double getHeight(int index)
    {
      return getHeight();
    }

    public virtual List<double> heights()
    {
      var h = new List<double>(1);
      h.Add(getHeight());
      return h;
    }

    public virtual void modifyHeights(List<double> heights)
    {
      // Only the first height is applied; an empty list leaves the section unchanged.
      if (heights.Count > 0)
        modifyHeight(heights[0]);
    }

    public virtual void modifyEcceZ(List<double> ecce_z) { }

    #endregion

    #region serialization

    public abstract double getHeight();
    public abstract void modifyHeight( double height);
    public abstract double getThickness();
    public abstract void modifyThickness( double thick);
    public abstract void stiffness( double L, out double axial_stiffness, out double bending_stiffness);

    /// <summary>
    /// This fixed guid marks default instances; types override it to have their own default
    /// identity.
    /// </summary>
    protected virtual Guid defaultGuid() { return new Guid("{26D2BB05-9366-4E7F-9A93-F4575778089F}"); }

    protected virtual void setDefaults()
    {
      // The material is cleared before the identity fields are set, and the guid is set to the
      // default so that isDefault holds.
      setMaterial((FemMaterial)null);
      country_ = "Default";
      name_ = "Default";
      guid_ = defaultGuid();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Writes the same keys that the deserialization constructor reads, after the base class
      // data.
      base.GetObjectData(info, context);
      info.AddValue("Country", country_);
      info.AddValue("FeIndex", fe_ind_);
      info.AddValue("UserDefined", user_defined_);
      info.AddValue("ElementIds", elem_ids_);
      info.AddValue("Name", name_);
      info.AddValue("Family", family_);
      info.AddValue("Eccent", eccent_);
      info.AddValue("HasEccent", has_eccent_);
      info.AddValue("Guid", guid_);
      info.AddValue("Color", color_);
    }
    #endregion
  }
}
