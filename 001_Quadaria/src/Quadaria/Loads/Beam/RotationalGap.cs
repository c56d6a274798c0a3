/*
 * A concentrated beam load whose three-component Values vector is handed to feb as a
 * DispRotationalPoint at the load's position. ConcentratedLoad holds the position, values and
 * orientation; this class adds the colour, visitor call and text form.
 */
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using Quadaria.Geometry;
using System.Runtime.Serialization;

namespace Quadaria.Loads.Beam
{
    [DataContract(Name = "RotationalGap",Namespace = "Quadaria.Loads.Beam")]
    [Serializable]
    public class RotationalGap : ConcentratedLoad, ISerializable
    {
        public RotationalGap(List<string> beamIds, List<Guid> beamGuids, string lcName, double position, Vector3 gaps, LoadOrientation loadOrientation) : base(beamIds, beamGuids, lcName, position, gaps, loadOrientation) { }
        protected RotationalGap(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override Color CharColor => INIReader.Instance().asColor("load_rotational_gap", Color.FromName("Yellow"));

        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            // Visitors reach this load through VisitRotationalGap, separate from the translational
            // variant.
            v.VisitRotationalGap(this, arg);
        }

        public override string ToString() {
            UnitConversion uval = UnitsConversionFactory.Conv().rad();

            StringBuilder sb = new StringBuilder();

            sb.Append($"LC:{LcName}: ");
            sb.Append(GetType().Name + ":");
            sb.Append($"BeamId=({String.Join(",", ElementIds)});");
            // The whole Values vector goes through the rad conversion for display.
            sb.Append($"Gaps=({uval.toUnit(Values)}) {uval.unitB};");
            sb.Append($"LoadOrientation={LoadOrientation}");
            sb.Append($";{base.ToString()}");

            return sb.ToString();
        }

        protected override feb.Load CreateFebLoad(double elemLength) {
            feb.Vec3d gaps = ToFeb.ConvertToFebVec3d(Values);
            feb.Load.loadOrientation orient = ToFeb.ToFebLoadOrientation(LoadOrientation);
            // Position is scaled by the element length, so 0.5 on an element of length 4 places
            // the point at 2.
            var load = new feb.DispRotationalPoint(gaps, orient, Position * elemLength);
            // Clearing swigCMemOwn stops the wrapper from deleting the native load when it is
            // collected.
            load.swigCMemOwn = false;
            return load;
        }
    }
}
