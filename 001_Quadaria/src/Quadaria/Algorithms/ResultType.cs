namespace Quadaria.Algorithms
{
    /// <summary>
    /// Kinds of results a model holds per load case; the name is stored in Model.result_type.
    /// </summary>
    public enum ResultType
    {
        LoadCase,
        LoadInc,
        EigenMode,
        BucklingMode,
        VibeMode
    }
}
