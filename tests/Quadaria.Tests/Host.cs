using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;

namespace Quadaria.Tests
{
    // The host's part for the tests: the plug-in loaded as the host loads it (assembly info, priority
    // classes after the disclaimer was accepted), components created by reflection and wired.
    public static class Host
    {
        public static readonly Assembly Plugin = Load();

        private static Assembly Load()
        {
            // Accepting the disclaimer writes this file; the tests start from the accepted state.
            string agreed = Path.Combine(@"C:\", "ProgramData", "CyveBex");
            Directory.CreateDirectory(agreed);
            File.WriteAllText(Path.Combine(agreed, "LicenceAgreement.txt"), "accepted");
            Assembly a = typeof(Quadaria.GHopper.Licenses.Disclaimer).Assembly;
            foreach (Type t in a.GetTypes().Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t) && !t.IsAbstract))
                if (((GH_AssemblyPriority)Activator.CreateInstance(t)).PriorityLoad() == GH_LoadingInstruction.Abort)
                    throw new InvalidOperationException(t.FullName + " aborted the load");
            return a;
        }

        public static IEnumerable<Type> ComponentTypes =>
            Plugin.GetTypes().Where(t => typeof(GH_Component).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);

        // A current (not hidden) component by its nick name, with the given unit chosen.
        public static GH_Component Create(string nick, string unit = null)
        {
            GH_Component c = ComponentTypes.Select(t => (GH_Component)Activator.CreateInstance(t))
                .First(x => x.NickName == nick && x.Exposure != GH_Exposure.hidden);
            if (unit != null)
                c.GetType().GetMethod("SwitchUnit").Invoke(c, new object[] { unit });
            return c;
        }

        public static GH_Component Set(this GH_Component c, string input, params object[] values)
        {
            IGH_Param p = Input(c, input);
            p.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) }).Invoke(p, new object[] { values });
            return c;
        }

        public static GH_Component Wire(this GH_Component c, string input, GH_Component source, int output = 0)
        {
            Input(c, input).AddSource(source.Params.Output[output]);
            return c;
        }

        public static IGH_Param Input(GH_Component c, string nick) => c.Params.Input.First(p => p.NickName == nick);

        // Solves the component (and its sources) and returns the values of an output.
        public static List<object> Out(this GH_Component c, string nick)
        {
            c.ExpireSolution(true);
            return c.Params.Output.First(p => p.NickName == nick).VolatileData.AllData(true)
                .Select(g => g.ScriptVariable()).ToList();
        }

        public static IList<string> Messages(this GH_Component c, GH_RuntimeMessageLevel level) => c.RuntimeMessages(level);
    }
}
