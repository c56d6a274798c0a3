/*
 * Declares an empty public class in the factories namespace.
 */
using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.Loads;

namespace Quadaria.Factories
{
    public class FactoryUtilities
    {
    }
}
