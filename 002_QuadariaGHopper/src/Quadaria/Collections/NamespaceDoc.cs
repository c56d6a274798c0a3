/*
 * Declares the project's namespaces with empty bodies; none of them holds any members. The one
 * exception is Quadaria.GHopper.Licenses, which holds an empty internal class.
 */
namespace Quadaria.Collections {
}
namespace Quadaria.CrossSections {

}

namespace Quadaria.Elements {
}

namespace Quadaria.GHopper.CrossSections {
}

namespace Quadaria.GHopper.Elements {
}

namespace Quadaria.GHopper.Geometry {
}

namespace Quadaria.GHopper.Loads {
}


namespace Quadaria.GHopper.Models {
}

namespace Quadaria.GHopper.Opening {
}

namespace Quadaria.GHopper.UI {
}

namespace Quadaria.GHopper.Supports {
}

namespace Quadaria.GHopper.Utilities {
}

namespace Quadaria.GHopper.UIls {
}

namespace Quadaria.GHopper.Grammars {
}

namespace Quadaria.Geometry {
}

namespace Quadaria.Grammars {
}

namespace Quadaria.Loads {
}

namespace Quadaria.Models {
}

namespace Quadaria.Opening
{
}

namespace Quadaria.Supports {

}

namespace Quadaria.Utilities {
}

namespace Quadaria.UI {
}

namespace Quadaria.Licenses {
}

namespace Quadaria.GHopper.Licenses {
    /// <summary>
    /// A class named NamespaceDoc is the convention documentation generators such as Sandcastle use
    /// to attach a summary to its namespace.
    /// </summary>
    internal class NamespaceDoc {
    }
}

namespace Quadaria.Results
{
}

namespace Quadaria.GHopper.Results
{
}
