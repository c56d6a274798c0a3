/*
 * Collects, for each triangle of every visible and active membrane or shell, an origin and two
 * principal vectors of the surface resultant chosen by tag. It appends these to the parallel lists
 * of ShellsPrincipalSigEpsVectors and relies on that class's result method for filtering. No unit
 * conversion factor is applied to the values.
 */
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;

namespace Quadaria.Results
{
  /// <summary>
  /// Determines the surface internal forces (resultants) vectors for shells or membranes.
  /// </summary>
  /// <param name="tag">Result identifier: nRes, mRes, vRes</param>
  public class ShellsPrincipalResultantsVectors : ShellsPrincipalSigEpsVectors
  {
    /// <summary>
    /// The base is always constructed with z_rel 0, and this class's VisitSurface does not read it.
    /// </summary>
    public ShellsPrincipalResultantsVectors(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      feb.SurfaceResultTag tag)
      : base(model, lcSuperImp, layer_ind, tag, 0) { }


    public override void VisitMembrane(ModelMembrane membrane)
    {
      VisitSurface(membrane);
    }


    public override void VisitShell(ModelShell shell)
    {
      VisitSurface(shell);
    }


    /// <summary>
    /// This method has the same name as the base method, so it hides it; the VisitMembrane and
    /// VisitShell overrides here call this version.
    /// </summary>
    protected void VisitSurface(ModelMembrane surf)
    {
      // Is there any visualization needed?
      if (!surf.is_visible || !surf.IsActive) return;

      feb.ShellMesh sh = _model.febmodel.triMesh(surf.fe_id);
      feb.VectSurface3DResultants resVec =
        sh.elementResultants(_model.febmodel, _lcSuperImp.lcFactors(_model, 1));

      for (int j = 0; j < sh.numberOfElems(); j++)
      {
        // PrincipalResultants
        feb.CooSys cs;
        Point3 origin;
        surf.dispLocalCoordinateSystem(sh.elem(j), out cs, out origin, _model);

        // Principal tensor values:
        feb.Vec3d v;
        // For nRes and mRes the principal values are in x and y and the angle is in z. Any other
        // tag falls through to the shear vector V.
        if (_res_tag == feb.SurfaceResultTag.nRes)
          v = resVec[j].N().princ();
        else if (_res_tag == feb.SurfaceResultTag.mRes)
          v = resVec[j].M().princ();
        else
          v = resVec[j].V();

        // Principal orientation
        feb.Vec3d t = new feb.Vec3d(0, 0, v.z());
        // Rotating the displacement-based local system about its z axis by v.z aligns axis 0 and
        // axis 1 with the two principal directions.
        feb.CooSys co = cs.rotated(t);

        // Scaling
        double scale1 = v.x();
        Vector3 vec1 = new Vector3(co.axis(0).x(), co.axis(0).y(), co.axis(0).z()) * scale1;
        double scale2 = v.y();
        Vector3 vec2 = new Vector3(co.axis(1).x(), co.axis(1).y(), co.axis(1).z()) * scale2;

        // Directioning. Try to direct each vector towards the global displacements. 
        Vector3 disp = surf.meanDisp(sh.elem(j), _model);

        // A vector whose dot product with the element's mean displacement is negative is flipped.
        // The stored values scale1 and scale2 keep their sign.
        if ((disp * vec1) < 0) vec1.Reverse();
        if ((disp * vec2) < 0) vec2.Reverse();

        _origin.Add(origin);
        _vec1.Add(vec1);
        _vec2.Add(vec2);
        _val1.Add(scale1);
        _val2.Add(scale2);
      }
    }
  }
}
