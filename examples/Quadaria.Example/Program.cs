/*
 * Returns 1 when a priority class aborts or throws, 0 after a solve. Components are picked by
 * nickname and fed persistent data and connections, then every warning and error of the six used
 * components is printed, followed by each Assemble output except the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace Quadaria.Example
{
    /// <summary>
    /// Does the host's part: loads the plug-in, reads its assembly info, runs its priority classes,
    /// creates every component by reflection, then wires and solves one definition.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // The plug-in DLL has to sit next to this executable; LoadFrom throws if it is
            // missing.
            Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuadariaGHopper.dll"));
            // GetConstructor with EmptyTypes finds only a public parameterless constructor, so
            // types without one are never instantiated below.
            Type[] types = plugin.GetTypes().Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToArray();

            // First throws if the plug-in has no assembly info type.
            var info = (GH_AssemblyInfo)Activator.CreateInstance(types.First(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t)));
            Console.WriteLine($"{info.Name} {info.Version}, licence: {info.License}");

            foreach (Type t in types.Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t)))
            {
                GH_LoadingInstruction instruction;
                try { instruction = ((GH_AssemblyPriority)Activator.CreateInstance(t)).PriorityLoad(); }
                catch (Exception e) { Console.WriteLine($"{t.Name}: {e.GetBaseException().Message}"); instruction = GH_LoadingInstruction.Abort; }
                if (instruction == GH_LoadingInstruction.Abort)
                {
                    Console.WriteLine($"Loading aborted by {t.FullName}.");
                    return 1;
                }
            }

            // Every concrete component is constructed; a constructor that throws ends Main with
            // that exception.
            List<GH_Component> components = types.Where(t => typeof(GH_Component).IsAssignableFrom(t))
                .Select(t => (GH_Component)Activator.CreateInstance(t)).ToList();
            Console.WriteLine($"{components.Count} components created.");
            // Hidden components are skipped so a hidden one sharing a nickname is never picked; no
            // match throws.
            GH_Component Find(string nick) => components.First(c => c.NickName == nick && c.Exposure != GH_Exposure.hidden);

            // Two lines of 4 m, a fixed support at the origin and a point load at the free end.
            var lines = new Param_Line();
            lines.SetPersistentData(new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)), new Line(new Point3d(4, 0, 0), new Point3d(8, 0, 0)));
            GH_Component lineToBeam = Find("LineToBeam");
            lineToBeam.Params.Input[0].AddSource(lines);

            GH_Component support = Find("Support");
            Set(support, 0, new Point3d(0, 0, 0));
            Set(support, 1, true, true, true, true, true, true);

            GH_Component load = Find("Loads");
            Switch(load, "Point");
            Set(load, 0, new Vector3d(0, 0, -10));
            Set(load, 3, new Point3d(8, 0, 0));

            GH_Component material = Find("MatSelect");
            Set(material, 1, "S235");

            GH_Component crosec = Find("Cross Section");
            Switch(crosec, "Box");
            // The same material output feeds both this input and Assemble's input 5.
            crosec.Params.Input[4].AddSource(material.Params.Output[0]);

            GH_Component assemble = Find("Assemble");
            assemble.Params.Input[1].AddSource(lineToBeam.Params.Output[0]);
            assemble.Params.Input[2].AddSource(support.Params.Output[0]);
            assemble.Params.Input[3].AddSource(load.Params.Output[0]);
            assemble.Params.Input[4].AddSource(crosec.Params.Output[0]);
            assemble.Params.Input[5].AddSource(material.Params.Output[0]);
            assemble.ExpireSolution(true);

            foreach (GH_Component c in new[] { lineToBeam, support, load, material, crosec, assemble })
                foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Error })
                    foreach (string m in c.RuntimeMessages(level))
                        Console.WriteLine($"{c.NickName} {level}: {m}");
            // The first output is left out of the printout.
            foreach (IGH_Param output in assemble.Params.Output.Skip(1))
                Console.WriteLine($"{output.Name}: {string.Join(", ", output.VolatileData.AllData(true))}");
            return 0;
        }

        private static void Set(GH_Component c, int input, params object[] values)
        {
            IGH_Param p = c.Params.Input[input];
            // SetPersistentData is looked up on the concrete parameter type because IGH_Param does
            // not offer it; wrapping values in a further array passes them as the single params
            // argument instead of spreading them over several.
            p.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) }).Invoke(p, new object[] { values });
        }

        private static void Switch(GH_Component c, string unit)
        {
            // Looked up by name; a component without a public SwitchUnit gives null here and the
            // call throws NullReferenceException.
            c.GetType().GetMethod("SwitchUnit").Invoke(c, new object[] { unit });
        }
    }
}
