/*
 * Runs while Grasshopper loads this assembly, before any component is built, and only warns the
 * user about conflicting installs. It checks each loaded Grasshopper library against one fixed
 * assembly GUID, then checks two fixed drive paths for a separately installed native library. Each
 * hit shows a modal warning box. Any exception is swallowed, and loading always continues.
 */
using System.IO;
using Grasshopper;
using Grasshopper.Kernel;

namespace Quadaria.GHopper.Licenses {
    public class CompatibilityChecks : Grasshopper.Kernel.GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            // Compared with GH_AssemblyInfo.Id, so it must match the Id that the conflicting
            // library reports.
            System.Guid oldK3dPluguidGuid = new System.Guid("F5801884-25D9-43DA-1E38-333DFA0BDC8C");
            // Failures while reading the library list or showing a dialog are ignored, so a broken
            // check never stops Grasshopper from loading.
            try
            {
                // One warning box appears for each matching library, so a duplicate load gives two
                // boxes.
                foreach (GH_AssemblyInfo ai in Instances.ComponentServer.Libraries)
                {
                    if (oldK3dPluguidGuid == ai.Id)
                    {
                        Eto.Forms.MessageBox.Show(
                            "Please remove the old version of CyveBex (<1.3.3) " +
                            "due to incompatibility with CyveBex 2.2.0 and upwards.",
                            "CyveBex compatibility problem",
                            Eto.Forms.MessageBoxButtons.OK,
                            Eto.Forms.MessageBoxType.Warning);
                    }

                }
         
                // A file at either of the two paths triggers the warning, and both paths are
                // always probed.
                if ((File.Exists(@"C:\Program Files\Rhino 7\Plug-ins\Quadaria\quadaria.dll") |
                     File.Exists(@"D:\Program Files\Rhino 7\Plug-ins\Quadaria\quadaria.dll")))
                {
                    Eto.Forms.MessageBox.Show(
                        "Please uninstall the version of CyveBex which was installed " +
                        "using the Windows msi-installer. It is incompatible with installations via the YAK package manager.",
                        "CyveBex compatibility problem",
                        Eto.Forms.MessageBoxButtons.OK,
                        Eto.Forms.MessageBoxType.Warning);
                }
            }
            catch (System.Exception) { }

            // Proceed is returned even after a warning; the warnings only inform and never block
            // loading.
            return GH_LoadingInstruction.Proceed;
        }
    }
}
