/*
 * Grasshopper component that takes one beam element and outputs a copy of it with its local and
 * global cross-section eccentricities set from two optional vector inputs. SolveInstance checks
 * that the input is a beam and clones it, leaving the incoming element unchanged. It then converts
 * both vectors from the cm unit of the conversion factory into base units and writes them onto the
 * copy.
 */
using System;
using System.Drawing;

using Quadaria.Elements;
using Quadaria.Utilities;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.Properties;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Elements
{
  public class Component_Beam_Eccent : GH_Component
  {
    public Component_Beam_Eccent()
      : base("Eccentricity on Beam (CyveBex)", "Eccent-Beam",
        "Sets the eccentricity of a cross section relative to the element axis in global coordinates.",
        CategoryName.name(),
        SubCategoryName.crosec())
    {
      // Starts the component with its viewport preview switched off.
      Hidden = true;
    }

    public override Guid ComponentGuid =>
      new Guid("{B789AE25-73DE-4A9E-A9A3-E2C905F0C5B6}");

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override Bitmap Icon => Resources.EccentricityOnBeam;

    /// <summary>
    /// Registers all the input parameters
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Used only to append the current cm unit label to the names and descriptions of the vector
      // inputs.
      UnitsConversionFactory conv = UnitsConversionFactory.Conv();

      pManager.AddParameter(new Param_Element(),
        "Beam", "Beam", "Beam to add eccentricity to.",
        GH_ParamAccess.item);

      pManager.AddVectorParameter("Local eccentricity " + conv.cm().unitB,
        "EcceLoc",
        "Vector of eccentricity in " + conv.cm().unitB + " with respect to beam axis in local beam coordinates",
        GH_ParamAccess.item);
      // Either eccentricity vector may be left unconnected; SolveInstance then falls back to a
      // zero vector for it.
      Params.Input[1].Optional = true;

      pManager.AddVectorParameter("Global eccentricity " + conv.cm().unitB,
        "EcceGlo",
        "Vector of eccentricity in " + conv.cm().unitB +
        " with respect to beam axis in global coordinates",
        GH_ParamAccess.item);
      Params.Input[2].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Element(),
        "Beam", "Beam", "Beam with eccentricity");
    }

    protected static bool default_local = true;

    /// <summary>
    /// Main loop
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Zero defaults for the optional inputs, because GetData leaves the variable untouched when
      // nothing is connected.
      GH_Vector ecce_loc = new GH_Vector(new Rhino.Geometry.Vector3d(0, 0, 0));
      GH_Vector ecce_glo = new GH_Vector(new Rhino.Geometry.Vector3d(0, 0, 0));

      GH_Element gbeam = null;
      // Without a beam input the component ends silently and sets no output.
      if (!DA.GetData(0, ref gbeam))
      {
        return;
      }
      // Non-beam elements produce an error naming the iteration index, and no output for that
      // iteration.
      if (!(gbeam.Value is BuilderBeam))
      {
        string m = "Element with index " + DA.Iteration.ToString() +
                   ": is not a beam.";
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, m);
        return;
      }
      DA.GetData(1, ref ecce_loc);
      DA.GetData(2, ref ecce_glo);
      // The clone keeps the upstream element unchanged for other consumers of the same wire.
      BuilderBeam beam = (BuilderBeam) gbeam.Value.Clone();

      UnitConversion conv = UnitsConversionFactory.Conv().cm();
      // Both fields are always assigned. An unconnected input therefore writes a zero vector over
      // any eccentricity the beam already carried.
      beam.ecce_loc = conv.toBase(ecce_loc.Value.Convert());
      beam.ecce_glo = conv.toBase(ecce_glo.Value.Convert());

      DA.SetData(0, new GH_Element(beam));
    }
  }
}
