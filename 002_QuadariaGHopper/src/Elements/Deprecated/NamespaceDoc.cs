/*
 * Empty internal class declared in the deprecated elements namespace.
 */
namespace Quadaria.GHopper.Elements.Deprecated
{
    internal class NamespaceDoc
    {
    }
}
