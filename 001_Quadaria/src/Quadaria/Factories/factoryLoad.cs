/*
 * Creates the load objects used in a model: concentrated and distributed forces and moments on
 * beams, rotational and translational gaps, gravity, mesh loads, point loads and point masses. The
 * methods are stateless virtual wrappers that fill in defaults and shape the arguments into the
 * lists the load constructors take. Most beam methods share one pattern. A null beamIds becomes a
 * list holding one empty string, and a null beamGuids becomes an empty list. Distributed loads are
 * described by a position list and a value list: two equal values for constant loads and four for
 * trapezoidal ones.
 */
using System;
using System.Collections.Generic;
using Quadaria.Utilities;
using Quadaria.Loads;
using Quadaria.Loads.Beam;
using Quadaria.Geometry;

namespace Quadaria.Factories
{
    public class FactoryLoad
    {
        public virtual ConcentratedForce ConcentratedForceLoad(double position,
            Vector3 force, 
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            // A null id list is replaced by a single empty-string entry rather than an empty list,
            // so the constructor always receives at least one id.
            if(beamIds==null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            return new ConcentratedForce(beamIds, beamGuids, lcName, position, force, loadOrientation);
        }

        public virtual ConcentratedMoment ConcentratedMomentLoad(double position,
            Vector3 moment, 
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }


            return new ConcentratedMoment(beamIds, beamGuids, lcName, position, moment, loadOrientation);
        }

        /// <summary>
        /// Takes one beamId instead of lists and never passes any Guids. The two positions start
        /// and end carry the same value, so the load is constant between them; with the defaults it
        /// spans 0 to 1.
        /// </summary>
        public virtual DistributedForce ConstantForceLoad(
            Vector3 direction, double value, 
            double start = 0, double end = 1,
            LoadOrientation loadOrientation = LoadOrientation.global, 
            string lcName = "0",
            string beamId = "")
        {
            return new DistributedForce(new List<string>() { beamId }, new List<Guid>(), lcName,
                loadOrientation, direction,
                new List<double>() { start, end }, new List<double>() { value, value });
        }

        public virtual DistributedMoment ConstantMomentLoad(
            Vector3 direction, double value,
            double start = 0, double end = 1,
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            // Uses the same two-point, equal-value layout as ConstantForceLoad, but with the id
            // and Guid lists of the other beam methods.
            return new DistributedMoment(beamIds, beamGuids, lcName, loadOrientation, direction,
                                         new List<double>() { start, end },
                                         new List<double>() { value, value });
        }

        public virtual GravityLoad GravityLoad(Vector3 force, string lcName = "0")
        {
            return new GravityLoad(force, lcName);
        }

        /// <summary>
        /// Returns a MeshLoadNew through the MeshLoad return type. The two flags are packed into a
        /// list in the order point loads, then line loads.
        /// </summary>
        public virtual MeshLoad MeshLoad(List<Vector3> loadVecs, Mesh3 mesh,
                                  LoadOrientation ori = LoadOrientation.global,
                                  bool generatePointLoads = true,
                                  bool generateLineLoads = true,
                                  List<Point3> loadPoints = null,
                                  List<string> elemIDs = null,
                                  Dictionary<MeshUnitLoad, MeshUnitLoad> meshUnitLoadsCache = null, 
                                  string lcName = "0")
        {
            loadPoints = loadPoints ?? new List<Point3>();
            elemIDs = elemIDs ?? new List<string>();
            MeshLoadNew load = new MeshLoadNew(loadVecs, lcName);
            // A caller that passes one dictionary to several calls hands that same instance to
            // each InitUnitLoads call. With null, this call gets its own new dictionary.
            meshUnitLoadsCache = meshUnitLoadsCache ?? new Dictionary<MeshUnitLoad, MeshUnitLoad>();
            load.InitUnitLoads(mesh, ori, new List<bool>() { generatePointLoads, generateLineLoads }, loadPoints, elemIDs, meshUnitLoadsCache);
            return load;
        }

