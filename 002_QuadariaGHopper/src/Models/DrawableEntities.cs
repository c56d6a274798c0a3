// What the beam and shell views draw; the values are stored as integers in the saved preferences.
namespace Quadaria.GHopper.Models
{
    public enum DrawableBeamEntity
    {
        None,
        CrossSection,
        ColoredCrossSectionStressBased,
        ColoredCrossSectionUtilizationBased,
        ColoredCrossSectionDisplacementBased
    }

    public enum DrawableShellEntity
    {
        None,
        CrossSection,
        CrossSectionThicknessColored,
        ElementsDisplacementColored,
        ElementsUtilizationColored,
        ElementsMaxPrincipalStressColored,
        ElementsMinPrincipalStressColored,
        ElementsVonMisesStressColored
    }
}
