namespace Quadaria.GHopper.Algorithms
{
    /// <summary>
    /// This class only exists to provide the namespace summary for Sandcastle. 
    /// </summary>
    class NamespaceDoc
    {
    }
}
