/*
 * Assembles a Model from builder elements, supports, loads and optional extra inputs, and splits a
 * Model back into those parts. AssembleModel replaces every null collection with an empty list. It
 * then hands them all to AssembleModel.solve, which yields the model along with mass, centre of
 * gravity and messages. Disassemble forwards to Model.Disassemble and passes the parts out.
 */
using System.Collections.Generic;
using Quadaria.Elements;
using Quadaria.Loads;
using Quadaria.Supports;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.CrossSections;
using Quadaria.Materials;
using Quadaria.Joints;

namespace Quadaria.Factories
{
    public class FactoryModel
    {
        const double limitDistanceDefault = 5.0 / 1000;
        public virtual Model AssembleModel(
            IReadOnlyList<BuilderElement> elems,
            IReadOnlyList<Support> supports,
            List<Load> loads,
            out string info,
            out double mass,
            out Point3 cog,
            out string msg,
            out bool runtimeWarning,
            IReadOnlyList<Joint> joints = null,
            IReadOnlyList<Point3> points = null,
            IReadOnlyList<ElemSet> beamsets = null,
            double limitDist = 5.0/1000,
            IReadOnlyList<CroSec> crosecs = null,
            IReadOnlyList<FemMaterial> materials = null)
        {
            // Even loads, which has no default value, is guarded, so solve always receives
            // non-null lists.
            elems = elems ?? new List<BuilderElement>();
            supports = supports ?? new List<Support>();
            loads = loads ?? new List<Load>();
            crosecs = crosecs ?? new List<CroSec>();
            materials = materials ?? new List<FemMaterial>();
            points = points ?? new List<Point3>();
            beamsets = beamsets ?? new List<ElemSet>();
            joints = joints ?? new List<Joint>();
            Model result;

            // The argument order differs from this method's parameters: points come first, and
            // limitDist follows joints.
            Models.AssembleModel.solve(
                points, elems, supports, loads, crosecs, materials, beamsets, joints,
                limitDist,
                out result, out info, out mass, out cog, out msg, out runtimeWarning);
            return result;
        }

        public virtual void Disassemble(Model model,
                                        MessageLogger logger, // is never used
                                        out List<Point3> points,
                                        out List<Line3> lines,
                                        out List<IMesh> meshes,
                                        out List<BuilderBeam> beams,
                                        out List<BuilderShell> shells,
                                        out List<Support> supports,
                                        out List<Load> loads,
                                        out List<FemMaterial> materials,
                                        out List<CroSec> crosecs,
                                        out List<Joint> joints)
        {
            // Model.Disassemble produces its own logger, which is held in this local and not
            // returned.
            MessageLogger dummyLogger;
            model.Disassemble(out points, out lines, out meshes, out beams, out shells, out supports, out loads, out materials, out crosecs, out joints, out dummyLogger);
        }

       
    }
}
