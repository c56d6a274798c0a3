/*
 * Stores the local and global axis offsets of an element and registers them with the kernel model.
 * The guid identifies the value: it starts at a fixed default and is replaced on every change.
 */
using System;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
    /// <summary>
    /// Local and global offset of an element's axis; a change gives a new guid, Default is kernel eccentricity 0.
    /// </summary>
    [Serializable]
    public class ElementEccentricity : ICloneable
    {
        static readonly Guid DefaultGuid = new Guid("6C7D3E1A-2F4B-4E9A-9B1D-0A5E7C3F8B21");
        Vector3 _loc, _glo;
        Guid _guid = DefaultGuid;

        public static ElementEccentricity Default { get; } = new ElementEccentricity();

        /// <summary>
        /// Any assignment, even of a zero vector, makes isDefault return false.
        /// </summary>
        public Vector3 loc { get => _loc; set { _loc = value; _guid = Guid.NewGuid(); } }

        public Vector3 glo { get => _glo; set { _glo = value; _guid = Guid.NewGuid(); } }

        public Guid guid => _guid;

        public int fe_ind { get; private set; }

        public bool isDefault() { return _guid == DefaultGuid; }

        /// <summary>
        /// The clone keeps the same guid as the original.
        /// </summary>
        public object Clone() { return MemberwiseClone(); }

        public void addTo(feb.Model femodel)
        {
            // fe_ind holds the index the kernel returns and stays 0 until this method is called.
            fe_ind = femodel.add(new feb.Eccentricity(_loc.ConvertToFebVec3d(), _glo.ConvertToFebVec3d()));
        }
    }
}
