/*
 * Supplies the category text under which these components are registered.
 */
namespace Quadaria.GHopper.Utilities
{
    public class CategoryName
    {
        public static string name()
        {
            return "CyveBex";
        }
    }
}
