/*
 * Builds a colored resultant-displacement mesh for each visited beam and truss and stores it per
 * element in res_items_. Both element kinds follow the same path: a fresh item receives the
 * element's meshes and values from addResultantDispMesh. Unit, legend and color settings come from
 * ElementsResultantDispParallel.
 */
namespace Quadaria.Results
{
    public class BeamsResultantDispParallel : ElementsResultantDispParallel
    {
        public BeamsResultantDispParallel(Models.Model model,
            Loads.Combinations.LCSuperPosition lcSuperImp,
            int layer_ind,
            ResultsRenderLimits render_lims)
            : base(model, lcSuperImp, layer_ind, render_lims)
        {
            // Read once here from the INI key with_caps, defaulting to true, and passed to every
            // mesh build below.
            WithCaps = Utilities.INIReader.Instance().asBool("with_caps", true);
        }

        public override void VisitBeam(Elements.ModelBeam beam)
        {
            ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
            beam.addResultantDispMesh(
                item.meshes,
                _model,
                item.values,
                WithCaps);
            // Indexer assignment replaces any earlier item for the same element instead of failing
            // on a duplicate key.
            res_items_[beam] = item;
        }

        public override void VisitTruss(Elements.ModelTruss truss)
        {
            ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
            truss.addResultantDispMesh(
            item.meshes,
            _model,
            item.values,
            WithCaps);
            res_items_[truss] = item;
        }
    }
}
