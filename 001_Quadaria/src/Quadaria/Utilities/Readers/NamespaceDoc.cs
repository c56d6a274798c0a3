/*
 * An empty class in the Readers namespace, with no members or behaviour.
 */
namespace Quadaria.Utilities.Readers
{
  class NamespaceDoc
  {
  }
}
