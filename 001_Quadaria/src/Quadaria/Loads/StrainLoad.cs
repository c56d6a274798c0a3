/*
 * Represents an element load made of two vectors, eps0 and kappa0, aimed at elements named by id
 * or by guid. AddToElement resolves those targets and registers the load only on beams, trusses,
 * membranes and shells, adding a warning line for any other element. The virtual annotation and
 * scale properties let a subclass relabel and rescale the display text. AddToFebElementInLC turns
 * the two vectors into a finite element initial strain for one load case. Serialization stores the
 * vectors under Eps0 and Kappa0 on top of the base class data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace Quadaria.Loads
{
  /// <summary>
  /// An object that represents an initial strain distribution that is virtually
  /// applied to an element.
  /// </summary>
  [Serializable, DataContract]
  public class StrainLoad : ElementLoad, ISerializable
  {
    [DataMember]
    private Geometry.Vector3 _eps0;
    [DataMember]
    private Geometry.Vector3 _kappa0;

    /// <summary>
    /// Both constructors only store the targets and vectors; resolving them to element indexes is
    /// left to AddToElement.
    /// </summary>
    public StrainLoad(
      string beamId,
      Geometry.Vector3 eps0,
      Geometry.Vector3 kappa0,
      string LcName) : base(beamId, LcName)
    {
      this._eps0 = eps0;
      this._kappa0 = kappa0;
    }

    public StrainLoad(
      List<string> elementIds,
      Geometry.Vector3 eps0,
      Geometry.Vector3 kappa0,
      string LcName) : base(elementIds, LcName)
    {
      this._eps0 = eps0;
      this._kappa0 = kappa0;
    }

    // NOTE: It is important that the copy constructor of each sub-class
    // calls the superclass' copy constructor first and seconds it copies
    // its own internal representation, because then it is guaranteed,
    // that for instance assigning the dofField of an ElemLoad does not
    // overwrite the dofField of a BeamThermalLoad.
    public StrainLoad(StrainLoad other) : base(other)
    {
      this._eps0 = other._eps0;
      this._kappa0 = other._kappa0;
    }

    // Deserialization constructor
    protected StrainLoad(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // The keys must match those written in GetObjectData; the base constructor has already
      // restored the inherited fields before this runs.
      this._eps0 = (Geometry.Vector3)info.GetValue("Eps0", typeof(Geometry.Vector3));
      this._kappa0 = (Geometry.Vector3)info.GetValue("Kappa0", typeof(Geometry.Vector3));
    }

    public Geometry.Vector3 Eps0
    {
      get
      {
        return this._eps0;
      }
    }

    public Geometry.Vector3 Kappa0
    {
      get
      {
        return this._kappa0;
      }
    }

    public virtual double DispScaleFactor
    {
      get
      {
        return 1e3;
      }
    }
    /// <summary>
    /// ToString multiplies eps0 by this factor, so with 1e3 an eps0 component of 0.002 prints as 2.
    /// </summary>
    public virtual double AnnoScaleFactor
    {
      get
      {
        return 1e3;
      }
    }
    public virtual string AnnoTextLongUniform
    {
      get
      {
        return "InitialStrain";
      }
    }
    public virtual string AnnoTextShortUniform
    {
      get
      {
        return "eps0";
      }
    }
    public virtual string AnnoTextUnitUniform
    {
      get
      {
        // Unit labels are looked up on each access from UnitsConversionFactory.Conv() instead of
        // being stored with the load.
        return Utilities.UnitsConversionFactory.Conv().mystrain().unitB;
      }
    }
    public virtual string AnnoTextShortLinear
    {
      get
      {
        return "kappa0";
      }
    }
    public virtual string AnnoTextUnitLinear
    {
      get
      {
        return Utilities.UnitsConversionFactory.Conv()._m().unitB;
      }
    }
    public override Color CharColor
    {
      get
      {
        // The colour is read from the INI key load_strain, with DarkOrange passed as the default.
        return Utilities.INIReader.Instance().asColor("load_strain", Color.FromName("DarkOrange"));
      }
    }

    // ==================================================================
    // The visitor pattern
    // ==================================================================

    public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
    {
      v.VisitStrainLoad(this, arg);
    }

    public override int AddToElement(List<Elements.ModelElement> elems, List<Nodes.Node> nodes, Utilities.IdMapper elemId2Ind, Dictionary<Guid, List<int>> elem_guid2ind, ref string warning)
    {
      // Targets are the indexes mapped from ElementIds followed by those listed for every guid in
      // ElementGuids; an unknown guid makes the dictionary lookup throw while the loop enumerates.
      IEnumerable<int> elems_list = elemId2Ind.Select(ElementIds);
      elems_list = Enumerable.Concat(elems_list, ElementGuids.SelectMany(guid => elem_guid2ind[guid]));

      int all = 0;
      foreach (var elemInd in elems_list)
      {
        // The count includes rejected elements, so the return value is the number of targets, not
        // of loads actually added.
        all += 1;

        // Any other element type is skipped and noted in warning, so one bad target does not stop
        // the rest.
        if (elems[elemInd] is Elements.ModelBeam ||
            elems[elemInd] is Elements.ModelTruss ||
            elems[elemInd] is Elements.ModelMembrane ||
            elems[elemInd] is Elements.ModelShell)
        {
          elems[elemInd].add(this);
        }
        else
          warning += "Element #" + elemInd + ": strain loads can only be applied to beams, trusses, shells and membranes.\n";
      }
      return all;
    }

    public override double MaxAbsLoad()
    {
      return 1.0;
    }

    public override string ToString()
    {
      string ids = String.Join(",", ElementIds);
      // Only eps0 is scaled by AnnoScaleFactor; kappa0 is printed unscaled, and the base class
      // text comes last.
      return "LC:" + lc_name_ + ": " + AnnoTextLongUniform + ":BeamId(" + ids + ") "
        + AnnoTextShortUniform + "=" + (_eps0 * AnnoScaleFactor).ToString() + AnnoTextUnitUniform + " "
        + AnnoTextShortLinear + "=" + _kappa0.ToString() + AnnoTextUnitLinear + "; " + base.ToString();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      // These keys are the ones the deserialization constructor reads back.
      info.AddValue("Eps0", this._eps0);
      info.AddValue("Kappa0", this._kappa0);
    }

    // =====================================================================
    // Finite Element Extensions
    // =====================================================================

    protected override void AddToFebElementInLC(feb.Element feElem, double feElemLength, int lc)
    {
      // Clearing swigCMemOwn stops the SWIG wrapper from freeing the native object when it is
      // collected, since feElem keeps using it after this method returns.
      feb.InitialStrain iStrainLoad = new feb.InitialStrain(new feb.Vec3d(Eps0.X, Eps0.Y, Eps0.Z), new feb.Vec3d(Kappa0.X, Kappa0.Y, Kappa0.Z))
      {
        // Prevent a bug in feb
        swigCMemOwn = false
      };

      feElem.add(lc, iStrainLoad);
    }
  }
}
