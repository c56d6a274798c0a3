/*
 * Turns each model load into preview geometry through double dispatch. AddPreviewData hands the
 * load to its own Accept together with this visitor, and the load calls back the Visit method for
 * its runtime type. Each Visit method forwards to a LoadDrawer routine along with the
 * IModelPreviewData sink given at construction. The tuple argument carries the RenderArg plus the
 * element a load sits on; ModelRenderer.DrawLoads passes null for model-level loads such as
 * gravity, point loads and point masses. Forces and moments share one drawer per kind and differ
 * only in a boolean flag.
 */
using System;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Loads.Beam;
using Quadaria.Utilities;

namespace Quadaria.PreviewData
{
    public class LoadRenderer : IModelLoadVisitor<Tuple<RenderArg, ModelElement>>
    {
        /// <summary>
        /// Every Visit method writes into this sink. DrawLoads shares a single instance across its
        /// parallel loops, so the sink receives calls from several threads.
        /// </summary>
        public LoadRenderer(IModelPreviewData previewData)
        {
            _previewData = previewData;
        }

        private LoadRenderer()
        { }

        // ModelLoadVisitor's declared methods

        #region IModelLoadVisitor<Tuple<RenderArg, ModelElement>> methods

        public void AddPreviewData(Load load, Tuple<RenderArg, ModelElement> renderArgs)
        {
            // A null load is skipped without error. Otherwise Accept chooses the Visit overload
            // for the load's concrete type.
            if (load != null) 
                load.Accept(this, renderArgs);
        }

        public void VisitConcentratedForce(ConcentratedForce load, Tuple<RenderArg, ModelElement> arg)
        {
            // False selects force drawing. VisitConcentratedMoment calls the same drawer with
            // true.
            LoadDrawer.DrawConcentratedLoad(load, false, arg, _previewData);
        }

        public void VisitConcentratedMoment(ConcentratedMoment load, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawConcentratedLoad(load, true, arg, _previewData);
        }

        public void VisitPolylinearForce(DistributedForce load, Tuple<RenderArg, ModelElement> arg)
        {
            // Distributed loads follow the same flag scheme as concentrated ones: false here for a
            // force, true in VisitPolylinearMoment.
            LoadDrawer.DrawDistributedLoad(load, false, arg, _previewData);
        }

        public void VisitPolylinearMoment(DistributedMoment load, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawDistributedLoad(load, true, arg, _previewData);
        }

        public void VisitRotationalGap(RotationalGap load, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawRotationalGap(load, arg, _previewData);
        }

        public void VisitTranslationalGap(TranslationalGap load, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawTranslationalGap(load, arg, _previewData);
        }

        public void VisitLoadCaseCombination(LoadCaseCombination load, Tuple<RenderArg, ModelElement> arg)
        {
        }

        public void VisitGravityLoad(GravityLoad load, Tuple<RenderArg, ModelElement> arg)
        {
            // Only the RenderArg half of the tuple is passed, so the drawer never sees the element
            // half.
            LoadDrawer.DrawGravityLoad(load, arg.Item1, _previewData);
        }

        public void VisitImperfectionLoad(Imperfection load, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawImperfectionLoad(load, arg, _previewData);
        }

        public void VisitMeshLoad(MeshLoad l, Tuple<RenderArg, ModelElement> arg)
        {

        }

        public void VisitMeshPointLoad(Mesh_PointLoad l, Tuple<RenderArg, ModelElement> arg)
        {

        }

        public void VisitMeshUniformDistLoad(Mesh_UniformlyDistLoad l, Tuple<RenderArg, ModelElement> arg)
        {

        }

        public void VisitPointLoad(PointLoad load, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawPointLoad(load, arg, _previewData);
        }

        public void VisitPointMassLoad(PointMass l, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawPointMass(l, arg, _previewData);
        }

        public void VisitStrainLoad(StrainLoad l, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawStrainLoad(l, arg, _previewData);
        }

        public void VisitTemperatureLoad(TemperatureLoad l, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.DrawStrainLoad(l, arg, _previewData);
        }

        public void OLD_VisitUniformDistLoad(UniformlyDistLoad_OLD load, Tuple<RenderArg, ModelElement> arg)
        {
            LoadDrawer.OLD_DrawVisitUniformLoad(load, arg, _previewData);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Assigned only by the public constructor and never reassigned afterwards.
        /// </summary>
        private IModelPreviewData _previewData;

        #endregion
    }
}
