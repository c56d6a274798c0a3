/*
 * Parameter interval with settable ends T0 and T1, plus Min, Max and Length.
 */
namespace Quadaria.Geometry
{
  public interface IInterval
  {
    double Min { get; }
    double Max { get; }
    double Length { get; }
    double T0 { get; set; }
    double T1 { get; set; }
    double this[int index] { get; set; }
    bool IncludesParameter(double t);
  }
}
