using System;
using System.Collections.Generic;
using System.Drawing;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Materials;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Element superclass, common to all Quadaria3D elements
  /// </summary>
  [Serializable]
  [KnownType(typeof(BuilderElementStraightLine))]
  [KnownType(typeof(BuilderBeam))]
  [KnownType(typeof(BuilderShell))]
  [KnownType(typeof(ModifierBeam))]
  public abstract class BuilderElement : BuilderElementBase, ICloneable, ISerializable
  {
    protected Nullable<Color> _color = null;
    protected ElementEccentricity _eccentricity = ElementEccentricity.Default;
    protected string _id = string.Empty;
    /// <summary>
    /// Each construction gets a fresh GUID. Copy overwrites it, so copied elements end up sharing
    /// the same GUID.
    /// </summary>
    protected Guid _guid = Guid.NewGuid();
    protected HashSet<string> _ids_secondary = new HashSet<string>();
    protected IBuilderElementOrientation _orientation = new BuilderElementOrientation();
    protected IBuilderElementPosition _position = BuilderElementPosition.Default;
    bool _can_buckle = true;
    bool _is_active = true;
    bool _is_visible = true;
    /// <summary>
    /// -1 marks "not modified". ToString only prints values greater than 0.
    /// </summary>
    double _modified_height = -1.0;
    double _modified_thickness = -1.0;
    /// <summary>
    /// -1 means no parent. parent_inds stops walking at any negative index.
    /// </summary>
    int _parent_ind = -1;
    bool bending_stiff_ = true;
    private double nII_ = 0.0;

    /// <summary>
    /// The cross section associated with this element.
    /// </summary>
    abstract public CroSec crosec { set; get; }

    /// <summary>
    /// Checks whether the given cross section can be used by this element.
    /// </summary>
    /// <param name="crosec">The cross section to check.</param>
    /// <returns>True, if the cross section is accepted, otherwise false.</returns>
    public abstract bool accepts(CroSec crosec);

    #region intermediate Quadaria3D_1.2.3 output
    /// <returns>Eccentricity information for this element.</returns>
    public ElementEccentricity Ecce => _eccentricity;

    /// <returns>True, if this element has eccentricity, otherwise false.</returns>
    public bool hasEccent => !_eccentricity.isDefault() || crosec.hasEccent;
    #endregion 

    #region validity check
    /// <returns>True, if this element is valid, otherwise false.</returns>
    virtual public bool is_valid => true;

    /// <returns>True, if this element is valid, otherwise false.</returns>
    public bool IsValid => true;
    #endregion validity check

    #region constructors
    protected BuilderElement() { }

    /// <summary cref="ISerializable.GetObjectData"/>
    protected BuilderElement(SerializationInfo info, StreamingContext context):base(info, context)
    {
      // Every key read here must have been written under the same name in GetObjectData, or
      // deserialization throws.
      _color = (Nullable<Color>)info.GetValue("Color", typeof(Nullable<Color>));
      _eccentricity = (ElementEccentricity)info.GetValue("Eccentricity", typeof(ElementEccentricity));
      _id = (string)info.GetValue("Id", typeof(string));
      _guid = (Guid)info.GetValue("Guid", typeof(Guid));
      _ids_secondary = (HashSet<string>)info.GetValue("IdsSecondary", typeof(HashSet<string>));
      _orientation = (IBuilderElementOrientation)info.GetValue("Orientation", typeof(IBuilderElementOrientation));
      _position = (IBuilderElementPosition)info.GetValue("Position", typeof(IBuilderElementPosition));
      _can_buckle = (bool)info.GetValue("CanBuckle", typeof(bool));
      _is_active = (bool)info.GetValue("IsActive", typeof(bool));
      _is_visible = (bool)info.GetValue("IsVisible", typeof(bool));
      _modified_height = (double)info.GetValue("ModifiedHeight", typeof(double));
      _modified_thickness = (double)info.GetValue("ModifiedThickness", typeof(double));
      _parent_ind = (int)info.GetValue("ParentInd", typeof(int));
      bending_stiff_ = (bool)info.GetValue("BendingStiff", typeof(bool));
      nII_ = (double)info.GetValue("NII", typeof(double));
    }
    #endregion

    #region setters and getters
    /// <summary>
    /// The positional information of this element. 
    /// </summary>
    public IBuilderElementPosition Pos { get { return _position; } set { _position = value; } }
    /// <summary>
    /// Exposed as IEnumerable so callers cannot add to the set without going through
    /// addSecondaryID's check.
    /// </summary>
    public System.Collections.Generic.IEnumerable<string> ids_secondary => _ids_secondary;
    /// <summary>
    /// The orientational information of this element.
    /// </summary>
    public IBuilderElementOrientation Ori { get { return _orientation; } set { _orientation = value; } }

    /// <summary>
    /// This element's color.
    /// </summary>
    public Nullable<Color> color { set { _color = value; } get { return _color; } }

    /// <summary>
    /// True, if this element allows for buckling, otherwise false.
    /// </summary>
    virtual public bool canBuckle { set { _can_buckle = value; } get { return _can_buckle; } }

    /// <summary>
    /// Linear factor to change the normal force in buckling calculation.
    /// </summary>
    virtual public double nII
    {
      set { nII_ = value; }
      get { return nII_; }
    }

    /// <summary>
    /// True, if the element stiffness as a beam, otherwise false (= truss).
    /// </summary>
    virtual public bool bending_stiff { set { bending_stiff_ = value; } get { return bending_stiff_; } }

    /// <summary>
    /// The local eccentricity of this element.
    /// </summary>
    virtual public Vector3 ecce_loc
    {
      set
      {
        // The eccentricity object may be shared with other elements through Copy, MemberwiseClone
        // or the Default instance. Cloning before the write keeps that change from reaching them.
        _eccentricity = (ElementEccentricity)_eccentricity.Clone();
        _eccentricity.loc = value;
      }
      get => _eccentricity.loc;
    }

    /// <summary>
    /// The global eccentricity of this element.
    /// </summary>
    virtual public Vector3 ecce_glo
    {
      set
      {
        // Cloned for the same reason as in ecce_loc: the instance may be shared.
        _eccentricity = (ElementEccentricity)_eccentricity.Clone();
        _eccentricity.glo = value;
      }
      get => _eccentricity.glo;
    }

    /// <summary>
    /// Altered height.
    /// </summary>
    virtual public double modified_height { set { _modified_height = value; } get { return _modified_height; } }

    /// <summary>
    /// Altered thickness.
    /// </summary>
    virtual public double modified_thick { set { _modified_thickness = value; } get { return _modified_thickness; } }

    /// <summary>
    /// True, if this is element is not yet split, otherwise false.
    /// </summary>
    virtual public bool is_active { set { _is_active = value; } get { return _is_active; } }

    /// <summary>
    /// Who's child is this element?
    /// </summary>
    virtual public int parent_ind { set { _parent_ind = value; } get { return _parent_ind; } }

    /// <summary>
    /// True, if this element is visible, otherwise false.
    /// </summary>
    public bool is_visible { set { _is_visible = value; } get { return _is_visible; } }

    /// <summary>
    /// This element's primary identifier.
    /// </summary>
    virtual public string id
    {
      set
      {
        // Identifiers made only of digits are rejected, e.g. "12" throws while "B12" is accepted.
        // A null value makes Regex.IsMatch throw ArgumentNullException.
        bool isNumber = System.Text.RegularExpressions.Regex.IsMatch(value, @"^\d+$");
        if (isNumber) { throw new Exception(" Integer numbers are not allowed as element identifiers. Replace '" + value + "' with something different."); }
        this._id = value;
      }
      get { return this._id; }
    }
    /// <summary>
    /// This element's secondary identifier.
    /// </summary>
    public Guid guid => _guid;
    /// <summary>
    /// Add a secondary identifier.
    /// </summary>
    public void addSecondaryID(string id)
    {
      // Same digits-only rule as for the primary id. Adding an existing ID has no effect because
      // the storage is a HashSet.
      bool isNumber = System.Text.RegularExpressions.Regex.IsMatch(id, @"^\d+$");
      if (isNumber) { throw new Exception(" Integer numbers are not allowed as element identifiers. Replace '" + id + "' with something different."); }
      _ids_secondary.Add(id);
    }

    /// <summary>
    /// Clones this element and associates the clone with another model element
    /// </summary>
    /// <param name="mod_elem">The model element to associate the clone with.</param>
    virtual public object Clone(ModelElement mod_elem)
    {
      // mod_elem is not used here; the result is the plain Clone.
      return this.Clone();
    }

    public void CloneSecondaryIDs()
    {
      // Replaces the set shared after a shallow clone with a private copy, so later additions
      // affect only this element.
      _ids_secondary = new HashSet<string>(_ids_secondary);
    }

    public abstract BuilderElement Clone();

    /// <summary>
    /// Makes a shallow copy of this element and its parameters
    /// </summary>
    /// <returns>A shallow copy of this element.</returns>
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    /// <summary>
    /// Overwrites this element with the values of the given element.
    /// </summary>
    /// <param name="other">BuilderElement</param>
    public void Copy(BuilderElement other)
    {
      // Copying onto itself is a no-op.
      if (this == other)
        return;
      this._color = other._color;
      // The field assignments below copy references, so eccentricity, secondary IDs, orientation
      // and position objects become shared with other.
      this._eccentricity = other._eccentricity;
      this._id = other._id;
      this._guid = other._guid;
      this._ids_secondary = other._ids_secondary;
      this._orientation = other._orientation;
      this._position = other._position;
      this._can_buckle = other._can_buckle;
      this._is_active = other._is_active;
      this._is_visible = other._is_visible;
      this._modified_height = other._modified_height;
      this._modified_thickness = other._modified_thickness;
      this._parent_ind = other._parent_ind;
      this.bending_stiff_ = other.bending_stiff_;
      this.nII_ = other.nII_;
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
    virtual public void disassembleElement(
      out IReadOnlyList<Point3> out_points,
      out Line3 out_axis,
      out CroSec out_crosec,
      out List<double> out_joint,
      out FemMaterial out_material,
      out Vector3 out_ecce_loc,
      out Vector3 out_ecce_glo,
      out Plane3 out_localPlane,
      out Vector3? out_x_ori,
      out Vector3? out_y_ori,
      out Vector3? out_z_ori,
      out double out_alpha,
      out double out_bklLenY,
      out double out_bklLenZ,
      out double out_bklLenLt,
      out double out_zg,
      out Vector3? out_nII,
      MessageLogger logger)
    {
      UnitsConversionFactory conv = UnitsConversionFactory.Conv();
      UnitConversion cmConv = conv.cm();

      // Position evaluation may report problems through the logger. Any logged message aborts
      // here, before the points are used.
      out_points = this.Pos.Points(); // The kid classes have made sure it is OK
      if (logger.hasMessage()) { throw new Exception(logger.message()); }

      out_axis = new Line3(out_points);
      out_crosec = this.crosec;
      // Creates 12 joint slots, all -1 (no joint). Subclasses overwrite them by index.
      out_joint = new List<double>(); for (int i = 0; i < 12; i++) { out_joint.Add(-1); }

      out_material = this.crosec.material;
      // Eccentricities are handed out converted to cm.
      out_ecce_loc = cmConv.toUnit(ecce_loc);
      out_ecce_glo = cmConv.toUnit(ecce_glo);
      // Only the x and y axes of segment 0 are used to build the local plane.
      Vector3[] instOri = Ori.CooSys(Pos, 0); Vector3 instXOri = instOri[0], instYOri = instOri[1];
      // Without points, no plane can be anchored, so null is returned instead.
      if (out_points.Count > 0)
        out_localPlane = new Plane3(out_points[0], instXOri, instYOri);
      else
        out_localPlane = null;

      // not yet dealt with by SynoRo Elements:
      out_bklLenY = 0;
      out_bklLenZ = 0;
      out_bklLenLt = 0;
      out_zg = 0;
      out_x_ori = null;
      out_y_ori = null;
      out_z_ori = null;
      out_alpha = 0;
      out_nII = null;
    }

    /// <summary>
    /// Returns all parent IDs of this element.
    /// </summary>
    /// <param name="elems">All elements.</param>
    /// <returns>All parent IDs of this element.</returns>
    public List<string> parent_inds(List<BuilderElement> elems)
    {
      List<string> inds = new List<string>();

      int ind = _parent_ind;

      // Follows parent indices until a negative one, nearest parent first. Example: parent 5 whose
      // parent is 2, which has none, gives ["5","2"]. Every index on the way must be valid for
      // elems.
      while (ind >= 0)
      {
        inds.Add(ind.ToString());
        ind = elems[ind]._parent_ind;
      }
      return inds;
    }

    /// <summary>
    /// Snaps this element to another object.
    /// </summary>
    /// <param name="nodes">Nodes.</param>
    /// <param name="kdtree">A search tree.</param>
    /// <param name="logger">A logger for error propagation.</param>
    /// <returns>True, if snapping succeeded, otherwise false.</returns>
    virtual public bool snapElement(List<Point3> nodes, feb.NKDTreeDupli kdtree, MessageLogger logger)
    {
      // The base implementation does nothing and always reports success.
      return true;
    }
    #endregion setters and getters

    /// <inheritdoc cref="ISerializable.GetObjectData"/>
    override public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The keys written here must match those read in the serialization constructor.
      base.GetObjectData(info, context);
      info.AddValue("Color", _color);
      info.AddValue("Eccentricity", _eccentricity);
      info.AddValue("Id", _id);
      info.AddValue("Guid", _guid);
      info.AddValue("IdsSecondary", _ids_secondary);
      info.AddValue("Orientation", _orientation);
      info.AddValue("Position", _position);
      info.AddValue("CanBuckle", _can_buckle);
      info.AddValue("IsActive", _is_active);
      info.AddValue("IsVisible", _is_visible);
      info.AddValue("ModifiedHeight", _modified_height);
      info.AddValue("ModifiedThickness", _modified_thickness);
      info.AddValue("ParentInd", _parent_ind);
      info.AddValue("BendingStiff", bending_stiff_);
      info.AddValue("NII", nII_);
    }
  } // end Element
}
