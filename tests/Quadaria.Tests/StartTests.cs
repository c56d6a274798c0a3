using System.Linq;
using Grasshopper.Kernel;
using Xunit;

namespace Quadaria.Tests
{
    // The start: the host reads the assembly info, runs the priority classes and creates every component.
    public class StartTests
    {
        [Fact]
        public void PluginLoadsAndEveryComponentIsCreated()
        {
            var info = (GH_AssemblyInfo)System.Activator.CreateInstance(Host.Plugin.GetTypes().First(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t)));
            Assert.Equal("CyveBex", info.Name);
            Assert.StartsWith("Quadaria3D", info.Version);
            var components = Host.ComponentTypes.Select(t => (GH_Component)System.Activator.CreateInstance(t)).ToList();
            // Every component class of the plug-in, current and older versions.
            Assert.Equal(118, components.Count);
            Assert.Equal(components.Count, components.Select(c => c.ComponentGuid).Distinct().Count());
        }
    }
}
