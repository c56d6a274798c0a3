/*
 * Builds mesh loads whose unit loads are MeshUnitLoadNew objects, shared between loads through a
 * cache. InitUnitLoads makes a candidate from the mesh, orientation, unit_stresses and generation
 * flags, and looks it up in the cache with the candidate itself as key. Vertex loads are computed
 * only on a miss. The result is then wrapped in ModelUnitLoadsNew for the given nodes and
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using feb;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Loads.Beam;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Utilities;


namespace Quadaria.Loads
{
    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    public class MeshLoadNew : MeshLoad, ISerializable
    {
        ///<summary> See base class. </summary>
        public MeshLoadNew(List<Vector3> stresses, string LcName = "0") :
            base(stresses, LcName) 
        {
        }

        ///<summary> See base class. </summary>
        protected MeshLoadNew(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        public override void InitUnitLoads(IMesh mesh, LoadOrientation ldType, IReadOnlyList<bool> genType, IReadOnlyList<Point3> nodePos, IReadOnlyList<string> elemIds, Dictionary<MeshUnitLoad, MeshUnitLoad> meshUnitLoadsCache)
        {
            MeshUnitLoadNew newUnitLoads = new MeshUnitLoadNew(mesh, ldType, unit_stresses, genType);
            MeshUnitLoad cachedUnitLoads;
            // On a hit, the cached object's vertex loads are reused and the new candidate is
            // dropped.
            if (!meshUnitLoadsCache.TryGetValue(newUnitLoads, out cachedUnitLoads))
            {
                newUnitLoads.calculateMeshVertexLoads();
                cachedUnitLoads = newUnitLoads;
                meshUnitLoadsCache[newUnitLoads] = newUnitLoads;
            }

            // The chosen unit loads are bound to the node positions and element ids for later
            // conversion into model loads.
            this.ModelUnitLoads = new ModelUnitLoadsNew(nodePos, elemIds, cachedUnitLoads);
        }
    }
}
