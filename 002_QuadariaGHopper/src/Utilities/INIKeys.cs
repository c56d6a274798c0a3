// Names of INI entries written as constants by the plug-in.
namespace Quadaria.GHopper.Utilities
{
    public static class INIKeys
    {
        public const string shell_cross_section_color = "shell_cross_section_color";
    }
}
