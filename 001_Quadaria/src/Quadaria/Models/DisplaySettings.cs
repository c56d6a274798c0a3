using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Results;
using Quadaria.Supports;
using Quadaria.Utilities;
using Newtonsoft.Json;

namespace Quadaria.Models
{
  /// <summary>
  /// Basic display settings of a model independently of an element type.
  /// </summary>
  [DataContract, Serializable]
  public class BasicDisplay : ICloneable
  {
    /// <summary>
    /// Controlling parameter of the exaggerated deformation.
    /// </summary>
    [DataMember]
    public double DisplacementScale { get; set; } = 1.0;

    /// <summary>
    /// Direction for the exaggerated displacement visualization.
    /// </summary>
    [DataMember]
    public Vector3Projector dispProjector
    {
      // The property wraps a private field that also carries DataMember, so the projector is
      // serialized twice under two member names.
      get { return this.disp_projector_; }
      set { this.disp_projector_ = value; }
    }

    /// <summary>
    /// Max section length, above which the element visualization is subdivided.
    /// </summary>
    [DataMember]
    public double maxSectLength = 1.0;

    /// <summary>
    /// Optional brep from which only the elements inside the brep are visualized.
    /// </summary>
    [DataMember]
    public IInsideBrep inside_brep;

    /// <summary>
    /// Colors to use for the color-mapping of the results.
    /// </summary>
    [DataMember]
    public List<Color> plotColors = new List<Color>();

    /// <summary>
    /// Controlling parameters of the color-mapping of the results.
    /// </summary>
    [DataMember]
    public ResultsRenderLimits resRenderRange = new ResultsRenderLimits();

    /// <summary>
    /// Load case to be visualized.
    /// </summary>
    [DataMember]
    private int _visibleLoadCase;

    /// <summary>
    /// Element ids of the explicitly set visible elements.
    /// </summary>
    [DataMember]
    public List<string> visible_elem_ids = new List<string>();

    /// <summary>
    /// Structure color type.
    /// </summary>
    public StructureColorType structureColor;

    /// <summary>
    /// SupportsScale and DisplayEccentricities below have no DataMember attribute, so they are not
    /// written by the data contract serializer.
    /// </summary>
    [DataMember]
    public double ForceScale { get; set; }
    [DataMember]
    public double LoadScale { get; set; }
    [DataMember]
    public double ReactionScale { get; set; }
    public double SupportsScale { get; set; }
    [DataMember]
    public bool DisplayLocalAxes { get; set; }
    [DataMember]
    public double LocalAxesScale { get; set; }
    [DataMember]
    public double JointScale { get; set; }
    [DataMember]
    public bool DisplayLoadsValues { get; set; }
    [DataMember]
    public bool DrawReactionForcesTag { get; set; }
    public bool DisplayEccentricities = true;
    [DataMember]
    public bool DisplayElementsID { get; set; }
    [DataMember]
    public bool DisplayElementsTags { get; set; }
    [DataMember]
    public bool DisplayCrossSectionsNames { get; set; }
    [DataMember]
    public bool DisplayMaterialsNames { get; set; }
    [DataMember]
    public bool DisplayNIIValues { get; set; }
    [DataMember]
    public bool DisplayNodeTags { get; set; }
    [DataMember]
    public bool DisplayLoads { get; set; }
    [DataMember]
    public bool DisplayJoints { get; set; }
    [DataMember]
    public bool DisplaySupports { get; set; }
    [DataMember]
    private Vector3Projector disp_projector_ = new Vector3Projector();

    /// <summary>
    /// Public wrapper over _visibleLoadCase. The private field is serialized as well as this
    /// property.
    /// </summary>
    [DataMember]
    public int visibleLoadCase { get => _visibleLoadCase; set => _visibleLoadCase = value; }

