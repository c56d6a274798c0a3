/*
 * Wraps the analysis and optimization routines of Quadaria.Algorithms in virtual instance methods.
 * Each method forwards its arguments to one static solve call and returns the model that call
 * produces. No method keeps state: inputs pass straight through, and results come back through out
 * parameters. Optional collections are replaced by lists before the call, and some parameters are
 * passed to solve in a different order than the public signature declares them.
 */
using System.Collections.Generic;
using Quadaria.Algorithms;
using Quadaria.CrossSections;
using Quadaria.Models;
using Quadaria.Geometry;

namespace Quadaria.Factories
{
    public class FactoryAlgorithms
    {
        public virtual Model AnalyzeThI(
            Model model, out List<double> maxDisplacement, out List<double> gravityForce,
            out List<double> elasticEnergy, out string warning)
        {
            Model outModel;
            Algorithms.AnalyzeThI.solve(
                model, out maxDisplacement, out gravityForce, out elasticEnergy, out warning,
                out outModel);
            return outModel;
        }

        public virtual Model AnalyzeThII(
            Model model, string lcNii, double rTol, int maxIter, bool niiLT0,
            out List<double> maxDisplacement, out List<double> gravityForce,
            out List<double> elasticEnergy, out string warning)
        {
            Model outModel;
            // Unlike AnalyzeThI.solve above, this solve takes the output model before the warning
            // string.
            Algorithms.AnalyzeThII.solve(
                model, lcNii, rTol, maxIter, niiLT0, out maxDisplacement, out gravityForce, out elasticEnergy, out outModel,
                out warning);
            return outModel;
        }

        /// <summary>
        /// This overload omits lumped masses: it passes false to solve and keeps the lumped masses
        /// in a local that is never returned. The result model is both returned and written to
        /// out_model.
        /// </summary>
        public virtual Model NaturalVibes(
            Model in_model, int from_shape_ind, int shapes_num, int max_iter, double eps,
            List<double> disp, EigenShapesScalingType scaling,
            out List<double> nat_frequencies,
            out List<double> modal_masses,
            out List<Vector3> participation_facs,
            out List<double> participation_facs_disp,
            out Model out_model)
        {
            List<Vector3> lumpedMasses;
            Algorithms.NaturalVibes.solve(
                in_model, from_shape_ind, shapes_num, max_iter, eps, disp, scaling,
                out nat_frequencies, out modal_masses, false, out lumpedMasses,
                out participation_facs,
                out participation_facs_disp, out out_model);
            return out_model;
        }

        public virtual Model NaturalVibes(
            Model in_model, int from_shape_ind, int shapes_num, int max_iter, double eps,
            List<double> disp, EigenShapesScalingType scaling,
            out List<double> nat_frequencies,
            out List<double> modal_masses,
            out List<Vector3> lumped_masses,
            out List<Vector3> participation_facs,
            out List<double> participation_facs_disp,
            out Model out_model)
        {
            // Passes true where the other overload passes false, and exposes the lumped masses to
            // the caller.
            Algorithms.NaturalVibes.solve(
                in_model, from_shape_ind, shapes_num, max_iter, eps, disp, scaling,
                out nat_frequencies, out modal_masses, true,
                out lumped_masses,
                out participation_facs,
                out participation_facs_disp, out out_model);
            return out_model;
        }

        public virtual Model OptiCroSec(Model model, IReadOnlyList<CroSec> crosecs,
            out List<double> maxDisplacements, out List<double> compliances, out string message,
            int ulsIter = 5, double targetUtil = 1, int slsIter = 5, double maxDeformLimit = -1,
            int nSamples = 3, bool elastDesign = true, bool bisectionSearch = true,
            List<string> elemIds = null, List<string> elemGrpIds = null,
            double gammaM0 = 1.0, double gammaM1 = 1.0, bool swayFrame = true)
        {
            // Null element and group id lists become empty lists before they are passed on.
            elemIds = elemIds ?? new List<string>();
            elemGrpIds = elemGrpIds ?? new List<string>();

            Model modelOut;
            // The solve signature orders parameters differently from this method. nSamples and
            // elastDesign come first, then ulsIter, slsIter and maxDeformLimit. A null argument
            // follows, then targetUtil.
            OptiCroSecEC3.solve(
                model, nSamples, elastDesign, ulsIter, slsIter, maxDeformLimit, null, targetUtil,
                elemIds,
                elemGrpIds, crosecs, bisectionSearch, gammaM0, gammaM1, swayFrame,
                out maxDisplacements, out compliances, out message,
                out modelOut);
            return modelOut;
        }

        public virtual Model OptiReinf(
            Model model, out List<double> maxDisplacements, out List<double> compliances, 
            out string message, out double reinfMass, double targetUtil = 1, 
            List<string> elemIds=null, List<string> elemGrpIds=null, 
            double gammaMC = 1.5, double gammaMS = 1.15)
        {
            // A null elemIds becomes a one-element list holding an empty string, while a null
            // elemGrpIds becomes an empty list. In OptiCroSec, by contrast, both become empty.
            elemIds = elemIds ?? new List<string>(){""};
            elemGrpIds = elemGrpIds ?? new List<string>();

            Model modelOut;
            Algorithms.OptiReinf.solve(
                model, targetUtil, elemIds, elemGrpIds, gammaMC, gammaMS,
                out maxDisplacements, out compliances, out message, out reinfMass,
                out modelOut);
            return modelOut;
        }
    }
}
