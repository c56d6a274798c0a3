using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;


namespace Quadaria.Models
{
    /// <summary>
    /// Static entry points that turn solver results of a model into render data. Each method builds
    /// one result visitor, runs it over the elements and copies its output into the lists the
    /// caller passes in.
    /// </summary>
    public static class ModelResult
    {
        #region 1D-results

        /// <summary>
        /// Stores all cross section forces of all elements for all colored cross section force types
        /// as meshes and 3D-strings in lists.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="meshes">List of meshes.</param>
        /// <param name="curves">List of 3D-strings.</param>
        public static void CollectElement1DCrossSectionForces(
          Model model,
          List<Geometry.IMesh> meshes,
          List<Geometry.PolyLine3> curves)
        {
            // Display settings are read from the model at call time, so a change to model.dp
            // between calls changes which force types are drawn.
            var dp = model.dp;
            List<Geometry.IMesh> resultMeshes = null;
            List<Geometry.PolyLine3> resultCurves = null;

            // One pass per beam degree of freedom whose flag is set in displayCroSecForces. The
            // flag array is indexed by the integer value of each BeamDofs member, so that array
            // needs at least as many entries as the enum has members.
            foreach (var dof in System.Enum.GetValues(typeof (Utilities.BeamDofs)).Cast<int>().Where(dof => dp.beam.displayCroSecForces[dof]))
            {
                // The visitor gets the model and the element cross-section states, not the current
                // dof. Every pass therefore builds the same result.
                var cfv = new Results.BeamCrossSectionForcesVisitor(model, model.dp.Element1DCrossSectionStates);
                cfv.VisitElements();
                // The visitor output is held in locals and copied into the caller's lists once,
                // after the last pass.
                cfv.Result(out resultMeshes, out resultCurves);
            }
            if (resultMeshes != null)
                meshes.AddRange(resultMeshes);
            if (resultCurves != null)
                curves.AddRange(resultCurves);
        }

        /// <summary>
        /// Draws cross-section forces through the per-element states path. It returns early when no
        /// force type is switched on.
        /// </summary>
        public static void CollectCroSecForceOutput_OLD(Model model, List<Geometry.IMesh> meshes, List<Geometry.PolyLine3> curves)
        {
            ModelDisplay dp = model.dp;

            // Returns before any element states are computed when no force flag is set, which
            // skips the per-element work.
            if (!System.Enum.GetValues(typeof (Utilities.BeamDofs)).Cast<int>().Any(dof => dp.beam.displayCroSecForces[dof]))
                return;

            // States are gathered for all elements first and drawn in a second pass. Both passes
            // use the same visible-and-active filter, so the counter in the draw loop lines up
            // with this list.
            List<Elements.ElementStates_OLD> elemStates = new List<Elements.ElementStates_OLD>(model.elems.Count);
            foreach (var element in model.elems.Where(element => element.is_visible && element.IsActive))
            {
                // The states are taken for the superposed load-case results stored on the model.
                var elemStates_ = element.GetCrossSectionsStates_OLD(model, model.lc_super_model_results, true);
                elemStates.Add(elemStates_);
            }

            // The running index pairs each element with its state. It relies on the two filtered
            // sequences having the same order and count.
            int ind = 0;
            // The scale argument is fixed at 1.0. The fill mode comes from the beam display
            // settings.
            foreach (var element in model.elems.Where(element => element.is_visible && element.IsActive))
                element.drawCroSecForceOutput(model, meshes, curves, dp.beam.fillCSF, 1.0, elemStates[ind++]);
        }

        /// <summary>
        /// Collects the displaced geometry of all elements for the given load-case superposition
        /// into the caller's curve and mesh lists.
        /// </summary>
        public static void CollectGeometry(Models.Model model, Loads.Combinations.LCSuperPosition lcSuperImp,  List<Geometry.PolyLine3> curves, List<Geometry.IMesh> meshes)
        {
            // The third constructor argument is passed as 0.
            var v = new Results.ElementDisplacedGeometryVisitorParallel(model, lcSuperImp, 0);

            v.VisitElements();
            v.result(curves, meshes);
        }

