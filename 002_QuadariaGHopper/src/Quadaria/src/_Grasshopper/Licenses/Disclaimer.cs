/*
 * Registers an icon and a symbol character for the "CyveBex" ribbon category when the assembly
 * loads. It also defines a topmost fixed-size disclaimer dialog whose text, layout and captions
 * come from form resources. The dialog's OK button is usable only while the accept checkbox is
 * ticked.
 */
using System.Windows.Forms;
using static Grasshopper.Instances;
using Grasshopper.Kernel;
using Quadaria.Properties;

namespace Quadaria.src._Grasshopper.Licenses
{
  // ReSharper disable once UnusedMember.Global
  public class Disclaimer : GH_AssemblyPriority
  {
    /// <summary>
    /// Runs before components load. The icon and symbol attach to the category named "CyveBex".
    /// Continue lets plugin loading proceed.
    /// </summary>
    public override GH_LoadingInstruction PriorityLoad()
    {
      ComponentServer.AddCategoryIcon("CyveBex", Resources.AssemblyInfo);
      ComponentServer.AddCategorySymbolName("CyveBex", 'K');
      return GH_LoadingInstruction.Proceed;
    }
  }

  public class FormDisclaimer : Form
  {
    private System.ComponentModel.IContainer components;

    public FormDisclaimer()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Keeps the OK button's enabled state equal to the checkbox, so OK can be pressed only after
    /// accepting.
    /// </summary>
    private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
    {
      buttonOK.Enabled = checkBox_accept.Checked;
    }

    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Closes the form the same way OK does; checkBox_accept is public, so its state can be read
    /// after the form closes.
    /// </summary>
    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDisclaimer));
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.checkBox_accept = new System.Windows.Forms.CheckBox();
      this.richTextBox1 = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // checkBox_accept
      // 
      resources.ApplyResources(this.checkBox_accept, "checkBox_accept");
      this.checkBox_accept.Name = "checkBox_accept";
      this.checkBox_accept.UseVisualStyleBackColor = true;
      this.checkBox_accept.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
      // 
      // richTextBox1
      // 
      this.richTextBox1.AcceptsTab = true;
      this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
      resources.ApplyResources(this.richTextBox1, "richTextBox1");
      this.richTextBox1.Name = "richTextBox1";
      // 
      // FormDisclaimer
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
      this.Controls.Add(this.richTextBox1);
      this.Controls.Add(this.checkBox_accept);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormDisclaimer";
      this.TopMost = true;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// These controls are created in InitializeComponent, and the constructor calls that method, so
    /// they are set once the form is constructed.
    /// </summary>
    public CheckBox checkBox_accept;
    public RichTextBox richTextBox1;
    private Button buttonOK;
    private Button buttonCancel;
  }
}
