using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace Quadaria.Loads
{
  /// <summary>
  /// An object that represents the effect of a temperature change for a beam
  /// element.
  /// </summary>
  [Serializable, DataContract]
  public class TemperatureLoad : StrainLoad, ISerializable
  {
    /// <summary>
    /// The temperature increase fills the first two strain components and the third is zero, for
    /// example incT 20 gives (20, 20, 0).
    /// </summary>
    public TemperatureLoad(
      string beamId,
      double incT,
      Geometry.Vector3 kappa0, string LcName)
      : base(beamId, new Geometry.Vector3(incT, incT, 0), kappa0, LcName)
    { }

    public TemperatureLoad(
      List<string> elementIds,
      double incT,
      Geometry.Vector3 kappa0, string LcName)
      : base(elementIds, new Geometry.Vector3(incT, incT, 0), kappa0, LcName)
    { }

    // NOTE: It is important that the copy constructor of each sub-class
    // calls the superclass' copy constructor first and seconds it copies
    // its own internal representation, because then it is guaranteed,
    // that for instance assigning the dofField of an ElemLoad does not
    // overwrite the dofField of a BeamThermalLoad.
    public TemperatureLoad(StrainLoad other) : base(other) { }

    // Deserialization constructor
    protected TemperatureLoad(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Reads back the first strain component, which holds the temperature increase set by the
    /// constructors.
    /// </summary>
    public double incT { get { return Eps0[0]; } }
    public Geometry.Vector3 incdT { get { return Kappa0; } }

    public override double DispScaleFactor
    {
      get
      {
        // Display and annotation scaling differ from StrainLoad: 0.1 and 1.0 instead of 1e3.
        return 1.0e-1;
      }
    }
    public override double AnnoScaleFactor
    {
      get
      {
        return 1.0;
      }
    }
    public override string AnnoTextLongUniform
    {
      get
      {
        return "Temperature";
      }
    }
    public override string AnnoTextShortUniform
    {
      get
      {
        return "T";
      }
    }
    public override string AnnoTextUnitUniform
    {
      get
      {
        return Utilities.UnitsConversionFactory.Conv().dT().unitB;
      }
    }
    public override string AnnoTextShortLinear
    {
      get
      {
        return "ΔT";
      }
    }
    public override string AnnoTextUnitLinear
    {
      get
      {
        return Utilities.UnitsConversionFactory.Conv().ddT_m().unitB;
      }
    }
    public override Color CharColor
    {
      get
      {
        return Utilities.INIReader.Instance().asColor("load_temperature", Color.FromName("IndianRed"));
      }
    }

    // ==================================================================
    // The visitor pattern
    // ==================================================================

    public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
    {
      v.VisitTemperatureLoad(this, arg);
    }

    public override int AddToElement(
      List<Elements.ModelElement> elems,
      List<Nodes.Node> nodes,
      Utilities.IdMapper elem_id2ind,
      Dictionary<Guid,List<int>> elem_guid2ind,
      ref string warning)
    {
      // GUID targets must be present in elem_guid2ind, otherwise enumeration throws
      // KeyNotFoundException.
      IEnumerable<int> elems_list = elem_id2ind.Select(ElementIds);
      elems_list = Enumerable.Concat(elems_list, ElementGuids.SelectMany(guid => elem_guid2ind[guid]));

      // Counts every targeted element, including rejected ones.
      int all = 0;
      foreach (var elemInd in elems_list)
      {
        all += 1;

        // Membranes and shells are accepted here as well as beams and trusses.
        if (elems[elemInd] is Elements.ModelBeam ||
            elems[elemInd] is Elements.ModelTruss ||
            elems[elemInd] is Elements.ModelMembrane ||
            elems[elemInd] is Elements.ModelShell)
        {
          elems[elemInd].add(this);
        }
        else
          warning += "Element #" + elemInd + ": temperature loads can only be applied to beams and trusses.\n";
      }
      return all;
    }

    public override string ToString()
    {
        UnitsConversionFactory fact = UnitsConversionFactory.Conv();
        UnitConversion convT = fact.dT();
        UnitConversion convdT = fact.ddT_m();
        string ids = String.Join(",", ElementIds);
        // Values go through the unit conversions for display; base.ToString appends the StrainLoad
        // text as well.
        return "LC:" + lc_name_ + ": TemperatureInc:BeamId(" + ids + ");T=" + convT.toUnit(incT).ToString() + convT.unitB
          + ";ΔT=" + convdT.toUnit(incdT).ToString() + convdT.unitB
          + base.ToString();
    }

    // =====================================================================
    // Finite Element Extensions
    // =====================================================================

    protected override void AddToFebElementInLC(feb.Element fe_elem, double fe_elem_length, int lc)
    {
        // Retrieve thermal expansion constants from element's cross-section
        double alpha_uv = this.incT * fe_elem.crosec().material().alphaT();
        // Both the uniform and the gradient part are multiplied by the material's alphaT, so the
        // strain depends on the element's cross-section material at assembly time.
        Geometry.Vector3 alpha_kappa = this.incdT * fe_elem.crosec().material().alphaT();

        // Create thermal load with thermal expansion constants
        feb.InitialStrain feTLoad = new feb.InitialStrain(alpha_uv,
          new feb.Vec3d(alpha_kappa.X, alpha_kappa.Y, alpha_kappa.Z))
        {
            // Prevent a bug in feb
            swigCMemOwn = false
        };

        // Add thermal load field to the thermal elevation of the sectional
        // forces in relation to the mean line
        fe_elem.add(lc, feTLoad);
    }
  }
}
