// Kinds of results a model holds per load case; the name is stored in Model.result_type.
namespace Quadaria.Algorithms
{
    public enum ResultType
    {
        LoadCase,
        LoadInc,
        EigenMode,
        BucklingMode,
        VibeMode
    }
}
