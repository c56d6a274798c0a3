/*
 * Keeps lower and upper render limits for result coloring as two pairs, one for percentage mode
 * and one for the other mode, chosen by AsPercentage. The getters always return the smaller stored
 * value as LowerLimit and the larger as UpperLimit, while the setters store raw values. The class
 * serializes through ISerializable under fixed keys, and a copy made by the copy constructor or
 * Clone shares the limit arrays with its source.
 */
using System;
using System.Runtime.Serialization;

namespace Quadaria.Results
{
    [Serializable]
    [DataContract]
    public class ResultsRenderLimits : ICloneable, ISerializable
    {
        [DataMember]
        private bool _asPercentage;

        [DataMember]
        private double[] _upperLimit = { 100, 100 };
        [DataMember]
        private double[] _lowerLimit = new double[2];

        public ResultsRenderLimits()
        {
            // Defaults are lower 0 and upper 100 in both modes, with percentage mode on.
            _lowerLimit = new double[2];
            _upperLimit = new double[] { 100, 100 };
            _asPercentage = true;
        }

        public ResultsRenderLimits(ResultsRenderLimits other)
        {
            // Array references are copied, so both objects share the same arrays and setting a
            // limit on one changes the other.
            _lowerLimit = other._lowerLimit;
            _upperLimit = other._upperLimit;
            _asPercentage = other._asPercentage;
        }

        protected ResultsRenderLimits(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            _upperLimit = (double[])info.GetValue("_upperLimit", typeof(double[]));
            _lowerLimit = (double[])info.GetValue("_lowerLimit", typeof(double[]));
            // The key has no underscore and must match the one written in GetObjectData.
            _asPercentage = info.GetBoolean("asPercentage");

        }

        public double LowerLimit
        {
            get
            {
                // Reversed values are reordered on read, e.g. stored lower 80 and upper 20 give
                // LowerLimit 20 and UpperLimit 80; equal values return the same number from both
                // getters.
                if (_lowerLimit[asPercentageAsInt] < _upperLimit[asPercentageAsInt])
                    return _lowerLimit[asPercentageAsInt];
                else
                    return _upperLimit[asPercentageAsInt];
            }
            set
            {
                // Stored as given, with no ordering check; the getters handle a swapped pair.
                _lowerLimit[asPercentageAsInt] = value;
            }
        }

        public double UpperLimit
        {
            get
            {
                if (_lowerLimit[asPercentageAsInt] < _upperLimit[asPercentageAsInt])
                    return _upperLimit[asPercentageAsInt];
                else
                    return _lowerLimit[asPercentageAsInt];
            }
            set
            {
                _upperLimit[asPercentageAsInt] = value;
            }
        }

        public bool AsPercentage
        {
            get { return _asPercentage; }
            set { _asPercentage = value; }

        }

        protected int asPercentageAsInt
        {
            get
            {
                // Maps the mode to its array slot: true gives 1, false gives 0.
                return _asPercentage ? 1 : 0;
            }

        }

        public object Clone()
        {
            // A memberwise copy, so the limit arrays are shared with the original.
            return MemberwiseClone();
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("_upperLimit", _upperLimit);
            info.AddValue("_lowerLimit", _lowerLimit);
            info.AddValue("asPercentage", _asPercentage);
        }
    }
}
