using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;
using Quadaria.Loads.Combinations;
using Quadaria.Geometry;

namespace Quadaria.Results
{
  // visits beams in th model to create a mesh to distribute colors
  // according to their strain under a given load combination
  public class BeamsStrainMesh : ColoredMeshResultsVisitor
  {
    #region ModelElementVisitor

    /// <summary>
    /// The legend factor converts internal strain into display units; values stay internal and are
    /// scaled only for legend tags.
    /// </summary>
    public BeamsStrainMesh(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      ResultsRenderLimits render_lims) :
      base(model, lcSuperImp, layer_ind,
        UnitsConversionFactory.Conv().mystrain().toUnit(1),
        ("strain" + UnitsConversionFactory.Conv().mystrain().unitB),
        INIReader.Instance().asString("legend_strain_number_fmt", "{0,9:0.00e+00}"),
        render_lims)
    {
      // Strain shares the stress colour scheme, so both legends look the same.
      _color_scheme = "beam_stress_legend_colors";
      // Caps are on by default; AddCaps then needs meshes in pairs.
      WithCaps = INIReader.Instance().asBool("with_caps", true);
    }

    public override void VisitBeam(ModelBeam beam)
    {
      // create mesh and set vertex colors according to the values for strain
      beam.addStrainMesh(_meshes, _model, _res_values, WithCaps);
    }
    public override void VisitTruss(ModelTruss truss)
    {
      truss.addStrainMesh(_meshes, _model, _res_values, WithCaps);
    }

    #endregion ModelElementVisitor
  }

  // visits beams in th model to create a mesh to distribute colors
  // according to their strain under a given load combination
  public class BeamsStrainMeshParallel : ColoredMeshResultsVisitorParallel
  {
    #region ModelElementVisitor

    /// <summary>
    /// The layer index comes before the load combination here, unlike the other constructors, so
    /// callers must pass the arguments in this order.
    /// </summary>
    public BeamsStrainMeshParallel(Model model, int layer_ind, LCSuperPosition lcSuperImp,
      ResultsRenderLimits render_lims) :
      base(model, lcSuperImp, layer_ind,
        UnitsConversionFactory.Conv().mystrain().toUnit(1),
        ("strain" + UnitsConversionFactory.Conv().mystrain().unitB),
        INIReader.Instance().asString("legend_strain_number_fmt", "{0,9:0.00e+00}"),
        render_lims)
    {
      _color_scheme = "beam_stress_legend_colors";
      WithCaps = INIReader.Instance().asBool("with_caps", true);
    }

    /// <summary>
    /// stes the colo for beam elements
    /// </summary>
    /// <param name="beam"></param>
    public override void VisitBeam(ModelBeam beam)
    {
      // create mesh and set vertex colors according to the values for strain
      ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
      // Each element gets its own item, so parallel visits never write to the same mesh or value
      // list.
      beam.addStrainMesh(item.meshes, _model, item.values, WithCaps);
      // Keyed by element, so visiting an element again replaces its earlier item.
      res_items_[beam] = item;
    }

    /// <summary>
    /// stes the colo for beam elements
    /// </summary>
    /// <param name="truss"></param>
    public override void VisitTruss(ModelTruss truss)
    {
      ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
      truss.addStrainMesh(item.meshes, _model, item.values, WithCaps);
      res_items_[truss] = item;
    }

    #endregion ModelElementVisitor
  }

  // visits beams in th model to create a mesh to distribute colors
  // according to their stress under a given load combination
  public class BeamsStressMesh : ColoredMeshResultsVisitor
  {
    #region ModelElementVisitor

    /// <summary>
    /// Stress is shown in the unit of the kN_cm2 conversion; the factor only scales legend tags.
    /// </summary>
    public BeamsStressMesh(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      ResultsRenderLimits render_lims) :
      base(model, lcSuperImp, layer_ind,
        UnitsConversionFactory.Conv().kN_cm2().toUnit(1),
        ("stress" + UnitsConversionFactory.Conv().kN_cm2().unitB),
        INIReader.Instance().asString("legend_stress_number_fmt", "{0,9:0.00e+00}"),
        render_lims)
    {
      _color_scheme = "beam_stress_legend_colors";
      WithCaps = INIReader.Instance().asBool("with_caps", true);
    }

    /// <summary>
    /// stes the colo for beam elements
    /// </summary>
    /// <param name="beam"></param>
    public override void VisitBeam(ModelBeam beam)
    {
      // create mesh and set vertex colors according to the values for stress
      beam.addStressMesh(_meshes, _model, _res_values, WithCaps);
    }
    /// <summary>
    /// stes the colo for beam elements
    /// </summary>
    /// <param name="truss"></param>
    public override void VisitTruss(ModelTruss truss)
    {
      // Appends to shared lists; the order of visits sets the order in which values are matched to
      // vertices.
      truss.addStressMesh(_meshes, _model, _res_values, WithCaps);
    }

