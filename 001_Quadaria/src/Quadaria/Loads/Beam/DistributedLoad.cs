/*
 * Base for loads that vary piecewise-linearly along beams and trusses. The constructor checks that
 * positions are fractions in [0, 1], sorts them, appends a zero-valued closing point and caches
 * the largest absolute value. TryGetValue interpolates between neighbouring points. AddToElement
 * attaches the load to matching elements. AddToFebElementInLC rebuilds the polyline from step and
 * ramp terms, each created by the subclass's CreateFebLoad.
 */
using Quadaria.Elements;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;
using Quadaria.Nodes;
using System.Runtime.Serialization;

namespace Quadaria.Loads.Beam
{
    [DataContract(Name = "DistributedLoad", Namespace = "Quadaria.Loads.Beam")]
    [Serializable]
    public abstract class DistributedLoad : ElementLoad, ISerializable
    {
        /// <summary>
        /// Sorted by Pos and ending with the appended zero-valued point. BinarySearch in
        /// TryGetValue and the walk in AddToFebElementInLC both rely on that order.
        /// </summary>
        [DataMember]
        protected readonly List<LoadPositionValue> PosValues;
        [DataMember]
        private readonly Vector3 _direction;
        /// <summary>
        /// Not serialized; both constructors recompute it from PosValues.
        /// </summary>
        private double _maxAbsValue;

        private readonly double TOLERANCE = 1e-10;

        protected abstract feb.Load CreateFebLoad(feb.VectReal values, double position);

        public DistributedLoad(List<string> beamIds, List<Guid> beamGuids, string lcName, LoadOrientation loadOrientation, Vector3 direction, List<double> loadPositions, List<double> loadValues) : this(beamIds, beamGuids, lcName, loadOrientation, direction, loadPositions.Zip(loadValues, (pos, val) => new LoadPositionValue(pos, val)).ToList()) { }
        protected DistributedLoad(List<string> beamIds, List<Guid> beamGuids, string lcName, LoadOrientation loadOrientation, Vector3 direction, List<LoadPositionValue> loadPositions) : base(beamIds, beamGuids, lcName)
        {
            LoadOrientation = loadOrientation;
            // Only the unit direction is kept, so the load's magnitude lives entirely in the
            // values.
            _direction = direction.Unitized;

            if (loadPositions.Count < 2) {
                throw new ArgumentException("There need to be at least two value/position pairs for specifying a distributed load.");
            }

            var i = 0;
            foreach (var val in loadPositions)
            {
                if (val.Pos < 0 || val.Pos > 1) {
                    throw new ArgumentOutOfRangeException("Pos", $"Position #{i} should be between 0 and 1.");
                }
                i++;
            }
            // OrderBy is a stable sort, so two pairs at one position keep their input order and
            // describe a jump from the first value to the second.
            PosValues = loadPositions.OrderBy(x => x.Pos).ToList();
            var lastPos = PosValues[PosValues.Count - 1].Pos;
            if (lastPos - PosValues[0].Pos < TOLERANCE) {
                throw new ArgumentException("The distributed load needs to have non-zero length.");
            }
            // Add "end" value at the end
            PosValues.Add(new LoadPositionValue(lastPos));
            foreach (var val in PosValues) {
                _maxAbsValue = _maxAbsValue > Math.Abs(val.Val) ? _maxAbsValue : Math.Abs(val.Val);
            }
        }

        protected DistributedLoad(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The stored list already holds the closing point, so nothing is appended again.
            PosValues = (List<LoadPositionValue>)info.GetValue("PosValues", typeof(List<LoadPositionValue>));
            _direction = (Vector3)info.GetValue("Direction", typeof(Vector3));
            foreach (var val in PosValues)
            {
                _maxAbsValue = _maxAbsValue > Math.Abs(val.Val) ? _maxAbsValue : Math.Abs(val.Val);
            }
        }

        public IReadOnlyList<double> Positions => PosValues.Select(x => x.Pos).ToList();

        public IReadOnlyList<double> Values => PosValues.Select(x => x.Val).ToList();

        [DataMember]
        public Vector3 Direction => _direction;

        public override double MaxAbsLoad() {
            return _maxAbsValue;
        }

        public bool Contains(double loadValue) {
            // Uses exact comparison. A load built by the constructor contains 0 through its
            // closing point.
            return PosValues.Select(x => x.Val).Contains(loadValue);
        }

        public override int AddToElement(List<ModelElement> elems, List<Node> nodes, IdMapper elem_id2ind, Dictionary<Guid, List<int>> elem_guid2ind, ref string warning) {
            int res = 0;
            IEnumerable<int> all_elem_inds = elem_id2ind.Select(ElementIds).Concat(ElementGuids.SelectMany(guid => elem_guid2ind[guid]));
            foreach (int i in all_elem_inds) {
                if (elems[i] is ModelBeam || elems[i] is ModelTruss) {
                    elems[i].add(this);
                }
                else {
                    warning += $"Element #{i}: {GetType().Name} can only be applied to beams and trusses.\n";
                }
                // Counts every matched index, including elements that were rejected with a
                // warning.
                res++;
            }
            return res;
        }

