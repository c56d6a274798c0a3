using System;
#if (RHINO_5 || RHINO_6 || RHINO_7)
using System.Drawing;
#endif
using System.Collections.Generic;
using System.Windows.Forms;
using feb;

using Grasshopper.Kernel;

using Quadaria.GHopper.Utilities;
using Quadaria.Licenses;
using Quadaria.Utilities;

using Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Licenses {
    public class Component_License : GH_Component {
        public Component_License()
            : base("License (CyveBex)",
                "License",
                "Informs you about and lets you manage your current license. " +
                "Right-click on the icon and you can save your machine-id or load a license via the context menu.",
                CategoryName.name(),
                SubCategoryName.license()) {
            Hidden = true;
        }

        private string missing_quadaria_dll_msg = "Grasshopper can not find a suitable version of 'quadaria.dll'. " +
              "Check whether you use CyveBex 64bit with Rhino 5 64bit (it has 64 in its program name) and CyveBex 32 bit " +
              "with all other Rhino versions. Try to uninstall and reinstall Quadaria. If this does not help check out the " +
              "trouble shooting section of the manual.";

        #region IGH_Component Properties

        public override Guid ComponentGuid {
            get {
                return new Guid("{BC3C2CCD-8F49-491D-ADF9-5FC6C1B13351}");
            }
        }

        public override GH_Exposure Exposure {
            get {
                return GH_Exposure.primary;
            }
        }

        protected override System.Drawing.Bitmap Icon {
            get {
                return Properties.Resources.LicenceInformation;
            }
        }
        #endregion

        #region IGH_Component Methods
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.Register_StringParam(string.Empty, string.Empty, "Information regarding the license.");
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            List<GH_String> result = new List<GH_String>();
            result.Add(new GH_String("-----------"));
            result.Add(new GH_String(Quadaria.Licenses.License.version()));
            result.Add(new GH_String("for RHINO 7"));
            result.Add(new GH_String("-----------"));

            try {
                Quadaria.Licenses.License.getLicense(string.Empty, string.Empty).unload();
            } catch (TypeInitializationException) {
                System.Windows.Forms.MessageBox.Show(missing_quadaria_dll_msg);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, missing_quadaria_dll_msg);
                return;
            }

            LicenseValidation lic_val = Quadaria.Licenses.License.getLicense(string.Empty, string.Empty);
            if (lic_val.error_flg()) {
                result.Add(new GH_String(lic_val.error_msg()));
                result.Add(new GH_String("-----------"));
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, lic_val.error_msg());
            }

            string user = System.Text.Encoding.GetEncoding("UTF-8").GetString(lic_val.license_info().bluser_name().ToArray());
            string uemail = lic_val.license_info().user_email();
            LicenseType lictype = lic_val.license_info().license_type();
            string slictype = LicenseInfo.license_type_as_string(lictype);
            if (lictype == feb.LicenseType.lic_student) { slictype = "Educational"; }

            if ((lictype == feb.LicenseType.lic_not_required) && lic_val.license_info().for_commercial_use()) {
                slictype = "Cloud";
            }
            string sexpir_date = lic_val.license_info().expir_date_as_string();
            string sissue_date = lic_val.license_info().issue_date_as_string();
            bool for_commercial_use = (lictype == feb.LicenseType.lic_pro) || lic_val.license_info().for_commercial_use();

            result.Add(new GH_String("License type: " + slictype));
            if (!for_commercial_use) {
                result.Add(new GH_String("FOR NON-COMMERCIAL USE ONLY"));
            } else {
                result.Add(new GH_String("FOR COMMERCIAL USE"));
            }

            result.Add(new GH_String("Date of expiration: " + sexpir_date));
            if (lic_val.license_info().has_issue_date()) {
                result.Add(new GH_String("Date of issue: " + sissue_date));
            }
            result.Add(new GH_String("-----------"));

            if ((lictype == feb.LicenseType.lic_free) || (lictype == feb.LicenseType.lic_trial)) {
                string purchase_line = "In order to purchase a CyveBex license visit 'http://www.cyvebex.com'.";
                result.Add(new GH_String(purchase_line));
                result.Add(new GH_String("-----------"));
            } else {
                result.Add(new GH_String("Licensee:"));
                result.Add(new GH_String(user));
                if (uemail != string.Empty) {
                    result.Add(new GH_String("E-Mail: " + uemail));
                }
            }

            result.Add(new GH_String(" "));
            result.Add(new GH_String("Best regards,"));
            result.Add(new GH_String("your CyveBex-team"));

            DA.SetDataList(0, result);

            INIReader ir = INIReader.Instance();
            if (ir.warning != string.Empty) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ir.warning);
            }
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown iMenu) {
            Menu_AppendItem(iMenu, "Save machine-id file", saveMachineId, Properties.Resources.AssemblyInfo,true,false);
            Menu_AppendItem(iMenu, "Load license file", loadLicenseFile, Properties.Resources.AssemblyInfo,true,false);
        }
        #endregion



        private void saveMachineId(object sender, EventArgs e) {
            string file_name = string.Empty;
            int c = 0;

            try {
                c = 1;
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                c = 2;

                saveFileDialog1.Filter = "id files (*.id)|*.id|All files (*.*)|*.*";
                c = 3;
                saveFileDialog1.InitialDirectory = License.machineIDFilePath();
                c = 4;
                saveFileDialog1.Title = "Save id-file of your computer";
                c = 5;

                if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
                    c = 6;
                    file_name = saveFileDialog1.FileName;

                    c = 7;
                    LicenseValidation lic = LicenseValidation.instance();
                    lic.swigCMemOwn = false;
                    c = 8;
                    bool brc;
                    try {
                        brc = lic.save_machine_id(saveFileDialog1.FileName);
                    } catch {
                        brc = false;
                    }
                    c = 9;

                    if (brc) {
                        c = 10;
                        MessageBox.Show("The machine-id has been saved to '" + saveFileDialog1.FileName + "'");
                    } else {
                        c = 11;
                        MessageBox.Show("Could not save machine-id to '" + saveFileDialog1.FileName + "'. Is the target write protected? Do you have the necessary rights?");
                    }


                }
            } catch (TypeInitializationException) {
                System.Windows.Forms.MessageBox.Show(missing_quadaria_dll_msg);
            } catch (Exception ex) {
                MessageBox.Show("An exception occurred during saving the machine.id to '" + file_name + "' at step " + c.ToString() + ". \n Exception: '" + ex.Message + "'\n" + "I will save the machine.id-file to 'C:\\machine.id'.");

                LicenseValidation lic = LicenseValidation.instance();
                lic.swigCMemOwn = false;
                lic.save_machine_id("machine.id");
            }
        }

        private void loadLicenseFile(object sender, EventArgs e) {
            int c = 0;
            string license_file_name = string.Empty;
            try {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                c = 1;
                license_file_name = openFileDialog1.FileName;
                openFileDialog1.Filter = "lic files (*.lic)|*.lic|All files (*.*)|*.*";
                openFileDialog1.InitialDirectory = "C:";
                openFileDialog1.Title = "Load license file";

                c = 2;

                if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                    c = 3;
                    if (!System.IO.Directory.Exists(Quadaria.Licenses.License.licensePath())) {
                        c = 4;
                        System.Windows.Forms.MessageBox.Show("The default license directory '" + Quadaria.Licenses.License.licensePath() +
                            "' does not exist and thus I create it. Please search the CyveBex installation directory " +
                            "for the file 'public.key' and copy it to the new license directory. You can set the default license directory in 'quadaria.ini' which is located " +
                            "in the 'Quadaria'-folder. This file can be edited with any text editor");
                        c = 5;
                        System.IO.Directory.CreateDirectory(Quadaria.Licenses.License.licensePath());
                        c = 6;
                    }

                    if (!System.IO.File.Exists(openFileDialog1.FileName)) {
                        c = 7;
                        System.Windows.Forms.MessageBox.Show("The license-file '" + openFileDialog1.FileName + "' does not exist.");
                        c = 8;
                        return;
                    }

                    try {
                        System.IO.File.Copy(openFileDialog1.FileName, Quadaria.Licenses.License.licenseProFilePath(), true);
                        c = 9;
                    } catch (UnauthorizedAccessException UA_ex) {
                        System.Windows.Forms.MessageBox.Show(UA_ex.Message + "\nStart Rhino as an administrator and try again.");
                        c = 14;
                        return;
                    } catch (Exception ex) {
                        c = 10;
                        System.Windows.Forms.MessageBox.Show(ex.Message + "\nThe file '" + openFileDialog1.FileName + "' could not be copied to '" + Quadaria.Licenses.License.licenseProFilePath());
                        c = 11;
                        return;
                    }

                    System.Windows.Forms.MessageBox.Show("The license-file '" + openFileDialog1.FileName + "' has been successfully copied.");
                    c = 12;
                    ExpireSolution(true);
                    c = 13;
                }
            } catch (Exception ex) {
                MessageBox.Show("An exception occurred during loading the machine.id from '" + license_file_name + "' at step " + c.ToString() + ". \n Exception: '" + ex.Message + "'\n");
            }
        }
    }
}
