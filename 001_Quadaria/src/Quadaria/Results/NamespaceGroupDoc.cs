using Quadaria.Utilities;

namespace Quadaria.Results
{
    /// <summary>
    /// The attribute supplies the namespace group title and description.
    /// </summary>
    // [NamespaceDoc("Results", "Utility representing internal forces and deflections")]
    class NamespaceGroupDoc
    {
    }
}
