/*
 * Base mapping with no effect: mapping() yields null, so Mapper skips it, and it needs zero
 * parameters. IsValid is always true, and BoundingBox is a fixed box from 0 to 5 on each axis.
 */
using Quadaria.Geometry;
using Quadaria.Models;
using System;

namespace Quadaria.Utilities.Mappings
{
  public class Mapping : ICloneable
  {

    public Boolean IsValid
    {
      get { return true; }
    }

    public BoundingBox3 BoundingBox
    {
      get { return new BoundingBox3(0,0,0,5,5,5); }
    }
    #region constructors

    public Mapping() { }

    #endregion

    public virtual object Clone()
    {
      return MemberwiseClone();
    }

    public virtual feb.GeMapping mapping(Model model)
    {
      return null;
    }

    public virtual int numberOfParameters()
    {
      return 0;
    }

    public virtual string toString()
    {
      return "Mapping";
    }

  }
}
