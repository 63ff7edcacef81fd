/*
 * Backs the Port page of a firewall rule editor: the protocol choice (any, TCP or UDP) plus local
 * and remote port scopes, each either all ports or a comma-separated list. The private fields hold
 * the committed values and default to any protocol with all ports. UpdateData(false) pushes those
 * fields into the radio buttons and text boxes. UpdateData(true), reached from OnOk, validates the
 * controls and copies them back, and the fields change only when validation passes.
 * SetControlState keeps the port controls enabled to match the current selections and is rerun by
 * the CheckedChanged handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	public class FwRulePortPanel : FwRulePanelObject
	{
		private NET_FW_IP_PROTOCOL _protocolType;
		private bool _allLocalPorts; 
		private string _localPorts;
		private bool _allRemotePorts;
		private string _remotePorts;
		private System.Windows.Forms.RadioButton radioButtonTCP;
		private System.Windows.Forms.RadioButton radioButtonUDP;
		private System.Windows.Forms.RadioButton radioButtonAllLocalPorts;
		private System.Windows.Forms.RadioButton radioButtonLocalPorts;
		private System.Windows.Forms.TextBox textBoxLocalPorts;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radioButtonAllRemotePorts;
		private System.Windows.Forms.GroupBox groupBoxProtocol;
		private System.Windows.Forms.GroupBox groupBoxLocalPort;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxRemotePort;
		private System.Windows.Forms.RadioButton radioButtonRemotePorts;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxRemotePorts;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.RadioButton radioButtonAny;

		/// <summary>
		/// Gets or sets the protocol of this rule.
		/// </summary>
		public NET_FW_IP_PROTOCOL ProtocolType 
		{
			get  
			{
				return _protocolType;
			}
			set  
			{
				_protocolType = value;
			}
		}

		/// <summary>
		/// Gets or Sets whether applies to all local ports
		/// </summary>
		public bool AllLocalPorts
		{
			get
			{
				return _allLocalPorts;
			}
			set
			{
				_allLocalPorts = value;
			}
		}

		/// <summary>
		/// Gets or sets a list of all local ports that rules applies to 
		/// </summary>
		public string LocalPorts
		{
			get
			{
				return _localPorts;
			}
			set
			{
				_localPorts = value;
			}
		}

		/// <summary>
		/// Gets or Sets whether applies to all remote ports
		/// </summary>
		public bool AllRemotePorts
		{
			get
			{
				return _allRemotePorts;
			}
			set
			{
				_allRemotePorts = value;
			}
		}

		/// <summary>
		/// Gets or sets a list of all remote ports that rules applies to 
		/// </summary>
		public string RemotePorts
		{
			get
			{
				return _remotePorts;
			}
			set
			{
				_remotePorts = value;
			}
		}

		public FwRulePortPanel()
		{
			_protocolType = NET_FW_IP_PROTOCOL.ANY;
			_allLocalPorts = true; 
			_localPorts = "";
			_allRemotePorts = true;
			_remotePorts = "";
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override string TreeNodeName
		{
			get
			{
 				return PatchResources.GetString("FirewallConfiguration.TreenodePort");
			}
		}

		public override bool OnLoad()
		{	
			UpdateData(false);

			SetControlState();

			return true;
		}

		public override bool OnOk()
		{
			errorProvider1.Clear();
			return UpdateData(true);
		}

		private void radioButtonAllLocalPorts_CheckedChanged(object sender, System.EventArgs e)
		{
			SetControlState();	
		}

		private void radioButtonAllRemotePorts_CheckedChanged(object sender, System.EventArgs e)
		{
			SetControlState();
		}

		/// <summary>
		/// Returns true only for a non-empty list in which each comma-separated entry parses as a
		/// UInt16 and starts with neither 0 nor a minus sign. Convert.ToUInt16 throws on text that
		/// is not a number or that exceeds 65535, and the catch turns that into false. Examples:
		/// "80,443" passes; "080" and "0" fail the leading-zero test; "70000" overflows; "80,"
		/// fails because the empty trailing entry cannot be converted; "1000-2000" is not a number
		/// and fails.
		/// </summary>
		private bool ValidatePorts(string ports)
		{
			try
			{
				string portList = ports.Trim();
				if (portList.Length == 0)
				{
					return false;
				}
				
				string [] subPorts = portList.Split(new char[]{','});
				foreach(string port in subPorts)
				{
					if (port.StartsWith("0"))
					{
						return false;
					}

                    if (port.StartsWith("-"))
					{
						return false;
					}

					ushort iPort = System.Convert.ToUInt16(port);
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private bool ValidatePanel()
		{
			// Port lists are checked only when a specific protocol is chosen; with Any the port
			// controls are disabled and their text is not validated.
			if (radioButtonAny.Checked == false)
			{
				if (radioButtonAllLocalPorts.Checked == false)
				{
					// Spaces are stripped from the box itself, so "80, 443" is validated and later
					// saved as "80,443". The local list is checked first and a failure returns at
					// once, so a remote-list error is not flagged in the same attempt.
					textBoxLocalPorts.Text = textBoxLocalPorts.Text.Replace(" ","");
					if (ValidatePorts(textBoxLocalPorts.Text) == false)
					{
						// An empty box gets the must-enter message, and anything else gets the
						// invalid-number message.
						if (textBoxLocalPorts.Text.Trim().Length == 0)
						{
							errorProvider1.SetError(textBoxLocalPorts, PatchResources.GetString("Error.MustEnterAPort"));
						}
						else
						{
							errorProvider1.SetError(textBoxLocalPorts, PatchResources.GetString("Error.PortNumberNotValid"));
						}
						return false;
					}
				}

				if (radioButtonAllRemotePorts.Checked == false)
				{
					textBoxRemotePorts.Text = textBoxRemotePorts.Text.Replace(" ","");
					if (ValidatePorts(textBoxRemotePorts.Text) == false)
					{
						if (textBoxRemotePorts.Text.Trim().Length == 0)
						{
							errorProvider1.SetError(textBoxRemotePorts, PatchResources.GetString("Error.MustEnterAPort"));
						}
						else
						{
							errorProvider1.SetError(textBoxRemotePorts, PatchResources.GetString("Error.PortNumberNotValid"));
						}
						return false;
					}
				}
				
			}

			return true;
		}

		public bool UpdateData(bool bSaveAndValidate)
		{
			if (bSaveAndValidate)
			{
				if (ValidatePanel() == false)
				{
					return false;
				}

				// If neither Any nor TCP is checked, the protocol is taken as UDP.
				if (radioButtonAny.Checked)
				{
					_protocolType = NET_FW_IP_PROTOCOL.ANY;
				}
				else if (radioButtonTCP.Checked)
				{
					_protocolType = NET_FW_IP_PROTOCOL.TCP;
				}
				else
				{
					_protocolType = NET_FW_IP_PROTOCOL.UDP;
				}

				// Both port texts are stored even when the matching all-ports option is selected,
				// so a list typed before switching back to all ports is kept.
				_allLocalPorts = radioButtonAllLocalPorts.Checked;
				_allRemotePorts  = radioButtonAllRemotePorts.Checked;

				// need to save ports
				_localPorts = textBoxLocalPorts.Text.Trim();
				_remotePorts = textBoxRemotePorts.Text.Trim();

				return true;
			}

			// A protocol value outside the three handled cases leaves the protocol radios as they
			// are.
			switch (_protocolType)
			{
				case NET_FW_IP_PROTOCOL.ANY:
					radioButtonAny.Checked = true;
					radioButtonTCP.Checked = false;
					radioButtonUDP.Checked = false;
					break;
				
				case NET_FW_IP_PROTOCOL.TCP:
					radioButtonAny.Checked = false;
					radioButtonTCP.Checked = true;
					radioButtonUDP.Checked = false;
					break;
				
				case NET_FW_IP_PROTOCOL.UDP:
					radioButtonAny.Checked = false;
					radioButtonTCP.Checked = false;
					radioButtonUDP.Checked = true;
					break;
			}

			radioButtonAllLocalPorts.Checked = _allLocalPorts;
			radioButtonLocalPorts.Checked = !_allLocalPorts;
			
			radioButtonAllRemotePorts.Checked = _allRemotePorts;
			radioButtonRemotePorts.Checked = !_allRemotePorts;

			// Text boxes are filled only for specific-port scopes; otherwise their current text is
			// left untouched.
			if (_allLocalPorts == false)
			{
				textBoxLocalPorts.Text = LocalPorts;
			}

			if (_allRemotePorts == false)
			{
				textBoxRemotePorts.Text = RemotePorts;
			}

			SetControlState();

			return true;
		}

		private void SetControlState()
		{
			// With Any checked, every port control is disabled. Otherwise the radios are enabled,
			// and each text box is enabled only while its specific-ports radio is checked.
			if (radioButtonAny.Checked)
			{
				radioButtonAllLocalPorts.Enabled = false;
				radioButtonLocalPorts.Enabled = false;
				textBoxLocalPorts.Enabled = false;

				radioButtonAllRemotePorts.Enabled = false;
				radioButtonRemotePorts.Enabled = false;
				textBoxRemotePorts.Enabled = false;
			}
			else
			{
				radioButtonAllLocalPorts.Enabled = true;
				radioButtonLocalPorts.Enabled = true;
				textBoxLocalPorts.Enabled = radioButtonLocalPorts.Checked;

				radioButtonAllRemotePorts.Enabled = true;
				radioButtonRemotePorts.Enabled = true;
				textBoxRemotePorts.Enabled = radioButtonRemotePorts.Checked;
			}		
		}

		/// <summary>
		/// Only Any and the two all-ports radios have handlers. Checking TCP or UDP unchecks Any,
		/// which raises this event, and checking a specific-ports radio unchecks its all-ports
		/// partner, so every selection change reaches SetControlState.
		/// </summary>
		private void radioButtonAny_CheckedChanged(object sender, System.EventArgs e)
		{
			SetControlState();	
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FwRulePortPanel));
            this.radioButtonTCP = new System.Windows.Forms.RadioButton();
            this.radioButtonUDP = new System.Windows.Forms.RadioButton();
            this.radioButtonAllLocalPorts = new System.Windows.Forms.RadioButton();
            this.radioButtonLocalPorts = new System.Windows.Forms.RadioButton();
            this.textBoxLocalPorts = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonAllRemotePorts = new System.Windows.Forms.RadioButton();
            this.groupBoxProtocol = new System.Windows.Forms.GroupBox();
            this.radioButtonAny = new System.Windows.Forms.RadioButton();
            this.groupBoxLocalPort = new System.Windows.Forms.GroupBox();
            this.groupBoxRemotePort = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxRemotePorts = new System.Windows.Forms.TextBox();
            this.radioButtonRemotePorts = new System.Windows.Forms.RadioButton();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxProtocol.SuspendLayout();
            this.groupBoxLocalPort.SuspendLayout();
            this.groupBoxRemotePort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonTCP
            // 
            resources.ApplyResources(this.radioButtonTCP, "radioButtonTCP");
            this.radioButtonTCP.Name = "radioButtonTCP";
            this.radioButtonTCP.UseVisualStyleBackColor = true;
            // 
            // radioButtonUDP
            // 
            resources.ApplyResources(this.radioButtonUDP, "radioButtonUDP");
            this.radioButtonUDP.Name = "radioButtonUDP";
            this.radioButtonUDP.UseVisualStyleBackColor = true;
            // 
            // radioButtonAllLocalPorts
            // 
            resources.ApplyResources(this.radioButtonAllLocalPorts, "radioButtonAllLocalPorts");
            this.radioButtonAllLocalPorts.Name = "radioButtonAllLocalPorts";
            this.radioButtonAllLocalPorts.UseVisualStyleBackColor = true;
            this.radioButtonAllLocalPorts.CheckedChanged += new System.EventHandler(this.radioButtonAllLocalPorts_CheckedChanged);
            // 
            // radioButtonLocalPorts
            // 
            resources.ApplyResources(this.radioButtonLocalPorts, "radioButtonLocalPorts");
            this.radioButtonLocalPorts.Name = "radioButtonLocalPorts";
            this.radioButtonLocalPorts.UseVisualStyleBackColor = true;
            // 
            // textBoxLocalPorts
            // 
            resources.ApplyResources(this.textBoxLocalPorts, "textBoxLocalPorts");
            this.textBoxLocalPorts.Name = "textBoxLocalPorts";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // radioButtonAllRemotePorts
            // 
            resources.ApplyResources(this.radioButtonAllRemotePorts, "radioButtonAllRemotePorts");
            this.radioButtonAllRemotePorts.Name = "radioButtonAllRemotePorts";
            this.radioButtonAllRemotePorts.UseVisualStyleBackColor = true;
            this.radioButtonAllRemotePorts.CheckedChanged += new System.EventHandler(this.radioButtonAllRemotePorts_CheckedChanged);
            // 
            // groupBoxProtocol
            // 
            this.groupBoxProtocol.Controls.Add(this.radioButtonAny);
            this.groupBoxProtocol.Controls.Add(this.radioButtonTCP);
            this.groupBoxProtocol.Controls.Add(this.radioButtonUDP);
            resources.ApplyResources(this.groupBoxProtocol, "groupBoxProtocol");
            this.groupBoxProtocol.Name = "groupBoxProtocol";
            this.groupBoxProtocol.TabStop = false;
            // 
            // radioButtonAny
            // 
            resources.ApplyResources(this.radioButtonAny, "radioButtonAny");
            this.radioButtonAny.Name = "radioButtonAny";
            this.radioButtonAny.TabStop = true;
            this.radioButtonAny.UseVisualStyleBackColor = true;
            this.radioButtonAny.CheckedChanged += new System.EventHandler(this.radioButtonAny_CheckedChanged);
            // 
            // groupBoxLocalPort
            // 
            this.groupBoxLocalPort.Controls.Add(this.radioButtonAllLocalPorts);
            this.groupBoxLocalPort.Controls.Add(this.radioButtonLocalPorts);
            this.groupBoxLocalPort.Controls.Add(this.label3);
            this.groupBoxLocalPort.Controls.Add(this.textBoxLocalPorts);
            resources.ApplyResources(this.groupBoxLocalPort, "groupBoxLocalPort");
            this.groupBoxLocalPort.Name = "groupBoxLocalPort";
            this.groupBoxLocalPort.TabStop = false;
            // 
            // groupBoxRemotePort
            // 
            this.groupBoxRemotePort.Controls.Add(this.label1);
            this.groupBoxRemotePort.Controls.Add(this.textBoxRemotePorts);
            this.groupBoxRemotePort.Controls.Add(this.radioButtonRemotePorts);
            this.groupBoxRemotePort.Controls.Add(this.radioButtonAllRemotePorts);
            resources.ApplyResources(this.groupBoxRemotePort, "groupBoxRemotePort");
            this.groupBoxRemotePort.Name = "groupBoxRemotePort";
            this.groupBoxRemotePort.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxRemotePorts
            // 
            resources.ApplyResources(this.textBoxRemotePorts, "textBoxRemotePorts");
            this.textBoxRemotePorts.Name = "textBoxRemotePorts";
            // 
            // radioButtonRemotePorts
            // 
            resources.ApplyResources(this.radioButtonRemotePorts, "radioButtonRemotePorts");
            this.radioButtonRemotePorts.Name = "radioButtonRemotePorts";
            this.radioButtonRemotePorts.TabStop = true;
            this.radioButtonRemotePorts.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // FwRulePortPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxRemotePort);
            this.Controls.Add(this.groupBoxLocalPort);
            this.Controls.Add(this.groupBoxProtocol);
            this.Name = "FwRulePortPanel";
            this.groupBoxProtocol.ResumeLayout(false);
            this.groupBoxProtocol.PerformLayout();
            this.groupBoxLocalPort.ResumeLayout(false);
            this.groupBoxLocalPort.PerformLayout();
            this.groupBoxRemotePort.ResumeLayout(false);
            this.groupBoxRemotePort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