        /// <summary>
        /// Returns lists of origins and first and second principal resultant vectors.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="lcSuperImp">Load case superposition.</param>
        /// <param name="layerInd">Layer index of the element shell layers.</param>
        /// <param name="elementIndices">Element indices of the selected elements.</param>
        /// <param name="origins">Origins of the vectors.</param>
        /// <param name="vec1S">First principal (greater absolute eigenvalue) resultant vectors.</param>
        /// <param name="vec2S">Second principal (lower absolute eigenvalue) resultant vectors.</param>
        /// <param name="val1S">First principal (greater absolute eigenvalue) resultant values.</param>
        /// <param name="val2S">Second principal (lower absolute eigenvalue) resultant values.</param>
        /// <param name="resTag">Type of shell resultants.</param>
        public static void CollectPrincResultants(
            Models.Model model,
            Loads.Combinations.LCSuperPosition lcSuperImp,
            int layerInd,
            IList<int> elementIndices,
            out IList<Geometry.Point3> origins,
            out IList<Geometry.Vector3> vec1S,
            out IList<Geometry.Vector3> vec2S,
            out IList<double> val1S,
            out IList<double> val2S,
            feb.SurfaceResultTag resTag
            )
        {

            // Without displacements there are no results. Empty lists are returned so callers can
            // iterate without null checks.
            if (!model.displacementsReady()) // because there would be no results available
            {
                origins = new List<Geometry.Point3>();
                vec1S = new List<Geometry.Vector3>();
                vec2S = new List<Geometry.Vector3>();
                val1S = new List<double>();
                val2S = new List<double>();
                return;
            }

            // Only the listed element indices are visited. An index outside model.elems throws.
            var v = new Results.ShellsPrincipalResultantsVectors(model, lcSuperImp, layerInd, resTag);
            foreach (int elementInd in elementIndices)
                model.elems[elementInd].Accept(v);
            v.result(out origins, out vec1S, out vec2S, out val1S, out val2S);
        }

        /// <summary>
        /// Returns lists of origins and first and second principal stress vectors.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="lcSuperImp">Load case superposition.</param>
        /// <param name="layerInd">Layer index of the element shell layers.</param>
        /// <param name="origins">Origins of the vectors.</param>
        /// <param name="firstPrincipalVector">First principal (greater absolute eigenvalue) stress vectors.</param>
        /// <param name="secondPrincipalVector">Second principal (lower absolute eigenvalue) stress vectors.</param>
        /// <param name="firstPrincipalValues">First principal (greater absolute eigenvalue) stress values.</param>
        /// <param name="secondPrincipalValues">Second principal (lower absolute eigenvalue) stress values.</param>
        /// <param name="layerPos">Relative height of the analyzed fiber within the shell layer (&#8712;[-1;1]).</param>
        public static void CollectPrincStress(
          Models.Model model,
          Loads.Combinations.LCSuperPosition lcSuperImp,
          int layerInd,
          out IList<Geometry.Point3> origins,
          out IList<Geometry.Vector3> firstPrincipalVector,
          out IList<Geometry.Vector3> secondPrincipalVector,
          out IList<double> firstPrincipalValues,
          out IList<double> secondPrincipalValues,
          double layerPos,
          bool epsPrinc, bool sigPrinc)
        {
            // v stays null when displacements are missing or when neither flag is set. Both cases
            // return empty lists.
            Quadaria.Results.ShellsPrincipalSigEpsVectors v = null;
            // Strain takes precedence: when epsPrinc and sigPrinc are both true, only principal
            // strains are collected.
            if (model.displacementsReady())
                if (epsPrinc)
                    v = new Results.ShellsPrincipalSigEpsVectors(model, lcSuperImp, layerInd, feb.SurfaceResultTag.epsPrinc, layerPos);
                else if (sigPrinc)
                    v = new Results.ShellsPrincipalSigEpsVectors(model, lcSuperImp, layerInd, feb.SurfaceResultTag.sigPrinc, layerPos);

            if (v == null)
            {
                origins = new List<Geometry.Point3>();
                firstPrincipalVector = new List<Geometry.Vector3>();
                secondPrincipalVector = new List<Geometry.Vector3>();
                firstPrincipalValues = new List<double>();
                secondPrincipalValues = new List<double>();
                return;
            }

            // Unlike CollectPrincResultants, this visits every element rather than a selection.
            v.VisitElements();
            v.result(out origins, out firstPrincipalVector, out secondPrincipalVector,
              out firstPrincipalValues, out secondPrincipalValues);
        }

