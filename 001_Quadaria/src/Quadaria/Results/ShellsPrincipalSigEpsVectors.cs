/*
 * A visitor that gathers principal stress or strain vectors for the triangles of visible, active
 * membranes and shells at one layer and relative height. VisitSurface appends one entry per
 * triangle to five parallel protected lists. The result method runs after visiting and returns
 * only the entries whose combined vector length reaches a cut-off taken from the render range
 * setting. Derived classes append to the same lists, so index j always refers to the same triangle
 * in every list.
 */
using System.Linq;
using System.Collections.Generic;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;

namespace Quadaria.Results
{
  /// <summary>
  /// Determines the surface stress or strain vectors for shells or membranes.
  /// </summary>
  public class ShellsPrincipalSigEpsVectors : ModelElementVisitor
  {
    protected LCSuperPosition _lcSuperImp;
    protected feb.SurfaceResultTag _res_tag;
    /// <summary>
    /// This is the relative height passed to elementSigEps when stress or strain is sampled.
    /// </summary>
    protected double _z_rel;
    private readonly int _layer_ind;

    /// <summary>
    /// These parallel lists grow across all visited surfaces and are never cleared in this code.
    /// </summary>
    protected List<Point3> _origin = new List<Point3>();
    protected List<double> _val1 = new List<double>();
    protected List<double> _val2 = new List<double>();
    protected List<Vector3> _vec1 = new List<Vector3>();
    protected List<Vector3> _vec2 = new List<Vector3>();


    /// <summary>
    /// Visitor for querying the principal strain or stress directions.   
    /// </summary>
    /// <param name="tag">Result identifier: eps or sig</param>
    public ShellsPrincipalSigEpsVectors(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      feb.SurfaceResultTag tag, double z_rel) : base(model)
    {
      _res_tag = tag;
      _z_rel = z_rel;
      _layer_ind = layer_ind;
      _lcSuperImp = lcSuperImp;
    }

    /// <summary>
    /// Directed (positive values) principal sig or eps vectors.
    /// </summary>
    public virtual void result(out IList<Point3> origin, out IList<Vector3> vec1, out IList<Vector3> vec2,
      out IList<double> val1, out IList<double> val2)
    {
      origin = new List<Point3>();
      vec1 = new List<Vector3>();
      vec2 = new List<Vector3>();
      val1 = new List<double>();
      val2 = new List<double>();

      // Returning early leaves the outputs empty and keeps vecLen[ind] from indexing an empty
      // list.
      if (_origin.Count == 0) return;

      List<double> vecLen = new List<double>();
      for (int i = 0; i < _origin.Count; i++)
      {
        vecLen.Add((_vec1[i] + _vec2[i]).Length);
      }

      vecLen.Sort();
      // UpperLimit is read as a percentage and must stay within 0 to 100 to keep ind inside the
      // sorted list. With 100, ind is 0, the cut-off is the shortest length, and every result is
      // kept.
      int ind = (int) System.Math.Round((1 - _model.dp.basic.resRenderRange.UpperLimit / 100) *
                                        (_origin.Count() - 1));

      // The slight reduction ensures that the comparison below, which recomputes the same sums,
      // keeps elements whose length equals the cut-off.
      double reslim = vecLen[ind] * 0.99999999;

        for (int j = 0; j < _origin.Count; j++)
      {
        if ((_vec1[j] + _vec2[j]).Length >= reslim)
        {
          origin.Add(_origin[j]);
          vec1.Add(_vec1[j]);
          vec2.Add(_vec2[j]);
          val1.Add(_val1[j]);
          val2.Add(_val2[j]);
        }
      }
    }


    public override void VisitMembrane(ModelMembrane membrane)
    {
      VisitSurface(membrane);
    }


    public override void VisitShell(ModelShell shell)
    {
      VisitSurface(shell);
    }


    protected void VisitSurface(ModelMembrane surf)
    {
      // Is there any visualization needed?
      if (!surf.is_visible || !surf.IsActive) return;
      // The layer index is checked against the layers of the first element cross-section. The cast
      // requires the surface's cross-section to be a CroSec_Shell.
      if (_layer_ind < 0 || _layer_ind >= ((CroSec_Shell)surf.crosec).elem_crosecs[0].layers.Count) return;

      feb.ShellMesh sh = _model.febmodel.triMesh(surf.fe_id);
      feb.VectSurface3DSigEps sigEps =
        sh.elementSigEps(_model.febmodel, _z_rel, _lcSuperImp.lcFactors(_model, 1.0), _layer_ind);

      // This factor converts internal values to display units: strain units for epsPrinc and the
      // kN_cm2 stress unit for any other tag.
      double fact;
      if (_res_tag == feb.SurfaceResultTag.epsPrinc)
        fact = UnitsConversionFactory.Conv().mystrain().toUnit(1);
      else
        fact = UnitsConversionFactory.Conv().kN_cm2().toUnit(1);

      for (int j = 0; j < sh.numberOfElems(); j++)
      {
        feb.CooSys element_loc = sh.elem(j).coosys();
        feb.CooSys displ_loc;
        Point3 origin;
        surf.dispLocalCoordinateSystem(sh.elem(j), out displ_loc, out origin, _model);

        // Principal tensor values:
        feb.Vec3d v;
        if (_res_tag == feb.SurfaceResultTag.epsPrinc)
          v = sigEps[j].eps_princ();
        else
          v = sigEps[j].sig_princ();
        
        // Principal orientation
        feb.Vec3d t = new feb.Vec3d(0, 0, v.z());
        // The rotated displacement system gives the drawn directions. The rotated element system
        // is used only for the sign test below.
        feb.CooSys co = displ_loc.rotated(t);
        feb.CooSys elo = element_loc.rotated(t);

        // Scaling
        double scale1 = v.x() * fact;
        var co_axis0 = co.axis(0);
        var elo_axis0 = elo.axis(0);

        Vector3 vec1 = new Vector3(co_axis0) * scale1;
        double scale2 = v.y() * fact;
        var co_axis1 = co.axis(1);
        var elo_axis1 = elo.axis(1);

        Vector3 vec2 = new Vector3(co_axis1) * scale2;

        // Directioning. Try to direct each vector towards the global displacements. 
        Vector3 disp = surf.meanDisp(sh.elem(j), _model);

        // The sign test uses the element's own rotated axes rather than vec1 and vec2 themselves.
        if ((disp * new Vector3(elo_axis0)) < 0) vec1.Reverse();
        if ((disp * new Vector3(elo_axis1)) < 0) vec2.Reverse();

        // The values keep their sign even when their vector has been reversed.
        _origin.Add(origin);
        _vec1.Add(vec1);
        _vec2.Add(vec2);
        _val1.Add(scale1);
        _val2.Add(scale2);
      }
    }
  }
}
