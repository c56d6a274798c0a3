/*
 * Makes feb Vec3d projectors serializable: the native projector is excluded from serialization and
 * rebuilt by init after construction and after deserialization. Each subclass serializes only its
 * defining data, a plane or a vector, and rebuilds its matching projector from it.
 */
using Quadaria.Utilities;
using System;
using System.Runtime.Serialization;
using feb;
using Newtonsoft.Json;

namespace Quadaria.Geometry
{
    [DataContract]
    [Serializable]
    public class Vector3Projector
    {
        /// <summary>
        /// The underlying projector class in FeatherBeam
        /// </summary>
        [NonSerialized]
        [JsonIgnore]
        protected Vec3dProjector projector_;

        public Vector3Projector()
        {
            init();
        }

        public Vec3dProjector febProjector { get { return projector_; } }

        /// <summary>
        /// Runs for every deserialized instance, including subclasses, whose own hooks build their
        /// specialized projector.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            init();
        }

        /// <summary>
        /// Private and not virtual, so each class's init builds only its own projector.
        /// </summary>
        private void init()
        {
            projector_ = new Vec3dProjector();
        }
    }

    [DataContract]
    [Serializable]
    public class Vector3ProjectorOnPlane3 : Vector3Projector
    {
        [DataMember] private readonly Plane3 plane_;

        public Vector3ProjectorOnPlane3(Plane3 plane)
        {
            plane_ = plane;
            // The base constructor has already set a plain Vec3dProjector; this call replaces it
            // with the plane projector.
            init();
        }

        [OnDeserialized]
        internal void OnDeserializedOnPlane3(StreamingContext context)
        {
            init();
        }

        private void init()
        {
            // With a null plane_ the plain projector from the base stays in place; otherwise the
            // plane's ZAxis defines the projection.
            if (plane_ != null)
                projector_ = new Vec3DProjectorOnPlane(plane_.ZAxis.ConvertToFebVec3d());
        }
    }

    /// <summary>
    /// This vector projector aligns a given vector with the z-axis. It is used to produce 
    /// local element coordinates for shell elements. 
    /// </summary>
    [DataContract]
    [Serializable]
    public class Vector3ProjectorOnVector3 : Vector3Projector
    {
        [DataMember] private Vector3 vec_;

        public Vector3ProjectorOnVector3(Vector3 vec)
        {
            vec_ = vec;
            init();
        }
        [OnDeserialized]
        internal void OnDeserializedOnVector3(StreamingContext context)
        {
            init();
        }

        private void init()
        {
            // Converts vec_ to a feb Vec3d and replaces the base's plain projector with one built
            // along that vector.
            projector_ = new Vec3DProjectorOnVec3d(vec_.ConvertToFebVec3d());
        }
    }
}
