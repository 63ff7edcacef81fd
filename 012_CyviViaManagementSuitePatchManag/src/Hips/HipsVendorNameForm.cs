/*
 * Modal dialog for entering a new vendor name or editing an existing one; the constructor chosen
 * sets the caption and the initial text. Clicking OK, or pressing Enter through AcceptButton,
 * rejects a blank or whitespace-only name with an error box and keeps the dialog open; otherwise
 * the typed text is stored in VendorName.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Hips
{
	public class HipsVendorNameForm : StyledForm.StyledForm
	{
    private System.Windows.Forms.TextBox textBoxVendorName;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Label labelVendor;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public HipsVendorNameForm()
		{
      InitializeComponent();
      this.FixedSized = true;
      this.NoResizeOnLoad = true;
      textBoxVendorName.Text = "";
      this.Text = PatchResources.GetString("Hips.AddVendorTitle");
    }
    public HipsVendorNameForm(string vendorName)
    {
      InitializeComponent();
      this.FixedSized = true;
      this.NoResizeOnLoad = true;
      VendorName = vendorName;
      textBoxVendorName.Text = vendorName;
      this.Text = PatchResources.GetString("Hips.EditVendorTitle")+" "+vendorName;
    }

    /// <summary>
    /// Backed by the form's Text, the same property that holds the caption, so reading it before a
    /// valid OK returns whatever caption is currently set.
    /// </summary>
    public string VendorName
    {
      get { return this.Text; }
      set { this.Text = value; }
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HipsVendorNameForm));
      this.textBoxVendorName = new System.Windows.Forms.TextBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.labelVendor = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // maximizeButton
      // 
      resources.ApplyResources(this.maximizeButton, "maximizeButton");
      // 
      // closeButton
      // 
      resources.ApplyResources(this.closeButton, "closeButton");
      // 
      // minimizeButton
      // 
      resources.ApplyResources(this.minimizeButton, "minimizeButton");
      // 
      // textBoxVendorName
      // 
      resources.ApplyResources(this.textBoxVendorName, "textBoxVendorName");
      this.textBoxVendorName.Name = "textBoxVendorName";
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      // 
      // labelVendor
      // 
      resources.ApplyResources(this.labelVendor, "labelVendor");
      this.labelVendor.Name = "labelVendor";
      // 
      // HipsVendorNameForm
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.labelVendor);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.textBoxVendorName);
      this.ForeColor = System.Drawing.Color.White;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "HipsVendorNameForm";
      this.ShowIcon = false;
      this.Controls.SetChildIndex(this.textBoxVendorName, 0);
      this.Controls.SetChildIndex(this.buttonOK, 0);
      this.Controls.SetChildIndex(this.buttonCancel, 0);
      this.Controls.SetChildIndex(this.labelVendor, 0);
      this.Controls.SetChildIndex(this.maximizeButton, 0);
      this.Controls.SetChildIndex(this.closeButton, 0);
      this.Controls.SetChildIndex(this.minimizeButton, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      // Trim is used only for this check: "  " fails, while "  abc  " passes and is stored with
      // its spaces.
      if (string.IsNullOrEmpty(textBoxVendorName.Text.Trim()))
      {
        StyledMessageBox.Show(PatchResources.GetString("EndpointSecurity.InvalidVendorName"), PatchResources.GetString("BehaviorTypeEnum.EndpointSecurity"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        // buttonOK's DialogResult of OK would close the form; resetting the form's result to None
        // keeps it open for correction.
        this.DialogResult = DialogResult.None;
      }
      else
      {
        this.VendorName = textBoxVendorName.Text;
      }
    }
  }
}
