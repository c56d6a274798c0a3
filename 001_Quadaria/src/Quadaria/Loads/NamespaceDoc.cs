/*
 * Declares an empty internal class with no members in Quadaria.Loads.
 */
namespace Quadaria.Loads
{
  class NamespaceDoc
  {
  }
}
