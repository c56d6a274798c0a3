/*
 * Declares an empty internal class in the Quadaria.GHopper.Results namespace.
 */
namespace Quadaria.GHopper.Results
{
    internal class NamespaceDoc
    {
    }
}