        /// <summary>
        /// Stores all meshes of the cross sections of Element1Ds as tubes into a list of meshes, 
        /// according to the set cross section force scale factor.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="meshes">List of IMeshes as referenced argument.</param>
        public static void DrawCrossSectionForElements1D(
          Models.Model model,
          List<Geometry.IMesh> meshes)
        {
            // The tube meshes are appended to the caller's list. Nothing in the list is cleared
            // first.
            Results.BeamsCroSecParallel beamCroSec = new Results.BeamsCroSecParallel(model);
            beamCroSec.VisitElements();
            beamCroSec.Result(meshes);
        }

        /// <summary>
        /// Draws a color-map of displacement-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load case superimposition.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawColoredCrossSectionStressesBasedForElements1D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            // The color-map range comes from the shared render limits, so every colored beam plot
            // uses the same min/max settings.
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            // Despite the variable name, this visitor is a BeamsStressMeshParallel.
            Results.BeamsStressMeshParallel beamColoredMyAndMzMaxStress = new Results.BeamsStressMeshParallel(model, loadCaseSuperImposition, 0, resultsRenderLimits);
            beamColoredMyAndMzMaxStress.VisitElements();
            beamColoredMyAndMzMaxStress.result(coloredMeshes, ref legendTags, ref legendColors);
        }

