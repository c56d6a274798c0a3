/*
 * Holds an empty internal class that has only a parameterless constructor.
 */
namespace Quadaria.GHopper.Models.Deprecated
{
    internal class NamespaceDoc
    {

        public NamespaceDoc()
        {
        }
    }
}
