/*
 * Models an I-shaped beam cross-section with separate upper and lower flanges, a web, fillets and
 * an optional flange slope, and derives its section properties from those dimensions. The full
 * constructor, modifyHeight and modifyThickness store dimensions and then call
 * calculateProperties. calculateProperties fills area, centroid, second moments, torsion and
 * warping constants, section moduli, shear areas and buckling factors in a fixed order, because
 * later blocks reuse earlier results. sketch emits outline vertices for each part present, and
 * sketchGroupSizes and sketchFlipFaceNormals must describe those parts in the same order.
 * Dimensions round-trip through ISerializable under fixed keys, and FECroSecs passes the computed
 * values to a feb.Beam3DCroSec_I.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Quadaria.Utilities;
using Quadaria.Geometry;
using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Materials;



namespace Quadaria.CrossSections {
  /// <summary>
  /// Cross-section for an I-profile.
  /// </summary>
  [Serializable]
  [System.Runtime.Serialization.DataContractAttribute()]
  public class CroSec_I : CroSec_Beam, System.Runtime.Serialization.ISerializable {
    #region JSON properties
    /// <summary>
    /// Default dimensions in metres, which setDefaults converts to base units. Worked in metres,
    /// these give A ≈ 0.0021236 and Zs = 0.048, half the height, because both flanges are equal.
    /// </summary>
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_height = 0.096;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_lf_width = 0.1;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_uf_width = 0.1;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_lf_thick = 0.008;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_uf_thick = 0.008;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_w_thick = 0.005;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_fillet_r = 0.012;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_fillet_r1 = 0.0;
    [NonSerialized]
    [Newtonsoft.Json.JsonIgnore]
    private static readonly double default_f_inclination = 0.0;
    #endregion

    /// <summary>
    /// Total depth from the outer face of the upper flange to the outer face of the lower flange,
    /// in base units. calculateProperties measures z downward from that upper face.
    /// </summary>
    [System.Runtime.Serialization.DataMember()]
    protected double _height_;

    [System.Runtime.Serialization.DataMember()]
    protected double lf_width_;
    [System.Runtime.Serialization.DataMember()]
    protected double uf_width_;
    [System.Runtime.Serialization.DataMember()]
    protected double lf_thick_;
    [System.Runtime.Serialization.DataMember()]
    protected double uf_thick_;
    [System.Runtime.Serialization.DataMember()]
    protected double w_thick_;

    /// <summary>
    /// A positive root radius makes calculateProperties classify the section as rolled, unless the
    /// product type is user defined.
    /// </summary>
    [System.Runtime.Serialization.DataMember()]
    protected double fillet_r_;
    /// <summary>
    /// Its fillet areas are subtracted through the C1 terms, and a negative value is reset to 0 in
    /// calculateProperties.
    /// </summary>
    [System.Runtime.Serialization.DataMember()]
    protected double fillet_r1_;

    /// <summary>
    /// Flange slope, a dimensionless factor that calculateProperties multiplies by flange outstand
    /// lengths; the full constructor stores it without unit conversion.
    /// </summary>
    [System.Runtime.Serialization.DataMember()]
    protected double f_inclination_;

    /// <summary>
    /// Read-only views; dimensions are changed through the constructors, the dims setter,
    /// modifyHeight, modifyThickness, setDefaults and deserialization.
    /// </summary>
    public double _height { get { return _height_; } }
    public double lf_width { get { return lf_width_; } }
    public double uf_width { get { return uf_width_; } }
    public double lf_thick { get { return lf_thick_; } }
    public double uf_thick { get { return uf_thick_; } }
    public double w_thick { get { return w_thick_; } }
    public double fillet_r { get { return fillet_r_; } }
    public double fillet_r1 { get { return fillet_r1_; } }
    public double f_inclination { get { return f_inclination_; } }

    /// <summary>
    /// Returns the distance between the center-of-gravity and the shear center.
    /// </summary>
    public override double zm {
      // uf_I and lf_I are each flange's second moment about the vertical axis, zm_ is the distance
      // between the flange mid-planes and zs_ is the centroid's depth below the upper flange
      // mid-plane. dz is the centroid's offset from the point that divides zm_ in the ratio lf_I :
      // uf_I, so the result is that point's depth below the upper outer face. With equal flanges
      // dz = zs_ − zm_/2 and the result is 0.5·uf_thick + zm_/2, midway between the mid-planes.
      get {
        double uf_I = uf_width * uf_width * uf_width * uf_thick / 12.0;
        double lf_I = lf_width * lf_width * lf_width * lf_thick / 12.0;

        double zm_ = _height - 0.5 * (uf_thick + lf_thick);
        double zs_ = Zs - 0.5 * uf_thick;

        double dz = (zs_ * uf_I - (zm_ - zs_) * lf_I) / (uf_I + lf_I);
        return Zs - dz;
      }
    }

    public override double exteriorPerimeter {
      get {
        // segR is a quarter circumference. Each of the four fillets replaces two straight legs of
        // length fillet_r (8·fillet_r in total) with one arc of length segR.
        double segR = 0.5 * Math.PI * this.fillet_r;
        return (2 * this._height + 2 * this.uf_width + 2 * this.lf_width + 4 * segR - 8 * this.fillet_r);
      }
    }

    #region Dims accessor
    /// <summary>
    /// dims[0] = height;
    /// dims[1] = w_thick;
    /// dims[2] = uf_width;
    /// dims[3] = uf_thick;
    /// dims[4] = lf_width;
    /// dims[5] = lf_thick;
    /// dims[6] = fillet_r;
    /// </summary>
    public override double?[] dims {
      // Overwrites the first seven slots of the base array, so base.dims must return at least
      // seven entries; fillet_r1 and f_inclination are not exposed here.
      get {
        double?[] result = base.dims;
        result[0] = _height;
        result[1] = w_thick;
        result[2] = uf_width;
        result[3] = uf_thick;
        result[4] = lf_width;
        result[5] = lf_thick;
        result[6] = fillet_r;
        return result;
      }
      // A null entry keeps the current value, so {null, 0.006, null, …} changes only the web
      // thickness. This setter does not itself recalculate derived properties.
      set {
        base.dims = value;
        this._height_ = value[0] ?? this._height;
        this.w_thick_ = value[1] ?? this.w_thick;
        this.uf_width_ = value[2] ?? this.uf_width;
        this.uf_thick_ = value[3] ?? this.uf_thick;
        this.lf_width_ = value[4] ?? this.lf_width;
        this.lf_thick_ = value[5] ?? this.lf_thick;
        this.fillet_r_ = value[6] ?? this.fillet_r;
      }
    }
    #endregion Dims accessor

    #region constructors
    public CroSec_I() { }
    /// <summary>
    /// Passes only the base data; no dimension is assigned and calculateProperties is not called
    /// here.
    /// </summary>
    public CroSec_I(string _family, string _name, string _country, Color? _color,
                    FemMaterial _material) : base(_family, _name, _country, _color, _material) { }
    public CroSec_I(string _family, string _name, string _country, Color? _color, FemMaterial _material,
                    double _height, double _uf_width, double _lf_width, double _uf_thick, double _lf_thick, double _w_thick,
                    double _r_fillet = 0, double _r1_fillet = 0,
                    double _f_inclination = 0) : base(_family, _name, _country, _color, _material) {
      // Inputs are read in centimetres and converted to base units. A non-positive height or a
      // negative other dimension leaves that field unchanged. fillet_r1 is converted
      // unconditionally, and a negative result is clamped later.
      UnitConversion conv = UnitsConversionFactory.Conv().cm();
      if (_height > 0.0) this._height_ = conv.toBase(_height);
      if (_uf_width >= 0.0) this.uf_width_ = conv.toBase(_uf_width);
      if (_lf_width >= 0.0) this.lf_width_ = conv.toBase(_lf_width);
      if (_uf_thick >= 0.0) this.uf_thick_ = conv.toBase(_uf_thick);
      if (_lf_thick >= 0.0) this.lf_thick_ = conv.toBase(_lf_thick);
      if (_w_thick >= 0.0) this.w_thick_ = conv.toBase(_w_thick);
      if (_r_fillet >= 0.0) this.fillet_r_ = conv.toBase(_r_fillet);
      this.fillet_r1_ = conv.toBase(_r1_fillet);
      // The slope is a ratio, so it is not unit-converted.
      if (_f_inclination >= 0.0) this.f_inclination_ = _f_inclination;
      // Runs last so that the derived properties reflect the dimensions just stored.
      calculateProperties();
    }
    #endregion constructors

    #region serialization constructors
    /// <summary>
    /// User must provide implementation for serialization constructor
    /// </summary>
    protected CroSec_I(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
      // The keys must match those written in GetObjectData.
      _height_ = (double)info.GetValue("Height", typeof(double));
      uf_width_ = (double)info.GetValue("UfWidth", typeof(double));
      lf_width_ = (double)info.GetValue("LfWidth", typeof(double));
      uf_thick_ = (double)info.GetValue("UfThick", typeof(double));
      lf_thick_ = (double)info.GetValue("LfThick", typeof(double));
      w_thick_ = (double)info.GetValue("WThick", typeof(double));
      fillet_r_ = (double)info.GetValue("FilletR", typeof(double));
      fillet_r1_ = (double)info.GetValue("FilletR1", typeof(double));
      f_inclination_ = (double)info.GetValue("FInclination", typeof(double));
    }
    #endregion serialization constructors

    public override double getHeight() {
      return _height;
    }

    public override double maxWidth() {
      return Math.Max(lf_width, uf_width);
    }

    public override string shape() {
      return "I";
    }

    /// <summary>
    /// Sketch a I-profile with the specified discretization of the profile.
    /// </summary>
    public override void sketch(Mesh3 mesh, List<double> values,
                                Point3 origin, Vector3[] axis,
                                feb.CroSecStrain strainTen, feb.CroSecStrain strainCom,
                                Int32 n_faces) {
      // With zero faces the step sizes below would divide by zero, so nothing is drawn.
      if (n_faces == 0)
        return;
      double xi, yi, d_x;
      int vert_start;
      double d_y;

      #region lower flange
      if (lf_thick > 0.0) {
        // Coordinates are relative to the centroid: the upper outer face lies at y = Zs and the
        // lower one at y = Zs − _height. The lower flange is traced from its bottom-left corner
        // rightward (n_faces + 1 points), up by lf_thick, then back left along its top.
        xi = -lf_width / 2.0;
        yi = -_height + Zs;
        d_x = lf_width / n_faces;
        vert_start = mesh.Vertices.Count;
        for (int x = 0; x <= n_faces; x++) {
          addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
          xi = xi + d_x;
        }
        // Each corner is passed to duplicateMeshPoint before the next edge starts, and the call
        // with vert_start refers back to this outline's first vertex. The resulting edges
        // (n_faces, 1, n_faces, 1) match sketchGroupSizes.
        duplicateMeshPoint(mesh, values);
        // The loop left xi one step past the right edge (−w/2 + (n_faces+1)·d_x = w/2 + d_x), so
        // one step is undone.
        xi = xi - d_x; yi = yi + lf_thick;
        addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
        duplicateMeshPoint(mesh, values);
        for (int x = 1; x <= n_faces; x++) {
          xi = xi - d_x;
          addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
        }
        duplicateMeshPoint(mesh, values);
        duplicateMeshPoint(vert_start, mesh, values);
      }
      #endregion lower flange

      #region upper flange
      if (uf_thick > 0.0) {
        // Mirrors the lower flange: it starts at the top-right corner at y = Zs, steps left with a
        // negative d_x, drops by uf_thick and returns rightward.
        xi = uf_width / 2.0;
        yi = Zs;
        d_x = -uf_width / n_faces;
        vert_start = mesh.Vertices.Count;
        for (int x = 0; x <= n_faces; x++) {
          addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
          xi = xi + d_x;
        }
        duplicateMeshPoint(mesh, values);
        xi = xi - d_x; yi = yi - uf_thick;
        addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
        duplicateMeshPoint(mesh, values);
        for (int x = 1; x <= n_faces; x++) {
          xi = xi - d_x;
          addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
        }
        duplicateMeshPoint(mesh, values);
        duplicateMeshPoint(vert_start, mesh, values);
      }
      #endregion upper flange

      #region web
      if (w_thick > 0.0) {
        // The web runs along its right face x = w_thick/2, from the top of the lower flange to the
        // underside of the upper flange, then returns down the left face. d_y splits the clear
        // height into n_faces steps.
        yi = -_height + Zs + lf_thick;
        xi = w_thick / 2.0;
        d_y = (_height - lf_thick - uf_thick) / n_faces;
        vert_start = mesh.Vertices.Count;
        for (int y = 0; y <= n_faces; y++) {
          addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
          yi = yi + d_y;
        }
        duplicateMeshPoint(mesh, values);
        // As in the flanges, yi first undoes the loop's overshoot before the step across the web.
        yi = yi - d_y; xi = xi - w_thick;
        addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
        duplicateMeshPoint(mesh, values);
        for (int y = 1; y <= n_faces; y++) {
          yi = yi - d_y;
          addMeshPoint(xi, yi, mesh, values, origin, axis, strainTen, strainCom);
        }
        duplicateMeshPoint(mesh, values);
        duplicateMeshPoint(vert_start, mesh, values);
      }
      #endregion web
    }

    /// <summary>
    /// Return list that determines which faces belong together.
    /// </summary>
    public override List<int> sketchGroupSizes(Int32 nFaces) {
      // Adds four groups per part present, in the same order and under the same thickness tests as
      // sketch, so each count lines up with its edges. For example, nFaces = 4 with all parts
      // present gives 4,1,4,1 three times.
      List<int> result = new List<int>();
      if (lf_thick > 0.0) {
        result.Add(nFaces);
        result.Add(1);
        result.Add(nFaces);
        result.Add(1);
      }
      if (uf_thick > 0.0) {
        result.Add(nFaces);
        result.Add(1);
        result.Add(nFaces);
        result.Add(1);
      }
      if (w_thick > 0.0) {
        result.Add(nFaces);
        result.Add(1);
        result.Add(nFaces);
        result.Add(1);
      }
      return result;
    }

    public override List<bool> sketchFlipFaceNormals() {
      // Holds one entry per group from sketchGroupSizes, none of them flipped, so it must keep the
      // same length as that list.
      List<bool> result = new List<bool>();
      if (lf_thick > 0.0)
        result.AddRange(new List<bool>() { false, false, false, false });
      if (uf_thick > 0.0)
        result.AddRange(new List<bool>() { false, false, false, false });
      if (w_thick > 0.0)
        result.AddRange(new List<bool>() { false, false, false, false });
      return result;
    }

    /// <summary>
    /// Cross-section properties are calculated based on the defining data.
    /// </summary>
    public override void calculateProperties() {
      // The product type is settled first because the shear area and buckling factors below depend
      // on it: a positive fillet radius means rolled, otherwise welded.
      if (!productUserDefined)
        product = fillet_r > 0.0 ? CroSec_Beam.Production.rolled : Production.welded;

      this.fillet_r1_ = this.fillet_r1_ < 0.0 ? 0.0 : this.fillet_r1_;
      double A1 = lf_thick * lf_width;
      double A2 = uf_thick * uf_width;
      // A flange counts as present only when its area is positive.
      bool hasLf = A1 > 0.0;
      bool hasUf = A2 > 0.0;
      // height becomes the clear web height between the flanges present, while _height stays the
      // overall depth.
      double height = _height;
      if (hasLf)
        height -= lf_thick;
      if (hasUf)
        height -= uf_thick;
      double A3 = height * w_thick;
      // The factor equals 4 − π to the digits shown, so C2 = fillet_r² − π·fillet_r²/4, and C1 is
      // the same for fillet_r1. Each flange present adds 2·C2 and removes 2·C1 of area.
      double C1 = 0.8584073464102069 * fillet_r1 * fillet_r1 * 0.25;
      double C2 = 0.8584073464102069 * (fillet_r * fillet_r * 0.25);
      // hn and hna are the slope times the flange outstand beyond half the web and fillet_r1, for
      // the upper and lower flange; both are 0 when f_inclination is 0.
      double hn = f_inclination * (0.5 * uf_width - 0.5 * w_thick - fillet_r1);
      double hna = f_inclination * (0.5 * lf_width - 0.5 * w_thick - fillet_r1);

      #region area
      // Worked with the defaults in metres: A1 = A2 = 0.0008, A3 = 0.08·0.005 = 0.0004, C2 ≈
      // 0.0000309 and C1 = 0, so A ≈ 0.0021236.
      A = A1 + A2 + A3;
      if (hasUf)
        A += 2 * (C2 - C1);
      if (hasLf)
        A += 2 * (C2 - C1);
      #endregion area

      #region zs
      double dzux = 0.22337 * fillet_r;
      double dIux = 0.00755 * Math.Pow(fillet_r, 4);
      double dzg = 0.22337 * fillet_r1;
      double dIg = 0.00755 * Math.Pow(fillet_r1, 4);
      // z is measured downward from the upper outer face, and zU, zL and zW are the centroids of
      // the upper flange, lower flange and web. num and numA hold the first moments of the fillet
      // areas (C2 added, C1 removed) at their offsets dzux and dzg.
      double zU = this.uf_thick * 0.5;
      double zL = this._height - this.lf_thick * 0.5;
      double zW = height * 0.5 + uf_thick;
      double num = 0;
      double numA = 0;
      if (hasUf) {
        num += 2 * C2 * (uf_thick + dzux);
        numA += 2 * C1 * (uf_thick - dzg);
      }
      if (hasLf) {
        num += 2 * C2 * (this._height - uf_thick - dzux);
        numA += 2 * C1 * (this._height - this.uf_thick + dzg);
      }
      double dividend = zU * A2 + zL * A1 + zW * A3 + num - numA;
      // With equal flanges the fillet terms balance and Zs = _height/2, which is 0.048 for the
      // defaults. Zg is given the same value.
      this.Zs = dividend / A;
      this.Zg = this.Zs;
      #endregion zs

      #region Iyy
      // Each rectangle adds its own second moment plus its area times the squared distance to Zs.
      // IUd adds the C2 areas and removes the C1 areas in the same way.
      double IU1 = Math.Pow(uf_thick, 3) * uf_width / 12 + Math.Pow(Zs - uf_thick * 0.5, 2) * A2;
      double IL1 = Math.Pow(lf_thick, 3) * lf_width / 12 + Math.Pow(this._height - lf_thick * 0.5 - Zs, 2) * A1;
      double IW1 = Math.Pow(height, 3) * w_thick / 12 + Math.Pow(height * 0.5 + uf_thick - Zs, 2) * A3;
      double IUd = 0;
      if (hasUf) {
        IUd += 2 * dIux + 2 * C2 * Math.Pow(uf_thick + dzux - Zs, 2)
               - 2 * dIg - 2 * C1 * Math.Pow(uf_thick - dzg - Zs, 2);
      }
      if (hasLf) {
        IUd += 2 * dIux + 2 * C2 * Math.Pow(this._height - uf_thick - dzux - Zs, 2)
               - 2 * dIg - 2 * C1 * Math.Pow(this._height - uf_thick + dzg - Zs, 2);
      }
      this.Iyy_ = IU1 + IL1 + IW1 + IUd;
      #endregion Iyy

      #region Izz
      // A slope below 1e-20 in magnitude is treated as zero, and the parts are then plain
      // rectangles about the vertical axis.
      double hn_ = 1e-20; // small number
      double IU = 0;
      double IL = 0;
      double IW;
      double IUd2 = 0;
      if (Math.Abs(f_inclination) < hn_) {
        IU = Math.Pow(uf_width, 3) * uf_thick / 12;
        IL = Math.Pow(lf_width, 3) * lf_thick / 12;
        IW = Math.Pow(w_thick, 3) * height / 12;
      } else {
        if (hasUf) {
          // With a slope, each flange is taken as a rectangle of reduced thickness plus sloped
          // triangular parts, and the web height is reduced by hn and hna.
          IU = Math.Pow(uf_width, 3) * (uf_thick - hn * 0.5) / 12
               + 2 * Math.Pow(0.5 * uf_width, 3) * hn / 36
               + 0.5 * uf_width * hn * Math.Pow(uf_width * 0.5 / 3, 2);
        }
        if (hasLf)
          IL = Math.Pow(lf_width, 3) * (lf_thick - hna * 0.5) / 12
               + 2 * Math.Pow(0.5 * lf_width, 3) * hna / 36
               + 0.5 * lf_width * hna * Math.Pow(lf_width * 0.5 / 3, 2);
        IW = Math.Pow(w_thick, 3) * (height - hn - hna) / 12;
      }
      // Fillet corrections sit at 0.5·w_thick + dzux from the web axis. The fillet_r1 terms are
      // subtracted only when that radius is positive.
      if (hasUf) {
        IUd2 += 2 * dIux + 2 * C2 * Math.Pow(0.5 * w_thick + dzux, 2);
        if (fillet_r1 > 0.0)
          IUd2 -= 2 * dIg + 2 * C1 * Math.Pow(0.5 * uf_width - dzg, 2);
      }
      if (hasLf) {
        IUd2 += 2 * dIux + 2 * C2 * Math.Pow(0.5 * w_thick + dzux, 2);
        if (fillet_r1 > 0.0)
          IUd2 -= 2 * dIg + 2 * C1 * Math.Pow(0.5 * lf_width - dzg, 2);
      }
      this.Izz_ = IU + IL + IW + IUd2;
      #endregion Izz

      #region Ipp
      // The torsion constant sums the flange terms Uwy and Lwy and the web term w_y. t1 is the
      // flange thickness increased by half the flange width times the slope, and a missing flange
      // contributes −0.105·w_thick⁴ instead.
      double r0 = this.fillet_r;
      double dt = w_thick;
      double t1 = this.uf_thick;
      if (this.f_inclination > 0.0) // some material added tuner flanges
        t1 += this.f_inclination * 0.5 * this.uf_width;
      double Uy = 0;
      double UT = 0;
      double Uwy, Ly, LT, Lwy;
      if (hasUf) {
        // The same formulas are repeated for the lower flange as Ly, LT and Lwy. The divisor 2·r0
        // + t1 is positive here because this branch needs uf_thick > 0. UT and LT later bound the
        // torsional modulus.
        Uy = (Math.Pow(t1 + r0, 2) + dt * (r0 + 0.25 * dt)) / (2 * r0 + t1);
        double Uy_ = Uy;
        double s = dt + r0 * r0 / (Uy_ - t1) * 0.8584073464102069 / 2;
        double mu = 0.46 - 0.5 * Math.Pow(Uy_ / s - 1.15, 2);
        UT = 1.07 * (t1 + r0 - 1.57 * r0 * r0 / (dt + 2 * r0));
        Uwy = Math.Pow(uf_thick, 3) * (uf_width - s) / 3 + 0.5 * mu * Math.Pow(Uy_, 3) * s;
      } else
        Uwy = -0.105 * Math.Pow(w_thick, 4);
      t1 = this.lf_thick;
      if (this.f_inclination > 1e-20) // some material added tuner flanges
        t1 += this.f_inclination * 0.5 * this.lf_width;
      Ly = 0;
      LT = 0;
      Lwy = 0;
      if (hasLf) {
        Ly = (Math.Pow(t1 + r0, 2) + dt * (r0 + 0.25 * dt)) / (2 * r0 + t1);
        double Ly_ = Ly;
        double s = dt + r0 * r0 / (Ly_ - t1) * 0.8584073464102069 / 2;
        double mu = 0.46 - 0.5 * Math.Pow(Ly_ / s - 1.15, 2);
        LT = 1.07 * (t1 + r0 - 1.57 * r0 * r0 / (dt + 2 * r0));
        Lwy = Math.Pow(lf_thick, 3) * (lf_width - s) / 3 + 0.5 * mu * Math.Pow(Ly_, 3) * s;
      } else
        Lwy = -0.105 * Math.Pow(w_thick, 4);
      // The web term uses the depth left after removing Uy and Ly from the total height.
      double w_y = Math.Pow(w_thick, 3) * (this._height - Uy - Ly) / 3; ;
      this.Ipp_ = Uwy + Lwy + w_y;
      // Floored at 1e-10 so that Ipp stays positive even when the terms above cancel or go
      // negative.
      this.Ipp_ = this.Ipp_ > 1e-10 ? this.Ipp_ : 1e-10;
      #endregion Ipp

      #region Wt
      // Divides by the largest of UT, LT and the web thickness, so with w_thick > 0 the divisor is
      // positive.
      this.Wt_ = this.Ipp / Math.Max(Math.Max(UT, LT), dt);
      #endregion Wt

      #region Cw
      // This local zm, the distance between the flange mid-planes, hides the zm property and is
      // also used for AlphaLt below. zs_ splits it in proportion to the lower flange's lateral
      // stiffness. With equal flanges zs_ = zm/2 and Cw = zm²·IU/2, about 2.58e-9 for the
      // defaults. With no flange stiffness, Cw keeps its previous value.
      double zm = _height - 0.5 * (lf_thick + uf_thick);
      double denominator = (IU + IL) * 12;
      if (denominator != 0) {
        double zs_ = zm * lf_thick * Math.Pow(lf_width, 3) / denominator;
        this.Cw_ = zs_ * zs_ * IU + Math.Pow(zm - zs_, 2) * IL;
      }
      #endregion Cw

      #region elastic section moduli
      // The negative moduli belong to the lower fibre, at _height − Zs, and to the left edge. The
      // z-axis modulus uses half the wider flange.
      this.Wely_z_neg_ = -Iyy / (this._height - this.Zs);
      this.Wely_z_pos_ = Iyy / Zs;
      this.Welz_y_neg_ = -2 * Izz / Math.Max(uf_width, lf_width);
      this.Welz_y_pos_ = -Welz_y_neg;
      #endregion elastic section moduli

      #region beam section moduli
      // dzp, the depth of the axis that halves the area, is found by testing whether half of A
      // lies within the upper flange, within the upper flange plus web, or further down. Wply then
      // sums each part's area times its distance to that axis. For the defaults, A2 + A3 = 0.0012
      // exceeds A/2 ≈ 0.00106, so the web branch gives dzp = 0.0002/0.005 + 0.008 = 0.048.
      double dzp; // position of the plastic neutral axis
      if (A2 > A * 0.5) {
        dzp = A * 0.5 / uf_width;
        this.Wply_ = (Math.Pow(dzp, 2) + Math.Pow(uf_thick - dzp, 2)) * 0.5 * uf_width
                   + (uf_thick + height * 0.5 - dzp) * A3
                   + (uf_thick + height + lf_thick * 0.5 - dzp) * A1;
      } else if (A2 + A3 > A * 0.5) {
        dzp = (A * 0.5 - A2 + 2 * (C1 - C2)) / w_thick + uf_thick;
        this.Wply_ = (dzp - uf_thick * 0.5) * A2
                   + (Math.Pow(dzp - uf_thick, 2) + Math.Pow(uf_thick + height - dzp, 2)) * 0.5 * w_thick
                   + (uf_thick + height + lf_thick * 0.5 - dzp) * A1;
      } else {
        dzp = (A * 0.5 - A2 - A3 + 2 * C1 - 4 * C2) / lf_width + (this._height - lf_thick);
        this.Wply_ = (dzp - uf_thick * 0.5) * A2 + (dzp - uf_thick - height * 0.5) * A3
                   + (Math.Pow(dzp - uf_thick - height, 2) + Math.Pow(this._height - dzp, 2)) * 0.5 * lf_width;
      }
      // Fillet areas are added and fillet_r1 areas removed using their absolute distances to dzp,
      // so each counts positively whichever side of the axis it lies on.
      if (hasUf) {
        Wply_ -= Math.Abs(uf_thick - dzg - dzp) * C1;
        Wply_ += Math.Abs(uf_thick + dzux - dzp) * C2;
      }
      if (hasLf) {
        Wply_ -= Math.Abs(this._height - lf_thick + dzg - dzp) * C1;
        Wply_ += Math.Abs(this._height - lf_thick - dzux - dzp) * C2;
      }
      // Starts from the web's w_thick²·height/4 and adds each present flange's b²·t/4, using the
      // reduced thickness plus a triangle term when sloped, together with the fillet terms.
      this.Wplz_ = Math.Pow(w_thick, 2) * height * 0.25;
      if (this.f_inclination > 0.0) {
        if (hasUf)
          this.Wplz_ += Math.Pow(uf_width, 2) * (uf_thick - hn * 0.5) * 0.25 + uf_width * hn * uf_width / 12
                        + 2 * ((w_thick * 0.5 + dzux) * C2 - (uf_width * 0.5 - dzg) * C1);
        if (hasLf)
          this.Wplz_ += Math.Pow(lf_width, 2) * (lf_thick - hna * 0.5) * 0.25 + lf_width * hna * lf_width / 12
                        + 2 * ((w_thick * 0.5 + dzux) * C2 - (lf_width * 0.5 - dzg) * C1);
      } else {
        if (hasUf)
          this.Wplz_ += Math.Pow(uf_width, 2) * uf_thick * 0.25
                        + 2 * ((w_thick * 0.5 + dzux) * C2 - (uf_width * 0.5 - dzg) * C1);
        if (hasLf)
          this.Wplz_ += Math.Pow(lf_width, 2) * lf_thick * 0.25
                        + 2 * ((w_thick * 0.5 + dzux) * C2 - (lf_width * 0.5 - dzg) * C1);
      }
      #endregion beam section moduli

      #region shear area
      // Ay takes both flange areas. Rolled sections get the web area plus a strip (w_thick +
      // 2·fillet_r) wide and half the summed flange thickness deep, while welded ones use only A3.
      this.Ay_ = A1 + A2;
      if (product == Production.rolled)
        Az_ = A - A1 - A2 + (w_thick + 2 * fillet_r) * (uf_thick + lf_thick) * 0.5;
      else
        Az = A3;
      #endregion shear area

      #region cross-section factors
      // These are the welded values, and rolled sections switch to the lower pair. AlphaLt takes
      // the first value when the flange mid-plane distance is at most twice the narrower flange
      // width; the defaults give 0.088/0.1 = 0.88, so 0.34.
      double f1 = 0.49;
      double f2 = 0.76;
      if (product == Production.rolled) {
        f1 = 0.34;
        f2 = 0.49;
      }
      double bmin = Math.Min(uf_width, lf_width);
      if (bmin != 0 && zm / bmin <= 2)
        this.AlphaLt = f1;
      else
        this.AlphaLt = f2;
      // ta is floored at 0.00001 so the ratio cannot divide by zero, and the thickness limits 0.04
      // and 0.1 are in base units. The default rolled profile has _height/ta = 0.96 and tb =
      // 0.008, giving AlphaY = 0.34 and AlphaZ = 0.49.
      double ta = Math.Max(Math.Max(uf_width, lf_width), 0.00001);
      double tb = Math.Max(uf_thick, lf_thick);
      if (product == Production.rolled) {
        if (this._height / ta > 1.2) {
          if (tb <= 0.04) {
            this.AlphaY = 0.21;
            this.AlphaZ = 0.34;
          } else {
            this.AlphaY = 0.34;
            this.AlphaZ = 0.49;
          }
        } else {
          if (tb <= 0.1) {
            this.AlphaY = 0.34;
            this.AlphaZ = 0.49;
          } else {
            this.AlphaY = 0.76;
            this.AlphaZ = 0.76;
          }
        }
      } else {
        if (tb <= 0.04) {
          this.alpha_y = 0.34;
          this.alpha_z = 0.49;
        } else {
          this.AlphaY = 0.49;
          this.AlphaZ = 0.76;
        }
      }
      #endregion cross-section factors

      this.calculate_iy_iz();
    }

    public override string ToString() {
      string additional = string.Empty;
      // Only unnamed sections get a dimension summary, in centimetres with up to two decimals.
      // Upper and lower values that compare exactly equal are printed once.
      if (this.name == string.Empty) {
        UnitConversion conv = UnitsConversionFactory.Conv().cm();
        additional = " I-Profile: ";
        additional += " height:" + string.Format("{0:0.##}", conv.toUnit(this._height)) + conv.unitB;
        if (this.lf_width == this.uf_width) {
          additional += " Flange-width:" + string.Format("{0:0.##}", conv.toUnit(this.lf_width)) + conv.unitB;
        } else {
          additional += " Upper-width:" + string.Format("{0:0.##}", conv.toUnit(this.uf_width)) + conv.unitB;
          additional += " Lower-width:" + string.Format("{0:0.##}", conv.toUnit(this.lf_width)) + conv.unitB;
        }
        if (this.lf_thick == this.uf_thick) {
          additional += " Flange-thick:" + string.Format("{0:0.##}", conv.toUnit(this.lf_thick)) + conv.unitB;
        } else {
          additional += " Upper-thick:" + string.Format("{0:0.##}", conv.toUnit(this.uf_thick)) + conv.unitB;
          additional += " Lower-thick:" + string.Format("{0:0.##}", conv.toUnit(this.lf_thick)) + conv.unitB;
        }
        additional += " Fillet-radius:" + string.Format("{0:0.##}", conv.toUnit(this.fillet_r)) + conv.unitB;
        additional += " Web-thick:" + string.Format("{0:0.##}", conv.toUnit(this.w_thick)) + conv.unitB;
        additional += " zs:" + string.Format("{0:0.##}", conv.toUnit(this.Zs)) + conv.unitB;
      }
      return base.ToString() + additional;
    }

    /// <summary>
    /// Calculate extremal strain epsilons.
    /// </summary>
    public override void minmaxEps(feb.CroSecStrain strain, ref double minEpsX, ref double maxEpsX) {
      // Computes the axial strain at the four outer flange corners: the bottom corners lie _height
      // − Zs below the centroid and the top corners Zs above it, each at ±half its flange width.
      // The caller's bounds are only widened, so they must start as current extremes or as
      // sentinels.
      List<double> eps = new List<double>() {
        strain.kapa_y() * (this._height - this.Zs) - strain.kapa_z() * this.lf_width * 0.5 + strain.eps_x(),
        strain.kapa_y() * (this._height - this.Zs) + strain.kapa_z() * this.lf_width * 0.5 + strain.eps_x(),
        -strain.kapa_y() * this.Zs - strain.kapa_z() * this.uf_width * 0.5 + strain.eps_x(),
        - strain.kapa_y() * this.Zs + strain.kapa_z() * this.uf_width * 0.5 + strain.eps_x()
      };
      eps.Sort();
      minEpsX = Math.Min(eps[0], minEpsX);
      maxEpsX = Math.Max(eps[3], maxEpsX);
    }

    public override void modifyHeight(double v) {
      // v is taken in base units, unlike in the centimetre-based constructor, and non-positive
      // values are ignored. The properties are recomputed before renewGuid.
      if (v > 0.0) {
        this._height_ = v;
        this.calculateProperties();
        this.renewGuid();
      }
    }

    public override double getThickness() {
      // The average thickness is the area over the summed depth and flange widths, about
      // 0.0021236/0.296 ≈ 0.0072 for the defaults.
      return A / (getHeight() + uf_width + lf_width);
    }

    public override void modifyThickness(double value) {
      // Gives both flanges and the web one thickness; non-positive values are ignored.
      if (value > 0) {
        this.lf_thick_ = value;
        this.uf_thick_ = value;
        this.w_thick_ = value;
        this.calculateProperties();
        this.renewGuid();
      }
    }

    public override List<feb.ElementCroSec> FECroSecs(Model model, feb.Model fe_model, int family_id) {
      List<feb.ElementCroSec> result = new List<feb.ElementCroSec>();
      double factor = 1.0;
      double factor_w = 1.0;
      // Wel is the smaller magnitude of the two z-axis elastic moduli.
      double Wel = Math.Min(Math.Abs(Welz_y_neg), Math.Abs(Welz_y_pos));
      var ecs = new feb.Beam3DCroSec_I(
        fe_model.material(model.material_ind(material)),
        _height, w_thick, uf_width, uf_thick, lf_width, lf_thick,
        zs, fillet_r, A, Iyy, Izz, Ipp,
        factor, factor_w, family_id,
        Wely_z_neg, Wely_z_pos, iy, Wel, iz,
        alpha_y, alpha_z, Wply, Wplz, Wt, Ay, Az, Cw, alpha_lt
        );
      // The managed wrapper is marked as not owning the native object, so disposing the wrapper
      // does not delete it.
      ecs.swigCMemOwn = false;
      // An eccentricity is attached only when the base reports one.
      if (base.hasEccent) ecs.eccentricity(new feb.Vec3d(this.eccent_.X, this.eccent_.Y, this.eccent_.Z));
      result.Add(ecs);
      return result;
    }

    #region serialization
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
      // The keys must match those read by the serialization constructor.
      info.AddValue("Height", this._height_);
      info.AddValue("UfWidth", this.uf_width_);
      info.AddValue("LfWidth", this.lf_width_);
      info.AddValue("UfThick", this.uf_thick_);
      info.AddValue("LfThick", this.lf_thick_);
      info.AddValue("WThick", this.w_thick_);
      info.AddValue("FilletR", this.fillet_r_);
      info.AddValue("FilletR1", this.fillet_r1_);
      info.AddValue("FInclination", this.f_inclination_);
    }

    protected override Guid defaultGuid() {
      // A fixed identifier that setDefaults assigns to the default profile.
      return new Guid("08EB297C-59C7-481F-A45C-BE3864DA4945");
    }

    protected override void setDefaults() {
      base.setDefaults();
      // Defaults are read in metres, and f_inclination also passes through this length converter.
      UnitConversion converter = UnitsConversionFactory.Conv().conversion["m"];
      this._height_ = converter.toBase(default_height);
      this.lf_width_ = converter.toBase(default_lf_width);
      this.uf_width_ = converter.toBase(default_uf_width);
      this.lf_thick_ = converter.toBase(default_lf_thick);
      this.uf_thick_ = converter.toBase(default_uf_thick);
      this.w_thick_ = converter.toBase(default_w_thick);
      this.fillet_r_ = converter.toBase(default_fillet_r);
      this.fillet_r1_ = converter.toBase(default_fillet_r1);
      this.f_inclination_ = converter.toBase(default_f_inclination);
      // The name and family mark the default profile, and guid_ is reset to the fixed default.
      this.name_ = "Default_I";
      this.family_ = "Default_I";
      this.guid_ = this.defaultGuid();
    }

    #endregion serialization
  } // class CroSec_I
} // namespace Quadaria.CrossSections
