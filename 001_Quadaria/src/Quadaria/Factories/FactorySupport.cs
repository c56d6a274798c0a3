// Factory for supports, kept by the Toolkit; it holds no members.
namespace Quadaria.Factories
{
    public class FactorySupport
    {
    }
}
