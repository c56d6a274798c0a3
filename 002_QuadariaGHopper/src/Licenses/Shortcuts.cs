/*
 * Runs at assembly load and writes a Windows shortcut file under ProgramData that points at the
 * plugin's data folder. The shortcut is created through the COM class with the given CLSID, cast
 * to the WSH shell interface. Any failure is printed to the Rhino command line, and loading always
 * proceeds.
 */
using System;
using System.IO;
using Rhino;
using Grasshopper;
using Grasshopper.Kernel;
using Quadaria.Utilities;
using IWshRuntimeLibrary;
using System.Runtime.InteropServices;

namespace Quadaria.GHopper.Licenses {
    public class Shortcuts : Grasshopper.Kernel.GH_AssemblyPriority {
        public override GH_LoadingInstruction PriorityLoad() {

            try
            {
                Type t = Type.GetTypeFromCLSID
                (new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
                // Late binding through the CLSID creates the COM object at runtime, and the cast
                // then gives typed access.
                WshShell wsh = (WshShell)Activator.CreateInstance(t);
                String commonAp = Path.Combine(@"C:\", "ProgramData", "CyveBex", "CyveBex.lnk");
                String targetPathQuadariaFolder = Path.Combine(Utils.PluginPath(), Utils.quadariaDir());
                var lnkQuadariaFolder = (IWshShortcut)wsh.CreateShortcut(commonAp);
                lnkQuadariaFolder.Description = "Link to CyveBex-folder";
                lnkQuadariaFolder.TargetPath = targetPathQuadariaFolder;
                // Save writes the .lnk file to the path passed to CreateShortcut.
                lnkQuadariaFolder.Save();
            }
            catch (Exception e)
            {
                RhinoApp.WriteLine("Could not set shortcuts in " + @"C:\ProgramData\Quadaria\" + ":");
                RhinoApp.WriteLine(e.Message);
            }

            

            return GH_LoadingInstruction.Proceed;
        }
    }
}
