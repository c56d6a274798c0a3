namespace Quadaria.GHopper.Models
{
    /// <summary>
    /// What the beam and shell views draw; the values are stored as integers in the saved preferences.
    /// </summary>
    public enum DrawableBeamEntity
    {
        None = -1,
        CrossSection = 0,
        ColoredCrossSectionStressBased = 1,
        ColoredCrossSectionUtilizationBased = 2,
        ColoredCrossSectionDisplacementBased = 3
    }

    public enum DrawableShellEntity
    {
        None = -1,
        CrossSection = 0,
        CrossSectionThicknessColored = 1,
        ElementsUtilizationColored = 2,
        ElementsDisplacementColored = 3,
        ElementsMaxPrincipalStressColored = 4,
        ElementsMinPrincipalStressColored = 5,
        ElementsVonMisesStressColored = 6
    }
}
