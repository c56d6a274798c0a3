namespace Quadaria.Factories
{
    /// <summary>
    /// Factory for parts, kept by the Toolkit; it holds no members.
    /// </summary>
    public class FactoryPart
    {
    }
}
