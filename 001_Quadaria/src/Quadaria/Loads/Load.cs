/*
 * Abstract base for every load object, holding only the load-case name and defining what each
 * subclass must supply: a display color, visitor dispatch and a largest absolute load value. The
 * name is written both as a DataContract member and, through ISerializable, under the key
 * "LCName", which the deserialization constructor reads back. The KnownType list lets the
 * DataContract serializer resolve these subclasses when a field is typed as Load. Clone gives a
 * shallow copy, so subclasses with mutable reference fields, such as MeshLoad, override it to copy
 * those fields.
 */
using SynoRo.Utilities;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Geometry;


namespace Quadaria.Loads
{
    /// <summary>
    /// Abstract base class for all load objects. 
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(ElementLoad))]
    [KnownType(typeof(GravityLoad))]
    [KnownType(typeof(MeshLoad))]
    [KnownType(typeof(PointLoad))]
    [KnownType(typeof(Mesh_PointLoad))]
    [KnownType(typeof(StrainLoad))]
    [KnownType(typeof(Beam.UniformlyDistLoad_OLD))]
    [KnownType(typeof(Mesh_UniformlyDistLoad))]
    [KnownType(typeof(PointMass))]
    [KnownType(typeof(TemperatureLoad))]
    [KnownType(typeof(Beam.Imperfection))]
    [KnownType(typeof(Beam.ConcentratedForce))]
    [KnownType(typeof(Beam.ConcentratedMoment))]
    [KnownType(typeof(Beam.RotationalGap))]
    [KnownType(typeof(Beam.TranslationalGap))]
    [KnownType(typeof(Beam.DistributedForce))]
    [KnownType(typeof(Beam.DistributedMoment))]
    public abstract class Load : CommonObject, ICloneable, ISerializable
    {
        /// <summary>
        /// Starts as an empty string, so loads built without a name still have a non-null load-case
        /// name.
        /// </summary>
        [DataMember]
        protected string lc_name_ = string.Empty;

        /// <summary>
        /// Reads "LCName", the key that GetObjectData writes; renaming one key without the other
        /// breaks reading back stored loads.
        /// </summary>
        protected Load(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            lc_name_ = (string)info.GetValue(
              "LCName",
              typeof(string));
        }

        /// <summary>
        /// Copies only the load-case name; subclass fields are left to the subclass constructor.
        /// </summary>
        protected Load(Load other)
        {
            this.lc_name_ = other.lc_name_;
        }

        protected Load()
        { }

        protected Load(string lc_name)
        {
            this.lc_name_ = lc_name;
        }
        /// <summary>
        /// True by default; subclasses override it when a field can be missing, as GravityLoad does
        /// for its force.
        /// </summary>
        public virtual bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Fixed box from (0,0,0) to (5,5,5), returned whatever the load's geometry.
        /// </summary>
        public virtual BoundingBox3 BoundingBox
        {
            get
            {
                return new BoundingBox3(0, 0, 0, 5, 5, 5);
            }
        }

        /// <summary>
        /// Get the load-case name.
        /// </summary>
        public string LcName
        {
            get { return lc_name_; }
            set { lc_name_ = value; }
        }

        /// <summary>
        /// MemberwiseClone copies field values, so reference-typed fields end up shared between the
        /// clone and the original until an override replaces them.
        /// </summary>
        public virtual Load Clone()
        {
            return (Load)this.MemberwiseClone();
        }

        /// <summary>
        /// Return the character color.
        /// Use this when displaying loads so that different types of load will have different default colors.
        /// </summary>
        public abstract Color CharColor { get; }

        /// <summary>
        /// Double dispatch: each subclass calls the visitor method for its own type, passing arg
        /// through unchanged.
        /// </summary>
        public abstract void Accept<T>(IModelLoadVisitor<T> v, T arg);

        public virtual bool generated()
        {
            return false;
        }

        public abstract double MaxAbsLoad();

        /// <summary>
        /// Writes the base data first and then "LCName", so subclasses that call this first and add
        /// their own keys get both.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("LCName", lc_name_);
        }
    }
}
