/*
 * Empty internal class with no members, state or behavior.
 */
namespace Quadaria.GHopper.Models
{
  internal class NamespaceDoc
  {
  }
}