        /// <summary>
        /// Draws a color-map of utilization-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load Case Superimposition.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawColoredCrossSectionUtilizationBasedForElements1D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            // Uses the same render limits as the stress plot. Legend tags and colors are replaced
            // or extended through the ref lists.
            Results.BeamsUtilizationParallel beamColoredUtilDbStress = new Results.BeamsUtilizationParallel(model, loadCaseSuperImposition, 0, resultsRenderLimits);
            beamColoredUtilDbStress.VisitElements();
            beamColoredUtilDbStress.result(coloredMeshes, ref legendTags, ref legendColors);
        }


        /// <summary>
        /// Draws a color-map of displacement-based results for elements1D in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load case superimposition.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawColoredCrossSectionDisplacementBasedForElements1D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            // The variable name says utilization, but the visitor used here draws resultant
            // displacements.
            Results.BeamsResultantDispParallel beamColoredUtilDbStress = new Results.BeamsResultantDispParallel(model, loadCaseSuperImposition, 0, resultsRenderLimits);
            beamColoredUtilDbStress.VisitElements();
            beamColoredUtilDbStress.result(coloredMeshes, ref legendTags, ref legendColors);
        }


        #endregion

        #region 2D-results

        /// <summary>
        /// Creates lists of meshes to the 2-dimensional-element's cross section and associated cross section force's color circles.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="layerInd">Element layer index.</param>
        /// <param name="meshes">List of IMeshes as referenced argument.</param>
        public static void DrawCrossSectionForElements2D(Models.Model model, int layerInd, List<Geometry.IMesh> meshes)
        {
            // The cross-section outlines are colored, but their legend is discarded. The tag and
            // color lists here are local and thrown away.
            Results.ShellsCroSecBoundariesColored shellCroSec = new Results.ShellsCroSecBoundariesColored(model, layerInd);
            shellCroSec.VisitElements();
            List<string> tags = new List<string>();
            List<Color> colors = new List<Color>();
            shellCroSec.result(meshes, ref tags, ref colors);
        }

        /// <summary>
        /// Draws a color-map of thickness-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="layerInd">Element layer index.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawColoredCrossSectionThicknessBasedForElements2D(
          Models.Model model,
          int layerInd,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            // Thickness needs no load-case superposition because it is a property of the cross
            // section, not a result.
            Results.ShellsCroSecThicknessColored shellColoredThickness = new Results.ShellsCroSecThicknessColored(model, layerInd, resultsRenderLimits);
            shellColoredThickness.VisitElements();
            shellColoredThickness.result(coloredMeshes, ref legendTags, ref legendColors);
        }

        /// <summary>
        /// Draws a color-map of displacement-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load case superimposition.</param>
        /// <param name="layerInd">Element layer index.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawDisplacementBasedColoredElements2D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          int layerInd,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            // The layer index selects which shell layer is colored.
            Results.ShellsResultantDisp shellColoredDisp = new Results.ShellsResultantDisp(model, loadCaseSuperImposition, layerInd, resultsRenderLimits);
            shellColoredDisp.VisitElements();
            shellColoredDisp.result(coloredMeshes, ref legendTags, ref legendColors);
        }

        /// <summary>
        /// Draws a color-map of utilization-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load case superimposition.</param>
        /// <param name="layerInd">Element layer index.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawUtilizationBasedColoredElements2D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          int layerInd,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            // Colors the utilization of the top and bottom layers, selected by layer index.
            Results.ShellsUtilisationTopAndBottomLayer shellsUtil = new Results.ShellsUtilisationTopAndBottomLayer(model, loadCaseSuperImposition, layerInd, resultsRenderLimits);
            shellsUtil.VisitElements();
            shellsUtil.result(coloredMeshes, ref legendTags, ref legendColors);
        }

        /// <summary>
        /// Draws a color-map of V.-Mises-stress-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load case superimposition.</param>
        /// <param name="layerInd">Element layer index.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawVonMisesBasedColoredElements2D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          int layerInd,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            // The fiber position in [-1;1] within the layer is taken from the shell display
            // settings and not passed in by the caller.
            double layer_pos = model.dp.shell.fiberPosition;
            // The sigV tag selects the von Mises stress.
            Results.ShellsPrincipalSigMesh shellNodeBased = new Results.ShellsPrincipalSigMesh(model, loadCaseSuperImposition, layerInd, resultsRenderLimits, feb.SurfaceResultTag.sigV, layer_pos);
            shellNodeBased.VisitElements();
            shellNodeBased.result(coloredMeshes, ref legendTags, ref legendColors);
        }

        /// <summary>
        /// Draws a color-map of minimal-principal-stress-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load case superimposition.</param>
        /// <param name="layerInd">Element layer index.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawMinPrincipalStressBasedColoredElements2D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          int layerInd,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            double layer_pos = model.dp.shell.fiberPosition;
            // The sig2 tag selects the minimum principal stress.
            Results.ShellsPrincipalSigMesh shellNodeBased = new Results.ShellsPrincipalSigMesh(model, loadCaseSuperImposition, layerInd, resultsRenderLimits, feb.SurfaceResultTag.sig2, layer_pos);
            shellNodeBased.VisitElements();
            shellNodeBased.result(coloredMeshes, ref legendTags, ref legendColors);
        }

        /// <summary>
        /// Draws a color-map of maximal-principal-stress-value-based results in two sorted lists of meshes, legend colors and legend tags.
        /// </summary>
        /// <param name="model">Quadaria model.</param>
        /// <param name="loadCaseSuperImposition">Load case superimposition.</param>
        /// <param name="layerInd">Element layer index.</param>
        /// <param name="coloredMeshes">List of legend-value-colored meshes used for rendering.</param>
        /// <param name="legendColors">List of colors as referenced argument.</param>
        /// <param name="legendTags">List of color-tags as referenced argument.</param>
        public static void DrawMaxPrincipalStressBasedColoredElements2D(
          Models.Model model,
          Loads.Combinations.LCSuperPosition loadCaseSuperImposition,
          int layerInd,
          List<Geometry.IMesh> coloredMeshes,
          ref List<Color> legendColors,
          ref List<string> legendTags)
        {
            Results.ResultsRenderLimits resultsRenderLimits = model.dp.basic.resRenderRange;
            double layer_pos = model.dp.shell.fiberPosition;
            // The sig1 tag selects the maximum principal stress.
            Results.ShellsPrincipalSigMesh shellNodeBased = new Results.ShellsPrincipalSigMesh(model, loadCaseSuperImposition, layerInd, resultsRenderLimits, feb.SurfaceResultTag.sig1, layer_pos);
            shellNodeBased.VisitElements();
            shellNodeBased.result(coloredMeshes, ref legendTags, ref legendColors);
        }

        #endregion
    }
}
