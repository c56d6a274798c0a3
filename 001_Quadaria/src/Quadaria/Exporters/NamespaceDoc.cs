namespace Quadaria.Exporters
{
  /// <summary>
  /// Quadaria exports model data either to DSTV/STEP format 
  /// (see http://www.dstv.com/dstvortho/STEP.htm) or GH structure format.
  /// </summary>
  internal class NamespaceDoc
  {
  }
}
