/*
 * Edits the arguments of one patch command that writes a registry value: key, data type, value
 * name, value data and a write-if-data-empty flag. ArgsToUI loads a command's argument list into
 * the text boxes, combo box and check box, and UI_To_Args rebuilds that list from the controls.
 * The panel remembers the command it last loaded, so switching to another command first flushes
 * the current edits into the previous one.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	public class RegistrySubPanel : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Command whose arguments are currently on screen; null until the first ArgsToUI call,
        /// after which it receives the edits when the next command is loaded.
        /// </summary>
        private CyviVia.ManagementSuite.PatchBiz.PatchCommand _pc;

		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox textBoxRegValue;
        private System.Windows.Forms.TextBox textBoxRegKey;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBoxRegName;
        private System.Windows.Forms.Label labelDataType;
        private System.Windows.Forms.ComboBox cbDataType;
        private System.Windows.Forms.CheckBox checkBoxWriteOnlyIfBlank;

        public RegistrySubPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// pc must not be null, since its Arguments are read unconditionally; a null argument list
        /// gets the same blank defaults as an empty one.
        /// </summary>
        internal void ArgsToUI(CyviVia.ManagementSuite.PatchBiz.PatchCommand pc)
        {
            // Saving before replacing _pc keeps edits to the previous command from being lost when
            // the selection moves on.
            if( _pc != null )
                this.UI_To_Args(_pc);
            _pc = pc;
            
            if( pc.Arguments != null )
            {
                // Arguments missing from the list show the same defaults as an empty list.
                this.textBoxRegKey.Text = "";
                // Index 1 is also the fallback for an unrecognised type value, so a missing type
                // and an unknown one look the same.
                this.cbDataType.SelectedIndex = 1;
                this.textBoxRegName.Text = "";
                this.textBoxRegValue.Text = "";
                this.checkBoxWriteOnlyIfBlank.Checked = false;
                // Names match case-insensitively; if a name repeats, the last occurrence wins
                // because each match just overwrites the control.
                foreach(CyviVia.ManagementSuite.PatchBiz.PatchCommandArg pca in pc.Arguments)
                {
                    if( string.Compare( pca.Name, "key", true ) == 0 )
                    {
                        textBoxRegKey.Text = pca.Value;
                    }
                    else if( string.Compare( pca.Name, "type", true ) == 0 )
                    {
                        // Type values match case-sensitively: for example "reg_dword" fails every
                        // comparison and lands on index 1, not 0.
                        if( string.Compare( pca.Value, "REG_DWORD" ) == 0 )
                            cbDataType.SelectedIndex = 0;
                        else if( string.Compare( pca.Value, "REG_EXPAND_SZ" ) == 0 )
                            cbDataType.SelectedIndex = 2;
                        else if( string.Compare( pca.Value, "REG_MULTI_SZ" ) == 0 )
                            cbDataType.SelectedIndex = 3;
                        else if( string.Compare( pca.Value, "REG_BINARY" ) == 0 )
                            cbDataType.SelectedIndex = 4;
                        else
                            cbDataType.SelectedIndex = 1;
                    }
                    else if( string.Compare( pca.Name, "valueName", true ) == 0 )
                    {
                        textBoxRegName.Text = pca.Value;
                    }
                    else if( string.Compare( pca.Name, "valueData", true ) == 0 )
                    {
                        this.textBoxRegValue.Text = CyviVia.ManagementSuite.PatchBiz.XmlHelper.UnescapeText( pca.Value );
                    }
                    else if( string.Compare( pca.Name, "writeIfDataEmpty", true ) == 0 )
                    {
                        // Any casing of "true" checks the box; every other value, including an
                        // empty one, clears it.
                        checkBoxWriteOnlyIfBlank.Checked = (string.Compare("true", pca.Value, true)) == 0 ? true : false;
                    }
                    else
                    {
                        // Unknown arguments are only logged and not kept, so the next UI_To_Args
                        // drops them.
                        RollingLog.Log("Unexpected argument type processing WriteRegistryValue command: {0}",
                            pca.Name);
                    }
                }
            }
            else
            {
                this.textBoxRegKey.Text = "";
                this.cbDataType.SelectedIndex = 1;
                this.textBoxRegName.Text = "";
                this.textBoxRegValue.Text = "";
                this.checkBoxWriteOnlyIfBlank.Checked = false;
            }
                
        }

        internal void UI_To_Args( CyviVia.ManagementSuite.PatchBiz.PatchCommand pca )
        {
            if( pca.Arguments == null )
                pca.Arguments = new ArrayList();
            // The list is rebuilt from scratch, so it always ends with exactly these five
            // arguments in this order.
            pca.Arguments.Clear();
                
            pca.Arguments.Add( new CyviVia.ManagementSuite.PatchBiz.PatchCommandArg( "key", textBoxRegKey.Text ) );
            // The stored type text is the name of the RegDataTypeIndexEnum member whose value
            // equals the selected combo index, so that enum's order must follow the combo items.
            pca.Arguments.Add( new CyviVia.ManagementSuite.PatchBiz.PatchCommandArg( "type", ((RegDataTypeIndexEnum)cbDataType.SelectedIndex).ToString() ) );
            pca.Arguments.Add( new CyviVia.ManagementSuite.PatchBiz.PatchCommandArg( "valueName", textBoxRegName.Text ) );
            // Escaped here and unescaped in ArgsToUI, so the text box shows plain text while the
            // argument holds the escaped form.
            pca.Arguments.Add( new CyviVia.ManagementSuite.PatchBiz.PatchCommandArg( "valueData", CyviVia.ManagementSuite.PatchBiz.XmlHelper.EscapeText(textBoxRegValue.Text) ) );
            pca.Arguments.Add( new CyviVia.ManagementSuite.PatchBiz.PatchCommandArg( "writeIfDataEmpty", checkBoxWriteOnlyIfBlank.Checked == true ? "true" : "false" ) );
        }

        internal void MakeEditable( bool editable )
        {
            // Text boxes become read-only, while the combo box and check box, which have no
            // ReadOnly property, are disabled instead.
            this.textBoxRegKey.ReadOnly = !editable;
            this.cbDataType.Enabled = editable;
            this.textBoxRegName.ReadOnly = !editable;
            this.textBoxRegValue.ReadOnly = !editable;
            this.checkBoxWriteOnlyIfBlank.Enabled = editable;
        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrySubPanel));
            this.label28 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.textBoxRegValue = new System.Windows.Forms.TextBox();
            this.textBoxRegKey = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.textBoxRegName = new System.Windows.Forms.TextBox();
            this.labelDataType = new System.Windows.Forms.Label();
            this.cbDataType = new System.Windows.Forms.ComboBox();
            this.checkBoxWriteOnlyIfBlank = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label27.Name = "label27";
            // 
            // textBoxRegValue
            // 
            this.textBoxRegValue.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxRegValue, "textBoxRegValue");
            this.textBoxRegValue.Name = "textBoxRegValue";
            // 
            // textBoxRegKey
            // 
            resources.ApplyResources(this.textBoxRegKey, "textBoxRegKey");
            this.textBoxRegKey.Name = "textBoxRegKey";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // textBoxRegName
            // 
            resources.ApplyResources(this.textBoxRegName, "textBoxRegName");
            this.textBoxRegName.Name = "textBoxRegName";
            // 
            // labelDataType
            // 
            resources.ApplyResources(this.labelDataType, "labelDataType");
            this.labelDataType.Name = "labelDataType";
            // 
            // cbDataType
            // 
            this.cbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbDataType, "cbDataType");
            this.cbDataType.Items.AddRange(new object[] {
            resources.GetString("cbDataType.Items"),
            resources.GetString("cbDataType.Items1"),
            resources.GetString("cbDataType.Items2"),
            resources.GetString("cbDataType.Items3"),
            resources.GetString("cbDataType.Items4")});
            this.cbDataType.Name = "cbDataType";
            // 
            // checkBoxWriteOnlyIfBlank
            // 
            resources.ApplyResources(this.checkBoxWriteOnlyIfBlank, "checkBoxWriteOnlyIfBlank");
            this.checkBoxWriteOnlyIfBlank.Name = "checkBoxWriteOnlyIfBlank";
            this.checkBoxWriteOnlyIfBlank.UseVisualStyleBackColor = true;
            // 
            // RegistrySubPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxWriteOnlyIfBlank);
            this.Controls.Add(this.labelDataType);
            this.Controls.Add(this.cbDataType);
            this.Controls.Add(this.textBoxRegValue);
            this.Controls.Add(this.textBoxRegKey);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.textBoxRegName);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.label27);
            this.Name = "RegistrySubPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
