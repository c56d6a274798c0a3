/*
 * Declares an empty internal class in the GUI exporter namespace.
 */
namespace Quadaria.Exporters.GUI
{
  internal class NamespaceDoc
  {
  }
}
