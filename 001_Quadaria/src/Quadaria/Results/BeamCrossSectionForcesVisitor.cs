/*
 * Turns the internal force states of visible, active beams and trusses into force diagrams for
 * display. Each visited element with a non-empty state collection yields one polyline per enabled
 * force component. Each polyline offsets every sample's base point by the scaled force along one
 * of the sample's local axes. When filling is on, the element also gets one coloured mesh joining
 * those offsets to the beam axis. Results accumulate across visits in two lists that Result hands
 * out once the model has been walked.
 */
using feb;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results
{
  /// <summary>
  /// Visitor for ResultBeamCrossSecForcesDisplay results display
  /// to create a mesh for every beam in the model
  /// </summary>
  public class BeamCrossSectionForcesVisitor : ModelElementVisitor
  {
    /// <summary>
    /// One polyline per drawn force component per element, gathered over all visits.
    /// </summary>
    private readonly List<PolyLine3> _curves;
    private readonly List<IMesh> _meshes;
    private readonly Element1DStateCollectionGroup _stateCollectionGroup;
    private readonly Color[] _colorsNeg;
    private readonly Color[] _colorsPos;

    /// <summary>
    /// Constructor to set the model and the meshes to work on
    /// </summary>
    /// <param name="model">The Quadaria model.</param>
    /// <param name="stateCollectionGroup">Collection of internal beam states to be visualized.</param>
    public BeamCrossSectionForcesVisitor(Model model, Element1DStateCollectionGroup stateCollectionGroup)
      : base(model)
    {
      this._meshes = new List<IMesh>();
      this._curves = new List<PolyLine3>();
      if (stateCollectionGroup == null)
        throw new ArgumentNullException("stateCollectionGroup");
      // An empty group is rejected here instead of silently producing an empty drawing.
      if (!stateCollectionGroup.Any<KeyValuePair<int, Element1DStatesCollection>>())
        throw new ArgumentException("stateCollectionGroup has 0 Element1DStatesCollection", nameof (stateCollectionGroup));
      this._stateCollectionGroup = stateCollectionGroup;
      // Colour slots follow the component order Nx, Vy, Vz, Mx, My, Mz that DrawCrossSecForce uses
      // as index; each slot reads an INI key and falls back to the named colour.
      this._colorsPos = new Color[6]
      {
        INIReader.Instance().asColor("crosec_force_color_pos_Nx", Color.FromName("LightBlue")),
        INIReader.Instance().asColor("crosec_force_color_pos_Vy", Color.FromName("LightGreen")),
        INIReader.Instance().asColor("crosec_force_color_pos_Vz", Color.FromName("LightSkyBlue")),
        INIReader.Instance().asColor("crosec_force_color_pos_Mx", Color.FromName("OrangeRed")),
        INIReader.Instance().asColor("crosec_force_color_pos_My", Color.FromName("SeaGreen")),
        INIReader.Instance().asColor("crosec_force_color_pos_Mz", Color.FromName("CadetBlue"))
      };
      this._colorsNeg = new Color[6]
      {
        INIReader.Instance().asColor("crosec_force_color_neg_Nx", Color.FromName("LightSalmon")),
        INIReader.Instance().asColor("crosec_force_color_neg_Vy", Color.FromName("LightCoral")),
        INIReader.Instance().asColor("crosec_force_color_neg_Vz", Color.FromName("LightPink")),
        INIReader.Instance().asColor("crosec_force_color_neg_Mx", Color.FromName("CadetBlue")),
        INIReader.Instance().asColor("crosec_force_color_neg_My", Color.FromName("DarkOrange")),
        INIReader.Instance().asColor("crosec_force_color_neg_Mz", Color.FromName("SandyBrown"))
      };
    }

    /// <summary>
    /// Read the computed results.
    /// </summary>
    public void Result(out List<IMesh> meshes, out List<PolyLine3> curves)
    {
      // Hands out the visitor's own lists, not copies, so a visit after this call still changes
      // what the caller holds.
      meshes = this._meshes;
      curves = this._curves;
    }

    /// <summary>
    /// visitor callback function for an element of type ModelBeam.
    /// </summary>
    public override void VisitBeam(ModelBeam beam)
    {
      if (!beam.IsActive || !beam.is_visible)
        return;
      Element1DStatesCollection collection;
      // Collections are looked up by element index, and the out value is checked for null below
      // instead of using the return value.
      this._stateCollectionGroup.TryGetCollection(beam.ind, out collection);
      if (collection == null || !collection.Any<Element1DState>())
        return;
      this.DrawCrossSecForce(this._model, this._model.dp.beam.fillCSF, this._model.dp.beam.CrossSectionScaleFactor, collection);
    }

    /// <summary>
    /// visitor callback function for an element of type ModelTruss.
    /// </summary>
    public override void VisitTruss(ModelTruss truss)
    {
      if (!truss.IsActive || !truss.is_visible)
        return;
      Element1DStatesCollection collection;
      this._stateCollectionGroup.TryGetCollection(truss.ind, out collection);
      if (collection == null || !collection.Any<Element1DState>())
        return;
      this.DrawCrossSecForce(this._model, this._model.dp.beam.fillCSF, this._model.dp.beam.CrossSectionScaleFactor, collection);
    }

    /// <summary>
    /// Create a mesh of vertices and faces. The mesh has to be constructed in a way that the diagram is closed
    /// and it has to be ensured that the normal vectors are facing towards the camera
    /// </summary>
    /// <param name="model"></param>
    /// <param name="fillCrossSectionForces"></param>
    /// <param name="scalingFactor"></param>
    /// <param name="elemStates"></param>
    private void DrawCrossSecForce(
      Model model,
      bool fillCrossSectionForces,
      double scalingFactor,
      Element1DStatesCollection elemStates)
    {
      // Local axis of Coosys along which each component's diagram is drawn, in component order:
      // axis 2 for Nx, Vz, Mx and My, axis 1 for Vy and Mz.
      int[] numArray = new int[6] { 2, 1, 2, 2, 2, 1 };
      double croSecForcesScalekN = model.dp.beam.croSecForcesScalekN;
      double croSecForcesScalekNm = model.dp.beam.croSecForcesScalekNm;
      // Forces use the kN scale and moments the kNm scale; Mz is negated, so its diagram points
      // the other way along axis 1.
      double[] fForceSizeFactor = new double[6]
      {
        croSecForcesScalekN,
        croSecForcesScalekN,
        croSecForcesScalekN,
        croSecForcesScalekNm,
        croSecForcesScalekNm,
        -croSecForcesScalekNm
      };
      Mesh3 mesh = new Mesh3();

      // Enum values index the six-entry arrays above and displayCroSecForces, so each component
      // gets one pass and all components share one mesh.
      foreach (int i in Enum.GetValues(typeof (BeamDofs)))
      {
        if (model.dp.beam.displayCroSecForces[i])
        {
          List<Point3> point3List = new List<Point3>();
          double num2 = 0.0;
          // flag marks the first sample, which has no predecessor to join into a face; num2 holds
          // the previous sample's offset.
          bool flag = true;
          foreach(Element1DState state in elemStates)
          {
            // Offset length along the chosen axis; e.g. a kN scale of 0.01, a scalingFactor of 2
            // and Nx = 50 give 0.01*2*50 = 1.0.
            double basePointFactor = fForceSizeFactor[i] * scalingFactor * state.GetForce((BeamDofs)i);
            Vector3 vector3 = basePointFactor * state.Coosys[numArray[i]];
            Point3 point3 = new Point3(state.BasePoint);
            point3.Add(vector3);
            point3List.Add(point3);
            if (fillCrossSectionForces)
            {
              // Vertices go in pairs, offset point then base point, so with count vertices the
              // previous pair sits at count-4, count-3 and the current pair at count-2, count-1.
              mesh.AddVertex(point3);
              mesh.AddVertex(state.BasePoint);
              // Undoing the Mz negation makes the colour follow the sign of the force itself when
              // the scales are positive; a zero offset takes the negative colour.
              if ((i == 5 ? -basePointFactor : basePointFactor) > 0.0)
              {
                mesh.AddVertexColor(this._colorsPos[i]);
                mesh.AddVertexColor(this._colorsPos[i]);
              }
              else
              {
                mesh.AddVertexColor(this._colorsNeg[i]);
                mesh.AddVertexColor(this._colorsNeg[i]);
              }
              if (flag)
                flag = false;
              else
              {
                int count = mesh.Vertices.Count;
                // A zero previous offset means its two vertices coincide, so the triangle previous
                // base, current base, current offset closes the strip, and nothing is drawn if
                // both are zero. A zero current offset gives a triangle from the previous pair and
                // the current base; otherwise a quad joins both pairs.
                if ((double) num2 == 0.0)
                {
                  if ((double) basePointFactor != 0.0)
                    mesh.AddFace(count - 3, count - 1, count - 2);
                }
                else if ((double) basePointFactor == 0.0)
                  mesh.AddFace(count - 4, count - 3, count - 1);
                else
                  mesh.AddFace(count - 4, count - 3, count - 1, count - 2);
              }
            }
            // Stored even when not filling, so the next sample always compares against the right
            // previous value.
            num2 = basePointFactor;
          }
          this._curves.Add(new PolyLine3(point3List));
        }
      }
      // Without filling only polylines are kept; an element whose components are all switched off
      // adds no mesh.
      if (!fillCrossSectionForces || mesh.Vertices.Count == 0)
        return;
      // Normals are computed once the faces of all components are in the mesh.
      mesh.ComputeNormals();
      mesh.Compact();
      this._meshes.Add(mesh);
    }
  }
}
