namespace Quadaria.Factories
{
    /// <summary>
    /// Factory for supports, kept by the Toolkit; it holds no members.
    /// </summary>
    public class FactorySupport
    {
    }
}
