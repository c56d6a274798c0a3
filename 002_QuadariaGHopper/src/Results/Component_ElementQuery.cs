/*
 * Grasshopper component that collects the elements selected by name or Guid from a model. For each
 * element, in selection order, it returns mass, surface area and volume in output units. It also
 * returns cross-section meshes of the beams and shells among them. The selection is a lazy query
 * that is enumerated three times: once for the property lists and once by each mesh visitor. The
 * model is passed on in a new GH_Model wrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.Elements;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results
{
  /// <summary>
  /// Mass, surface area, volume and meshes
  /// for every selected element.
  /// </summary>
  public class Component_ElementQuery : GH_Component
  {
    public Component_ElementQuery()
      : base( "Element Query (CyveBex)", "ElemQuery", "Query element properties for given elements.",
              CategoryName.name(), SubCategoryName.results() ) {
    }
    public override GH_Exposure Exposure => GH_Exposure.primary;
    public override Guid ComponentGuid => new Guid( "4b4ed411-13ed-48e1-89e5-f8241f760dff" );
    protected override Bitmap Icon => Resources.ElementQuery;
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddParameter( new Param_Model(), "Model", "Model", "Model from which to query the elements", GH_ParamAccess.item );
      pManager.AddGenericParameter("Elements|Identifiers","Elems|Ids",
        "Elements or identifiers of elements to be queried. By default all elements are included.",
        GH_ParamAccess.list);
        Params.Input[1].Optional = true;
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      UnitsConversionFactory converter = UnitsConversionFactory.Conv();
      UnitConversion mass = converter.kg();
      UnitConversion area = converter.m2();
      UnitConversion volume = converter.m3();
      pManager.AddParameter( new Param_Model(), "Model", "Model", "Model", GH_ParamAccess.item );
      pManager.AddNumberParameter( "Mass " + mass.unitB, "Mass", "Mass of the elements " + mass.unitB + ".", GH_ParamAccess.list );
      pManager.AddNumberParameter( "Area " + area.unitB, "Surface", "Surface area of the elements " + area.unitB + ".", GH_ParamAccess.list );
      pManager.AddNumberParameter( "Volume " + volume.unitB, "Volume", "Volume of the elements " + volume.unitB + ".", GH_ParamAccess.list );
      pManager.AddMeshParameter( "Meshes", "Meshes", "Meshes of the elements.", GH_ParamAccess.list );
    }
    protected override void SolveInstance(IGH_DataAccess DA) {
      var unitsConverter = UnitsConversionFactory.Conv();
      GH_Model ghModel = null;
      DA.GetData(0, ref ghModel);
      if (ghModel == null) return;
      Model model = ghModel.Value;
      List<string> LCaseElemSelector; List<Guid> LCaseElemGuids;
      GHUtils.ReadGenericElemIDInputList
        (1, DA, out LCaseElemSelector, out LCaseElemGuids, "");
      // Indices from name selectors come first, then those from Guids; Concat keeps an index that
      // both lists yield, so such an element appears twice in every output.
      IEnumerable<ModelElement> ModelElements =
        model.ElementInds( LCaseElemSelector )
        .Concat( model.ElementInds( LCaseElemGuids ) )
        .Select(elemInd => model.elems[elemInd] );
      var mass = new List<double>();
      var area = new List<double>();
      var volume = new List<double>();
      foreach (ModelElement el in ModelElements) {
        // weight yields a force; force2mass().toBase turns it into a base-unit mass, which
        // kg().toUnit then scales to the output unit.
        mass.Add( unitsConverter.kg().toUnit( unitsConverter.force2mass().toBase( el.weight(model.nodes) ) ) );
        // Area and volume are converted from base units, like mass.
        area.Add( unitsConverter.m2().toUnit( el.SurfaceArea( model.nodes ) ) );
        volume.Add( unitsConverter.m3().toUnit( el.Volume(model.nodes) ) );
      }
      DA.SetData( 0, new GH_Model( model ) );
      DA.SetDataList( 1, mass );
      DA.SetDataList( 2, area );
      DA.SetDataList( 3, volume );
      var meshesR = new List<IMesh>();
      {
        var vis = new BeamsCroSecParallel(model, 0);
        vis.VisitElements( ModelElements );
        var meshBeams = new List<IMesh>();
        var tris = new List<string>();
        var cols = new List<Color>();
        // tris and cols are shared by both visitors and are only filled as a side effect. Only the
        // meshes are output, with beam meshes placed before shell meshes.
        vis.result(meshBeams, ref tris, ref cols);
        var vis2 = new ShellsCroSecBoundariesColored(model, 0);
        vis2.VisitElements(ModelElements);
        var meshShells = new List<IMesh>();
        vis2.result(meshShells, ref tris, ref cols);
        meshesR.AddRange(meshBeams);
        meshesR.AddRange(meshShells);
      }
      // Values() wraps the collected meshes as data for the output list.
      DA.SetDataList(4, meshesR.Values());
    }
  }
}
