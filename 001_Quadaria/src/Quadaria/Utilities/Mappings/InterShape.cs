/*
 * Wraps a list of native FE models as a mapping. mapping() builds a native InterShape and adds
 * each stored model to it, and the parameter count equals the number of models.
 */
using Quadaria.Geometry;
using Quadaria.Models;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Utilities.Mappings
{
  [Serializable, DataContract]
  public class InterShape : Mapping
  {
    /// <summary>
    /// Set only by the list constructor. mapping, numberOfParameters and toString all dereference
    /// it, so the parameterless constructor leaves it unusable for those.
    /// </summary>
    protected List<feb.Model> _femodels;

    #region constructors
    public InterShape() { }

    public InterShape(List<feb.Model> femodels)
    {
      _femodels = femodels;
    }
    #endregion

    public override object Clone()
    {
      // The clone shares the same list instance as the original.
      return MemberwiseClone();
    }

    public override feb.GeMapping mapping(Model model)
    {
      // With swigCMemOwn false, this wrapper does not delete the native object when it is
      // collected.
      feb.InterShape map = new feb.InterShape {swigCMemOwn=false};
      foreach (feb.Model model1 in _femodels)
      {
        map.add(model1);
      }

      return map;
    }

    public override int numberOfParameters()
    {
      return _femodels.Count;
    }

    public override string toString()
    {
      return "InterShape: " + _femodels.Count + " shape-dimensions";
    }
 
  }
}
