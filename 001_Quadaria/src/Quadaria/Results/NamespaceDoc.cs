/*
 * Declares an empty internal class inside the results namespace.
 */
namespace Quadaria.Results
{
    internal class NamespaceDoc
    {
    }
}
