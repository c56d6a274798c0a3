/*
 * Runs at assembly load and gates the plugin on acceptance of a disclaimer. If the agreement file
 * under ProgramData already exists, loading proceeds at once. Otherwise a modal dialog shows the
 * disclaimer, and acceptance creates that file with the disclaimer text. Declining returns Abort,
 * which stops the assembly from loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;


using Quadaria.Models;


namespace Quadaria.GHopper.Licenses {
    public class Disclaimer : Grasshopper.Kernel.GH_AssemblyPriority {
        public override GH_LoadingInstruction PriorityLoad() {
            
            String commonAp = Path.Combine(@"C:\", "ProgramData", "CyveBex");
            String agreeFile = Path.Combine(commonAp, "LicenceAgreement.txt");

            // The file's presence alone counts as acceptance; its contents are not checked.
            if (File.Exists(agreeFile))
                return GH_LoadingInstruction.Proceed;

            Quadaria.src._Grasshopper.Licenses.FormDisclaimer dlg = new
                Quadaria.src._Grasshopper.Licenses.FormDisclaimer { richTextBox1 =
                    { Rtf = Quadaria.Properties.Resources.DisclaimerRtf } };

            // Blocks until the user closes the dialog. Only the checkbox state decides the
            // outcome.
            dlg.ShowDialog();
            if (dlg.checkBox_accept.Checked) {
                if (!Directory.Exists(commonAp))
                    Directory.CreateDirectory(commonAp);
                FileInfo logfilefi = new FileInfo(agreeFile);
                // Rechecks the file after the dialog and does not write to a file that appeared
                // meanwhile.
                if (logfilefi.Exists)
                    return GH_LoadingInstruction.Proceed;
                // Disposing the stream releases the file handle before AppendAllLines opens the
                // same file.
                logfilefi.Create().Dispose();

                File.AppendAllLines(agreeFile,
                    new List<String> { Quadaria.Properties.Resources.DisclaimerTxt });
                return GH_LoadingInstruction.Proceed;
            }
            return GH_LoadingInstruction.Abort;
        }
    }
}
