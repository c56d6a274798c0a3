/*
 * Bundles one instance of each model-building factory, plus a results factory, behind read-only
 * properties. Every factory is created once in the constructor and each property returns that same
 * instance, so any state a factory keeps is shared by all code using this Toolkit.
 */
using Quadaria.Factories;
using Quadaria.Algorithms;
using Quadaria.Geometry;
using Quadaria.Elements;
using Quadaria.Loads;
using Quadaria.Supports;
using Quadaria.Materials;
using Quadaria.CrossSections;
using Quadaria.Utilities;

namespace SynoRo
{
  public class Toolkit
  {
    private readonly FactoryAlgorithms _algorithmsFactory;
    private readonly FactoryCrossSection _crosecFactory;
    private readonly FactoryLoad _loadFactory;
    private readonly FactoryMaterial _materialFactory;
    private readonly FactoryModel _modelFactory;
    private readonly FactoryPart _partFactory;
    private readonly FactorySupport _supportFactory;

    /// <summary>
    /// All eight factories exist from construction on, so no property returns null.
    /// </summary>
    public Toolkit()
    {
      _modelFactory = new FactoryModel();
      _partFactory = new FactoryPart();
      _supportFactory = new FactorySupport();
      _algorithmsFactory = new FactoryAlgorithms();
      _loadFactory = new FactoryLoad();
      _materialFactory = new FactoryMaterial();
      _crosecFactory = new FactoryCrossSection();
      Results = new FactoryResults();
    }

    public FactoryModel Model
    {
      get
      {
        return _modelFactory;
      }
    }
    public FactoryPart Part
    {
      get
      {
        return _partFactory;
      }
    }
    public FactoryAlgorithms Algorithms
    {
      get
      {
        return _algorithmsFactory;
      }
    }
    public FactoryLoad Load
    {
      get
      {
        return _loadFactory;
      }
    }
    public FactorySupport Support
    {
      get
      {
        return _supportFactory;
      }
    }
    public FactoryMaterial Material
    {
      get
      {
        return _materialFactory;
      }
    }
    public FactoryCrossSection CroSec
    {
      get
      {
        return _crosecFactory;
      }
    }
    /// <summary>
    /// Unlike the others, this has no explicit field; it is get-only and assigned only in the
    /// constructor.
    /// </summary>
    public FactoryResults Results { get; }
  }
}