    /// <summary>
    /// Clones basic display settings.
    /// </summary>
    /// <returns>Cloned basic display settings.</returns>
    public object Clone()
    {
      // MemberwiseClone copies value fields and references only. The mutable collections are
      // replaced below so the clone does not share them.
      var tmp = (BasicDisplay) MemberwiseClone();
      tmp.visible_elem_ids = new List<string>(visible_elem_ids);
      // inside_brep is assigned by reference, so the original and the clone refer to the same
      // object.
      tmp.inside_brep = inside_brep;
      tmp.plotColors = new List<Color>(plotColors);
      // The render limits are cloned so that changing the range on one copy leaves the other
      // unchanged.
      tmp.resRenderRange = (ResultsRenderLimits) resRenderRange.Clone();
      return tmp;
    }
  }

  /// <summary>
  /// Display settings of the beam elements (Elements1D).
  /// </summary>
  [DataContract, Serializable]
  public class BeamDisplay : ICloneable
  {
    /// <summary>
    /// Unit conversions of the cross section forces.
    /// </summary>
    [NonSerialized, JsonIgnore]
    public Utilities.UnitConversion[] DisplayCroSecForcesConversion =
    {
      Utilities.UnitsConversionFactory.Conv().
        kN(),
      Utilities.UnitsConversionFactory.Conv().
        kN(),
      Utilities.UnitsConversionFactory.Conv().
        kN(),
      Utilities.UnitsConversionFactory.Conv().
        kNm(),
      Utilities.UnitsConversionFactory.Conv().
        kNm(),
      Utilities.UnitsConversionFactory.Conv().
        kNm()
    };

    /// <summary>
    /// Display cross section force number.
    /// </summary>
    [DataMember]
    public bool DisplayCrossSectionForceNumbers { get; set; }

    /// <summary>
    /// Colored cross section forces in the element rendering as planar results.
    /// </summary>
    [DataMember]
    public bool[] displayCroSecForces = new bool[6];


    /// <summary>
    /// Scaling of the extension of the cross section as part of the element size for the rendering of the cross section forces.
    /// </summary>
    [DataMember]
    public double croSecForcesScalekN = 1.0;

    /// <summary>
    /// Scaling of the bending moments for the rendering of the cross section forces.
    /// </summary>
    [DataMember]
    public double croSecForcesScalekNm = 1.0;

    /// <summary>
    /// Scaling of the height of the rendered cross section boundaries.
    /// </summary>
    [DataMember]
    public double CrossSectionScaleFactor = 1.0;
    
    /// <summary>
    /// Interpolation values, defining the visualized rendering of the cross section forces.
    /// </summary>
    [DataMember]
    public int elementSectNumber = 2;

    /// <summary>
    /// Rendered number of nodes per cross section.
    /// </summary>
    [DataMember]
    public int nCroSecFaces = 2;

    /// <summary>
    /// Flag, indicating if the render mesh should be solid (fill closed).
    /// </summary>
    [DataMember]
    public bool fillCSF;

    /// <summary>
    /// Clones the beam display settings.
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      // Only the flag array is copied. DisplayCroSecForcesConversion stays shared with the
      // original.
      var tmp = (BeamDisplay) MemberwiseClone();
      tmp.displayCroSecForces = (bool[]) displayCroSecForces.Clone();
      return tmp;
    }
  }


  /// <summary>
  /// Display settings of the spatial elements (shells and membranes).
  /// </summary>
  [DataContract, Serializable]
  public class ShellDisplay : ICloneable
  {
    /// <summary>
    /// Relative position of the rendered fiber in the layer (z &isin; [-1;1]).
    /// </summary>
    [DataMember]
    public double fiberPosition;

    /// <summary>
    /// Visualized (index) layer of the shell cross section.
    /// </summary>
    [DataMember]
    public int layerInd;

    /// <summary>
    /// Display vectors of the local axes of the element.
    /// </summary>
    [DataMember]
    public bool DisplayLocalAxes { get; set; }

    /// <summary>
    /// Display vectors of the principal axes of the element.
    /// </summary>
    [DataMember]
    public bool DisplayPrincipalStresses { get; set; }

    /// <summary>
    /// Clones the shell display settings.
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      // A memberwise copy is enough because every field of ShellDisplay is a value type.
      return MemberwiseClone();
    }
  }
}