        public bool TryGetValue(double position, out double value, out bool isOnLoadPosition) {
            isOnLoadPosition = false;
            if (position < PosValues[0].Pos || position > PosValues[PosValues.Count-1].Pos) {
                value = Double.NaN;
                return false;
            }

            // CompareTo looks only at Pos, so the probe's value is ignored. When several points
            // share a position, BinarySearch may land on any of them, so a query exactly at a jump
            // can report either side.
            var bsIdx = PosValues.BinarySearch(new LoadPositionValue(position));
            if (bsIdx < 0)
            {
                // ~bsIdx is the first point beyond position. The range check above keeps it
                // between 1 and Count − 1.
                var y2 = PosValues[~bsIdx].Pos;
                var y1 = PosValues[~bsIdx - 1].Pos;
                // f weights the left point. Example: points (0.2, 3) and (0.8, 5) at position 0.5
                // give f = (0.5 − 0.8)/(0.2 − 0.8) = 0.5 and value = 5·0.5 + 3·0.5 = 4.
                var f = (position - y2) / (y1 - y2);
                value = PosValues[~bsIdx].Val * (1.0 - f) + PosValues[~bsIdx - 1].Val * f;
            }
            else
            {
                value = PosValues[bsIdx].Val;
                isOnLoadPosition = true;
            }
            return true;
        }

        public double TryGetValue(double position) {
            return TryGetValue(position, out double value, out bool _) ? value : Double.NaN;
        }

        [DataContract(Name = "LoadPositionValue", Namespace = "Quadaria.Loads.Beam.DistributedLoad")]
        [Serializable]
        public struct LoadPositionValue : IComparable<LoadPositionValue>, ISerializable
        {
            public double Pos;
            public double Val;

            public LoadPositionValue(double pos, double val = 0) {
                Pos = pos;
                Val = val;
            }

            public LoadPositionValue(SerializationInfo info, StreamingContext context) {
                Pos = (double)info.GetValue("Pos", typeof(double));
                Val = (double)info.GetValue("Val", typeof(double));
            }

            public int CompareTo(LoadPositionValue other) {
                return Pos.CompareTo(other.Pos);
            }

            public override string ToString() {
                return $"({Pos}/{Val})";
            }


            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Pos", Pos);
                info.AddValue("Val", Val);
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("PosValues", PosValues);
            info.AddValue("Direction", Direction);
        }

        /// <summary>
        /// Walks the points and emits a step wherever a segment has zero length and a ramp wherever
        /// the slope changes; the first segment has zero length, so the first value enters as a
        /// step. lastInt is the previous value, and secondLastInt is the slope of the last non-zero
        /// segment. Example with length 10 and points (0.2, 3), (0.8, 5), (0.8, 0): step 3 at 2,
        /// ramp slope 1/3 at 2, step −5 at 8, then a final ramp of slope −1/3 at 8.
        /// </summary>
        protected override void AddToFebElementInLC(feb.Element fe_elem, double fe_elem_length, int lc) {
            var secondLastInt = 0.0;
            var lastInt = 0.0;

            var secondLastPos = (PosValues[0].Pos)*fe_elem_length;

            foreach (var pv in PosValues)
            {
                var pos = pv.Pos * fe_elem_length;
                var len = pos - secondLastPos;

                var grad = pv.Val - lastInt;

                // The step branch leaves secondLastInt unchanged, so the running slope carries
                // across jumps until a later segment or the final ramp cancels it.
                if (len < 1e-10) {
                    // In this case the end value is a jump
                    if (Math.Abs(grad) > TOLERANCE) {
                        var febLoad = CreateFebLoad(new feb.VectReal(new List<double> { grad }), secondLastPos);
                        fe_elem.add(lc, febLoad);
                    }
                }
                else {
                    var actGrad = (pv.Val - lastInt) / len;
                    var diffGrad = actGrad - secondLastInt;

                    if (Math.Abs(diffGrad) > TOLERANCE) {
                        var febLoad = CreateFebLoad(new feb.VectReal(new List<double> { 0.0, diffGrad }), secondLastPos);
                        fe_elem.add(lc, febLoad);
                    }

                    secondLastInt = actGrad;
                }

                // At the element end nothing follows, so the closing ramp after the loop is
                // skipped.
                if (Math.Abs(pos - fe_elem_length) < TOLERANCE) {
                    // Nothing to be done; we are at the end of the span
                    return;
                }

                secondLastPos = pos;
                lastInt = pv.Val;
            }

            // Cancels the last slope so the load stays zero beyond the final point.
            if (Math.Abs(secondLastInt) > TOLERANCE) {
                var febLoad = CreateFebLoad(new feb.VectReal(new List<double> { 0.0, -secondLastInt }), secondLastPos);
                fe_elem.add(lc, febLoad);
            }
        }
    }
}
