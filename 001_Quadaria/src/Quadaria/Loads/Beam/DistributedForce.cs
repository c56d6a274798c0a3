/*
 * A force spread along beams as a polyline of relative position/value pairs. DistributedLoad
 * validates and stores the pairs and splits them into steps and slope changes. This subclass
 * supplies the colour, the visitor call, the text form and the feb line load built for each of
 * those terms.
 */
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Drawing;
using Quadaria.Geometry;

namespace Quadaria.Loads.Beam
{
    [DataContract(Name = "DistributedForce", Namespace = "Quadaria.Loads.Beam")]
    [Serializable]
    public class DistributedForce : DistributedLoad, ISerializable
    {
        /// <summary>
        /// Zip pairs positions with values by index and stops at the shorter list, so surplus
        /// entries are dropped.
        /// </summary>
        public DistributedForce(List<string> beamIds, List<Guid> beamGuids, string lcName, LoadOrientation loadOrientation, Vector3 direction, List<double> loadPositions, List<double> loadValues) : base(beamIds, beamGuids, lcName, loadOrientation, direction, loadPositions.Zip(loadValues, (pos, val) => new LoadPositionValue(pos, val)).ToList()) { }
        public DistributedForce(List<string> beamIds, List<Guid> beamGuids, string lcName, LoadOrientation loadOrientation, Vector3 direction, List<LoadPositionValue> loadPositions) : base(beamIds, beamGuids, lcName, loadOrientation, direction, loadPositions) { }
        protected DistributedForce(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override Color CharColor => INIReader.Instance().asColor("load_distributed_force", Color.FromName("OliveDrab"));

        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            v.VisitPolylinearForce(this, arg);
        }

        public override string ToString() {
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion uval = ucf.kN_m();

            StringBuilder sb = new StringBuilder();

            sb.Append($"LC:{LcName}: ");
            sb.Append(GetType().Name + ":");
            sb.Append($"BeamId=({String.Join(",", ElementIds)});\t");
            sb.Append($"Direction={Direction};\t");
            // Values pass through the kN/m conversion for display, while positions stay as
            // fractions of element length.
            sb.Append($"Positions[]/ForceValues{uval.unitB}=({ String.Join(",", PosValues.Select(pv => $"({pv.Pos},{uval.toUnit(pv.Val)})"))});\t");
            sb.Append($"LoadOrientation={LoadOrientation}");
            sb.Append($";{base.ToString()}");

            return sb.ToString();
        }

        /// <summary>
        /// values holds one entry for a step, or a zero followed by the change of slope for a ramp.
        /// position is already scaled to element length.
        /// </summary>
        protected override feb.Load CreateFebLoad(feb.VectReal values, double position) {
            var febLoad = new feb.LoadTranslationalLine(ToFeb.ConvertToFebVec3d(Direction), values, ToFeb.ToFebLoadOrientation(LoadOrientation), position);
            // Clearing swigCMemOwn stops the C# wrapper from deleting the native load when the
            // wrapper is collected.
            febLoad.swigCMemOwn = false;
            return febLoad;
        }
    }
}
