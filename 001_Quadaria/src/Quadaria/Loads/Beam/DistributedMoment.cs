/*
 * A moment distributed along beams or trusses, given by a direction vector and a list of
 * position/value pairs that the DistributedLoad base keeps as PosValues. Both public constructors
 * enforce one rule: a varying profile is allowed only for a torsional moment, meaning local
 * orientation and a direction whose Y and Z parts lie within TOLERANCE of zero. Any other moment
 * must be constant, given as exactly two points at positions 0 and 1 with equal values.
 * CreateFebLoad turns the values and position the base supplies into a native rotational line
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Utilities;
using System.Drawing;


namespace Quadaria.Loads.Beam {
   /// <summary>
   /// load structure that holds magnitudes of point couples
   /// stores loadcase the load is for and available load types,
   /// can be assigned to beams or truss elements,
   /// apply to all loaded beam or truss elements
   /// </summary>
  [Serializable()]
  [DataContract()]
  public class DistributedMoment : DistributedLoad, ISerializable {
    /// <summary>
    /// Absolute tolerance used to treat a component as zero and to treat two positions or values as
    /// equal.
    /// </summary>
    private const double TOLERANCE = 1e-10;

    /// <summary>
    /// Zip pairs positions and values by index; if the lists differ in length, the extra entries of
    /// the longer one are dropped.
    /// </summary>
    public DistributedMoment(List<string> beamIds,
                             List<Guid> beamGuids,
                             string lcName,
                             LoadOrientation loadOrientation,
                             Vector3 direction,
                             List<double> loadPositions,
                             List<double> loadValues)
      : base(beamIds, beamGuids, lcName, loadOrientation, direction,
             loadPositions.Zip(loadValues, (pos, val) => new LoadPositionValue(pos,val)).ToList()){
      // Guarding lines
      if (Math.Abs(direction.Y) < TOLERANCE && Math.Abs(direction.Z) < TOLERANCE &&
          loadOrientation == LoadOrientation.local) { }
      else {
        // Example: global orientation with positions [0, 1] and values [2, 2] passes; values [2,
        // 3], or positions [0, 0.5, 1], throw ArgumentException.
        if (loadPositions.Count > 2 ||
            Math.Abs(this.PosValues[0].Val - this.PosValues[1].Val) > TOLERANCE ||
            Math.Abs(this.PosValues[0].Pos - 0.0) > TOLERANCE ||
            Math.Abs(this.PosValues[1].Pos - 1.0) > TOLERANCE)
          throw new ArgumentException(
            " Non-constant, distributed moment load with Y- and Z-components encountered. " +
            "Only non-constant torsional distributed moments defined via the local element coordinate system are possible.");
        }
    }

    /// <summary>
    /// Applies the same rule as the other constructor, for pairs the caller has already built.
    /// </summary>
    public DistributedMoment(List<string> beamIds,
                             List<Guid> beamGuids,
                             string lcName,
                             LoadOrientation loadOrientation,
                             Vector3 direction,
                             List<LoadPositionValue> loadPositions)
      : base(beamIds, beamGuids, lcName, loadOrientation, direction, loadPositions) {
      // Guarding lines
      if (Math.Abs(direction.Y) < TOLERANCE && Math.Abs(direction.Z) < TOLERANCE &&
          loadOrientation == LoadOrientation.local) { }
      else {
        if (loadPositions.Count > 2 ||
            Math.Abs(this.PosValues[0].Val - this.PosValues[1].Val) > TOLERANCE ||
            Math.Abs(this.PosValues[0].Pos - 0.0) > TOLERANCE ||
            Math.Abs(this.PosValues[1].Pos - 1.0) > TOLERANCE)
          throw new ArgumentException(
            " Non-constant, distributed moment load with Y- and Z-components encountered. " +
            "Only non-constant torsional distributed moments defined via the local element coordinate system are possible.");
        }
    }

    protected DistributedMoment(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }

    public override Color CharColor {
      get { return INIReader.Instance().asColor("load_distributed_moment", System.Drawing.Color.FromName("PaleVioletRed")); }
    }

    public override void Accept<T>(IModelLoadVisitor<T> v, T arg) {
      v.VisitPolylinearMoment(this, arg);
    }

    public override string ToString() {
      UnitsConversionFactory unitsFac = UnitsConversionFactory.Conv();
      UnitConversion fkt = unitsFac.kNm_m();
      StringBuilder s = new StringBuilder();
      s.Append("LC:" + LcName + ": ");
      s.Append(this.GetType().Name + ":");
      s.Append("BeamId=(" + string.Join(",", ElementIds) + ");\t");
      s.Append(string.Format("Direction={0};\t", Direction));
      // Each pair prints as (position,value), with the value converted by the kNm_m factor and the
      // position printed as stored.
      s.Append("Positions[]/ForceValues" + fkt.unitB + "=(" +
               string.Join(",", PosValues.Select(pv => "(" + pv.Pos + "," + fkt.toUnit(pv.Val) + ")")) +
               ");\t");
      s.Append(String.Format("LoadOrientation={0}", LoadOrientation));
      s.Append(";"+base.ToString());
      return s.ToString();
    }

    protected override feb.Load CreateFebLoad(feb.VectReal values, double position) {
      var febLoadDirection = Utilities.ToFeb.ConvertToFebVec3d(Direction);
      var ori = Utilities.ToFeb.ToFebLoadOrientation(this.LoadOrientation);
      // The line load gets the direction, the value vector and position passed in by the base, and
      // the mapped orientation; as with the point loads, the wrapper is told not to free the
      // native object.
      var fe_load = new feb.LoadRotationalLine(febLoadDirection, values, ori, position); 
      fe_load.swigCMemOwn = false;
      return fe_load;

    }
  }
}
