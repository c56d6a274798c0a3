/*
 * Concentrated beam loads: a point force and a point moment that share ConcentratedLoad, which
 * keeps the load case, the target element ids and guids, a relative position from 0 to 1 and a
 * three-component value. During model setup AddToElement hands the load to each beam or truss it
 * names. Later AddToFebElementInLC asks the subclass, through CreateFebLoad, for a native FE point
 * load placed at Position times the element length. The two subclasses differ in display colour,
 * visitor method, the unit used in ToString and whether the FE load is translational or
 * rotational.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Nodes;
using Quadaria.Utilities;
using System;
using System.Drawing;
using System.Linq;


namespace Quadaria.Loads.Beam {
   /// <summary>
   /// basic load structure that stores magnitude of force, its position and loadcase name
   /// </summary>
   [Serializable()]
   [DataContract()]
   public class ConcentratedForce : ConcentratedLoad, ISerializable {
      /// <summary>
      /// The position is relative to the beam length and is checked in the base constructor; values
      /// outside 0 to 1 throw ArgumentOutOfRangeException.
      /// </summary>
      public ConcentratedForce(List<string> beamIds, List<Guid> beamGuids,
                               string lcName, double position, Vector3 force, LoadOrientation loadOrientation)
         : base(beamIds, beamGuids, lcName, position, force, loadOrientation) {
      }

      protected ConcentratedForce(SerializationInfo info, StreamingContext context)
          : base(info, context) {
      }

      public override Color CharColor {
        // The display colour is read from the settings key load_concentrated_force, with red
        // passed as the default.
        get { return INIReader.Instance().asColor("load_concentrated_force", System.Drawing.Color.FromName("Red")); }
      }

      public override void Accept<T>(IModelLoadVisitor<T> v, T arg) {
        // Double dispatch: the visitor receives the load as its concrete force type.
        v.VisitConcentratedForce(this, arg);
      }

      public override String ToString() {
        // Force components are shown converted by the kN conversion, and fkt.unitB supplies the
        // unit label.
        UnitConversion fkt = UnitsConversionFactory.Conv().kN();
        StringBuilder s = new StringBuilder();
        s.Append("LC:"+LcName+": ");
        s.Append(this.GetType().Name + ":");
        s.Append("BeamId=(" + string.Join(",", ElementIds) + ");");
        s.Append(String.Format("Force=({0}) {1};", fkt.toUnit(Values), fkt.unitB));
        s.Append(String.Format("LoadOrientation={0}", LoadOrientation));
        s.Append(";"+base.ToString());
        return s.ToString();
      }

      protected override feb.Load CreateFebLoad(double elemLength) {
        var values = Utilities.ToFeb.ConvertToFebVec3d(Values, cMemOwn: true);
        var ori = Utilities.ToFeb.ToFebLoadOrientation(this.LoadOrientation);
        // Position is a fraction of the length, so 0.25 on an element of length 8 places the force
        // at 2.0 from the start.
        var pos = Position * elemLength;
        var fe_load = new feb.LoadTranslationalPoint(values, ori, pos); 
        // With swigCMemOwn set to false, the managed wrapper does not free the native load when it
        // is collected.
        fe_load.swigCMemOwn = false;
        return fe_load;
      }
   }

   /// <summary>
   /// basic load structure that stores magnitude of moment, its position and loadcase name
   /// </summary>
   [Serializable()]
   [DataContract()]
   public class ConcentratedMoment : ConcentratedLoad, ISerializable {
      public ConcentratedMoment(List<string> beamIds, List<Guid> beamGuids,
                                string lcName,
                                double position, Vector3 moment, LoadOrientation loadOrientation)
         : base(beamIds, beamGuids, lcName, position, moment, loadOrientation) {
      }

      protected ConcentratedMoment(SerializationInfo info, StreamingContext context)
          : base(info, context) {
      }

      public override Color CharColor {
        get { return INIReader.Instance().asColor("load_concentrated_moment", System.Drawing.Color.FromName("DarkViolet")); }
      }

      public override void Accept<T>(IModelLoadVisitor<T> v, T arg) {
        v.VisitConcentratedMoment(this, arg);
      }

      public override String ToString() {
        UnitConversion fkt = UnitsConversionFactory.Conv().kNm_m();
        StringBuilder s = new StringBuilder();
        s.Append("LC:" + LcName + ": ");
        s.Append(this.GetType().Name + ":");
        s.Append("BeamId=(" + string.Join(",",  ElementIds) + ");");
        s.Append(String.Format("Moment=({0}) {1};", fkt.toUnit(Values), fkt.unitB));
        s.Append(String.Format("LoadOrientation={0}", LoadOrientation));
        s.Append(";" + base.ToString());
        return s.ToString();
      }

      protected override feb.Load CreateFebLoad(double elemLength) {
        var values = Utilities.ToFeb.ConvertToFebVec3d(Values, cMemOwn: true);
        var ori = Utilities.ToFeb.ToFebLoadOrientation(this.LoadOrientation);
        var pos = Position * elemLength;
        // Placement is the same as for the force, but the native load is rotational.
        var fe_load = new feb.LoadRotationalPoint(values, ori, pos); 
        fe_load.swigCMemOwn = false;
        return fe_load;
      }
   }

  /// <summary>
  /// Holds the relative position and the vector shared by both point loads, and attaches them to
  /// model and FE elements; subclasses supply only CreateFebLoad.
  /// </summary>
  [Serializable()]
  [DataContract()]
  public abstract class ConcentratedLoad : ElementLoad, ISerializable {
    /// <summary>
    /// point load on beam
    /// </summary>
    protected ConcentratedLoad(List<string> beamIds, List<Guid> beamGuids, string lcName, double position, Vector3 values, LoadOrientation loadOrientation)
      : base(beamIds, beamGuids, lcName) {
      // Both ends, 0 and 1, pass the check; anything outside them throws before the fields are
      // set.
      ThrowIfNotValid(position);
      this.Position = position;
      this.Values = values;
      this.LoadOrientation = loadOrientation;
    }

    protected ConcentratedLoad(SerializationInfo info, StreamingContext context)
      : base(info, context) {
      // These keys must match the names written in GetObjectData.
      this.Position = (double)info.GetValue(nameof(Position), typeof(double));
      this.Values = (Vector3)info.GetValue(nameof(Values), typeof(Vector3));
    }

    /// <summary>
    /// position of the point load on the beam
    /// </summary>
    [DataMember()]
    public double Position { get; }

    [DataMember()] public Vector3 Values { get; }

    /// <summary>
    /// used during model creation to set up the loads in the elements
    /// </summary>
    public override int AddToElement(List<ModelElement> elems, List<Node> nodes,
                                     IdMapper elem_id2ind, Dictionary<Guid, List<int>> elem_guid2ind, 
                                     ref string warning) {
      // Target indices come from two sources, the id mapper for string ids and the guid dictionary
      // for guids, and are concatenated; a guid missing from the dictionary makes the indexer
      // throw KeyNotFoundException while the loop enumerates.
      IEnumerable<int> elemIndices = elem_id2ind.Select(ElementIds)
        .Concat(ElementGuids.SelectMany(guid => elem_guid2ind[guid]));
      int count = 0;
      foreach (int i in elemIndices) {
        // Only beams and trusses receive the load; any other element type adds a line to the
        // caller's warning text instead.
        if (elems[i] is ModelBeam || elems[i] is ModelTruss)
          elems[i].add(this);
        else {
          StringBuilder warn = new StringBuilder();
          warn.Append(warning).Append(
            $"Element #{i}: uniformly distributed loads can only be applied to beams and trusses.\n");
          warning = warn.ToString();
        }
        // The returned count includes every visited index, including those that only produced a
        // warning.
        count++;
      }
      return count;
    }

    public override double MaxAbsLoad() {
      return Values.Length;
    }

    /// <summary>
    /// Writes the base data first, then Position and Values under the names the deserialization
    /// constructor reads.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue(nameof(Position), Position);
      info.AddValue(nameof(Values), Values);
    }

    /// <summary>
    /// Create a FE-load and add it to the element's point loads.
    /// </summary>
    protected override void AddToFebElementInLC(feb.Element fe_elem,
                                                double elementLength,
                                                int lc) {
      // The subclass builds the native load from the current element length, and the load is then
      // registered on the element under load case index lc.
      feb.Load fe_load = CreateFebLoad(elementLength);
      fe_elem.add(lc, fe_load);
    }

    /// <summary>
    /// creates correct FEBio load
    /// </summary>
    /// <param name="elemLength">current length of the element, needed to calculate load's correct position</param>
    protected abstract feb.Load CreateFebLoad(double elemLength);

    private static void ThrowIfNotValid(double position) {
      if (position < 0 || position > 1) {
        throw new ArgumentOutOfRangeException(nameof(position), "Position should be between 0 and 1");
      }
    }
  }
}
