/*
 * Empty class with no members, declared in the deprecated loads namespace.
 */
using System.Xml.Serialization;
namespace Quadaria.GHopper.Loads.Deprecated
{
    class NamespaceDoc
    {
    }
}
