using System;
using Quadaria.Utilities;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Geometry;

namespace Quadaria.Loads
{
    /// <summary>
    /// This load acts on the whole model.
    /// A generic force vector is multiplied with the mass of each element.
    /// The resulting force vector then acts on the node at each end of the element.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GravityLoad : Load, ISerializable
    {

        /// <summary>
        /// Gravity acceleration vector, which gets multiplied by each element's mass to give its
        /// force.
        /// </summary>
        [DataMember]
        public Vector3 force;
        
        public GravityLoad() : base() { }

        /// <summary>
        /// Leaves the load-case name at the base default, which is empty.
        /// </summary>
        public GravityLoad(Vector3 f)
        {
            this.force = f;
        }

        public GravityLoad(Vector3 f, string LcName) : base(LcName)
        {
            this.force = f;
        }

        /// <summary>
        /// Key "Force" must match GetObjectData.
        /// </summary>
        protected GravityLoad(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            force = (Vector3)info.GetValue("Force", typeof(Vector3));
        }
        
        public override bool IsValid
        {
            get
            {
                // Valid only once a force vector has been assigned; the default constructor leaves
                // it unset.
                return (force != null);
            }
        }

        public override BoundingBox3 BoundingBox
        {
            get
            {
                return new BoundingBox3(0, 0, 0, 5, 5, 5);
            }
        }

        /// <summary>
        /// Return the character color.
        /// Use this when displaying loads so that different types of load will have different default colors.
        /// </summary>
        public override Color CharColor => INIReader.Instance().asColor("load_gravity", Color.FromName("Sienna"));

        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            v.VisitGravityLoad(this, arg);
        }

        public override double MaxAbsLoad()
        {
            // Magnitude of the acceleration vector, e.g. (0,0,-10) gives 10.
            return force.Length;
        }

        /// <summary>
        /// Set the global force vector, ie the acceleration of gravity [m/s2]
        /// </summary>
        /// <param name="vec"></param>
        public void setForce(Vector3 vec)
        {
            force = vec;
        }

        public override string ToString()
        {
            // Throws if force was never set, since force.ToString() is then called on null.
            return "LC:" + LcName + ": Gravity:" + force.ToString() + "; " + base.ToString();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Force", force);
        }
    }
}