    #endregion ModelElementVisitor
  } // BeamsStressMesh

  // visits beams in th model to create a mesh to distribute colors
  // according to their stress under a given load combination
  public class BeamsStressMeshParallel : ColoredMeshResultsVisitorParallel
  {
    #region ModelElementVisitor

    public BeamsStressMeshParallel(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      ResultsRenderLimits render_lims) :
      base(model, lcSuperImp, layer_ind,
        UnitsConversionFactory.Conv().kN_cm2().toUnit(1),
        ("stress" + UnitsConversionFactory.Conv().kN_cm2().unitB),
        INIReader.Instance().asString("legend_stress_number_fmt", "{0,9:0.00e+00}"),
        render_lims)
    {
      _color_scheme = "beam_stress_legend_colors";
      WithCaps = INIReader.Instance().asBool("with_caps", true);
    }
    /// <summary>
    /// stes the colo for beam elements
    /// </summary>
    /// <param name="beam"></param>
    public override void VisitBeam(ModelBeam beam)
    {
      // create mesh and set vertex colors according to the values for stress
      ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
      // A private item per element keeps the concurrent visits apart.
      beam.addStressMesh(item.meshes, _model, item.values, WithCaps);
      res_items_[beam] = item;
    }
    /// <summary>
    /// stes the colo for beam elements
    /// </summary>
    /// <param name="truss"></param>
    public override void VisitTruss(ModelTruss truss)
    {
      ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
      truss.addStressMesh(item.meshes, _model, item.values, WithCaps);
      res_items_[truss] = item;
    }
    #endregion ModelElementVisitor
  } // BeamsStressMeshParallel

  // visits beams in th model to create a mesh to distribute colors
  // according to their utilization under a given load combination
  public class BeamsUtilization : ColoredMeshResultsVisitor
  {
    #region ModelElementVisitor

    /// <summary>
    /// A factor of 100 turns a utilization ratio into percent for the legend, e.g. 0.85 shows as
    /// 85.0%.
    /// </summary>
    public BeamsUtilization(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      ResultsRenderLimits render_lims) :
      base(model, lcSuperImp, layer_ind,
        100,
        "utilization",
        INIReader.Instance().asString("legend_utilization_number_fmt", "{0,9:0.0}%"),
        render_lims)
    {
      // Utilization has its own colour scheme, separate from stress and strain.
      _color_scheme = "beam_utilization_legend_colors";
      WithCaps = INIReader.Instance().asBool("with_caps", true);
    }

    /// <summary>
    /// stes the color for beam elements
    /// </summary>
    /// <param name="beam"></param>
    public override void VisitBeam(ModelBeam beam)
    {
      // create mesh and set vertex colors according to the values for utilization
      beam.addUtilizationMesh(_meshes, _model, _res_values, WithCaps);
    }

    /// <summary>
    /// stes the color for beam elements
    /// </summary>
    /// <param name="truss"></param>
    public override void VisitTruss(ModelTruss truss)
    {
      truss.addUtilizationMesh(_meshes, _model, _res_values, WithCaps);
    }

    #endregion ModelElementVisitor
  } // BeamsUtilization

  // visits beams in th model to create a mesh to distribute colors
  // according to their utilization under a given load combination
  public class BeamsUtilizationParallel : ColoredMeshResultsVisitorParallel
  {
    #region ModelElementVisitor

    public BeamsUtilizationParallel(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      ResultsRenderLimits render_lims) :
      base(model, lcSuperImp, layer_ind,
        100,
        "utilization",
        INIReader.Instance().asString("legend_utilization_number_fmt", "{0,9:0.0}%"),
        render_lims)
    {
      _color_scheme = "beam_utilization_legend_colors";
      WithCaps = INIReader.Instance().asBool("with_caps", true);
    }

    /// <summary>
    /// stes the color for beam elements
    /// </summary>
    /// <param name="beam"></param>
    public override void VisitBeam(ModelBeam beam)
    {
      // create mesh and set vertex colors according to the values for utilization
      ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
      // Writes only to this element's item, so parallel visits don't share lists.
      beam.addUtilizationMesh(item.meshes, _model, item.values, WithCaps);
      res_items_[beam] = item;
    }

    /// <summary>
    /// stes the color for beam elements
    /// </summary>
    /// <param name="truss"></param>
    public override void VisitTruss(ModelTruss truss)
    {
      ColoredMeshResultsParallel_Item item = new ColoredMeshResultsParallel_Item();
      truss.addUtilizationMesh(item.meshes, _model, item.values, WithCaps);
      res_items_[truss] = item;
    }

    #endregion ModelElementVisitor
  } // BeamsUtilizationParallel
}