        /// <summary>
        /// The moment defaults to new Vector3(), the default value of the struct. The overload
        /// below locates the load by an index instead of a position.
        /// </summary>
        public virtual PointLoad PointLoad(Point3 pos, Vector3 force, Vector3 moment = new Vector3(), string LcName = "0", bool local=false)
        {
            return new PointLoad(pos, force, moment, LcName, local);
        }

        public virtual PointLoad PointLoad(int ind, Vector3 force, Vector3 moment = new Vector3(), string LcName = "0", bool local=false)
        {
            return new PointLoad(ind, force, moment, LcName, local);
        }

        /// <summary>
        /// Like point loads, point masses are located either by position or, in the overload below,
        /// by index.
        /// </summary>
        public virtual PointMass PointMass(Point3 pos, double m, double rho)
        {
            return new PointMass(pos, m, rho);
        }

        public virtual PointMass PointMass(int ind, double m, double rho)
        {
            return new PointMass(ind, m, rho);
        }

        /// <summary>
        /// The parameters list values before positions, but the constructor receives positions
        /// first.
        /// </summary>
        public virtual DistributedForce DistributedForceLoad(
            Vector3 direction, List<double> values, List<double> positions, 
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            return new DistributedForce(beamIds, beamGuids, lcName, loadOrientation,
                direction, positions, values);
        }

        public virtual DistributedMoment DistributedMomentLoad(
            Vector3 direction, List<double> values, List<double> positions, 
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            return new DistributedMoment(beamIds, beamGuids, lcName, loadOrientation,
                direction, positions, values);
        }

        /// <summary>
        /// Gap loads take a single position along the beam, as the concentrated loads do.
        /// </summary>
        public virtual RotationalGap RotationalGapLoad(
            double position, Vector3 gap,
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            return new RotationalGap(beamIds, beamGuids, lcName, position, gap, loadOrientation);
        }

        public virtual TranslationalGap TranslationalGapLoad(
            double position, Vector3 gap, 
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            return new TranslationalGap(beamIds, beamGuids, lcName, position, gap, loadOrientation);
        }

        /// <summary>
        /// Builds a four-point load with values 0, loadValue, loadValue, 0 at t0 to t3. Example: t0
        /// to t3 = 0, 0.2, 0.8, 1 with loadValue 5 gives 0 at 0, 5 at 0.2 and 0.8, and 0 at 1.
        /// </summary>
        public virtual DistributedForce TrapezoidalForceLoad(Vector3 direction,
            double t0, double t1, double t2, double t3,
            double loadValue,
            LoadOrientation loadOrientation = LoadOrientation.global,
            string lcName = "0",
            List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            return new DistributedForce(
                beamIds, beamGuids, lcName, loadOrientation, direction,
                new List<double> { t0, t1, t2, t3 },
                new List<double> { 0.0, loadValue, loadValue, 0.0 });
        }

        /// <summary>
        /// The moment counterpart of TrapezoidalForceLoad, with the same 0, value, value, 0 pattern
        /// at t0 to t3.
        /// </summary>
        public virtual DistributedMoment TrapezoidalMomentLoad(Vector3 direction,
                                double t0, double t1, double t2, double t3,
                                double loadValue,
                                LoadOrientation loadOrientation = LoadOrientation.global,
                                string lcName = "0",
                                List<string> beamIds = null, List<Guid> beamGuids = null)
        {
            if (beamIds == null)
            {
                beamIds = new List<string>() { String.Empty };
            }
            if (beamGuids == null)
            {
                beamGuids = new List<Guid>();
            }

            return new DistributedMoment(
                beamIds, beamGuids, lcName, loadOrientation, direction,
                new List<double> { t0, t1, t2, t3 },
                new List<double> { 0.0, loadValue, loadValue, 0.0 });
          
        }
    }
}
