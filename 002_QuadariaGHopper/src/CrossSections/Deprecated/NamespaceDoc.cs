/*
 * Declares the Deprecated cross-section namespace with an empty internal class.
 */
namespace Quadaria.GHopper.CrossSections.Deprecated
{
    internal class NamespaceDoc
    {
    }
}
