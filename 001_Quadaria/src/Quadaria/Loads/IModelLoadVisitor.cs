/*
 * Visitor over the model's load kinds, with one Visit method per load type, each taking the load
 * and a caller-supplied argument of type T.
 */
using Quadaria.Geometry;
using Quadaria.Loads.Beam;
using Quadaria.Results;
using Newtonsoft.Json;

namespace Quadaria.Loads
{
  /// <summary>
  /// Every method returns void, unlike IModelElementVisitor, so any result must be gathered through
  /// the argument or the visitor's own state.
  /// </summary>
  public interface IModelLoadVisitor<T>
  {
    // Beam loads
    void VisitPointLoad(PointLoad l, T arg);
    void VisitConcentratedForce(ConcentratedForce l, T arg);
    /// <summary>
    /// The polylinear visits receive DistributedForce and DistributedMoment objects.
    /// </summary>
    void VisitPolylinearForce(DistributedForce l, T arg);
    void VisitConcentratedMoment(ConcentratedMoment l, T arg);
    void VisitPolylinearMoment(DistributedMoment l, T arg);
    void VisitTemperatureLoad(TemperatureLoad l, T arg);
    void VisitImperfectionLoad(Imperfection l, T arg);

    // FEM loads
    void VisitGravityLoad(GravityLoad l, T arg);
    void VisitPointMassLoad(PointMass l, T arg);
    void VisitLoadCaseCombination(LoadCaseCombination l, T arg);
    void VisitStrainLoad(StrainLoad l, T arg);
    void VisitMeshPointLoad(Mesh_PointLoad l, T arg);
    void VisitMeshLoad(MeshLoad l, T arg);
    void VisitMeshUniformDistLoad(Mesh_UniformlyDistLoad l, T arg);
    void OLD_VisitUniformDistLoad(Beam.UniformlyDistLoad_OLD l, T arg);

    void VisitTranslationalGap(TranslationalGap l, T arg);
    void VisitRotationalGap(RotationalGap l, T arg);
  }
}
