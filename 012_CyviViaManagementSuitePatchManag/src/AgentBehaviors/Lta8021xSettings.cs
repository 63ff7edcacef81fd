/*
 * Dialog whose addressing-mode radio buttons, two remediation-server boxes and quarantine-timeout
 * spinner are filled from an XML file on the core server. The constructor builds the controls and
 * switches them to read-only when the rights check fails. Init must then be called with a name to
 * load the values. It returns false when the file cannot be opened or a value fails to convert.
 * The Load handler is empty, so the values come only from Init.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
        [DesignerCategory("Form")]
        public partial class Lta8021xSettings : StyledForm.StyledForm
    {
        public Lta8021xSettings(AgentBehavior ab)
        {
            InitializeComponent();

            // apply rights
            MakeReadOnly.ApplyReadOnlyMode(this, ab, !ResolutionFactory.CheckRights(new DALSALORRights[] { (DALSALORRights)278 }));
        }

		/// <summary>    
		/// Load the XML into into windows form        
		/// </summary>      
        public bool Init(string xmlFileName)
        {
            try
            {
                string str;

                // For example, with CoreName "core1" and name "abc" the path is
                // \\core1\ldlogon\AgentBehaviors\Lta8021x abc.xml, with a space before the name.
                string filename = "\\\\" + CyviViaDatabase.Get().CoreName + "\\ldlogon\\AgentBehaviors\\Lta8021x " + xmlFileName + ".xml";
                bool enableDHCP = false;
                bool advanced = false;
                XmlTextReader xmlread = new XmlTextReader(filename);
                // With no resolver, the reader does not fetch external resources that the file
                // refers to.
                xmlread.XmlResolver = null;
                // ReadElementContentAsString already leaves the reader on the next node, so
                // advanced skips one Read(). Without it, an element directly following another
                // would be passed over.
                while (advanced || xmlread.Read())
                {
                    advanced = false;
                    if (xmlread.NodeType == XmlNodeType.Element)
                    {
                        if (xmlread.Name == "EnableDHCP")
                        {
                            str = xmlread.ReadElementContentAsString();
                            advanced = true;
                            enableDHCP = System.Convert.ToBoolean(str);
                        }
                        else if (xmlread.Name == "RemediationServer")
                        {
                            str = xmlread.ReadElementContentAsString();
                            advanced = true;
                            // Server names are applied only if EnableDHCP was true when they are
                            // read, so an EnableDHCP element placed after them leaves them unset.
                            if (enableDHCP)
                                remediationServerComboBox.Text = str;
                        }
                        else if (xmlread.Name == "RemediationServer2")
                        {
                            str = xmlread.ReadElementContentAsString();
                            advanced = true;
                            if (enableDHCP)
                                remediationServerComboBox2.Text = str;
                        }
                        else if (xmlread.Name == "QuarantineTimeout")
                        {
                            str = xmlread.ReadElementContentAsString();
                            advanced = true;
                            // Values outside the spinner's 4 to 720 range throw, and Init then
                            // returns false.
                            quaratineTimeoutUpDown.Value = System.Convert.ToDecimal(str);
                        }
                    }
                }
                xmlread.Close();

                // Exactly one radio button ends checked, and a missing EnableDHCP element counts
                // as false.
                useSelfAssignedRadioButton.Checked = !enableDHCP;
                useDHCPRadioButton.Checked = enableDHCP;
                if (!enableDHCP)
                {
                    // Clears any text the boxes already held.
                    remediationServerComboBox.Text = "";
                    remediationServerComboBox2.Text = "";
                }                    

                return true;

            }
            catch (Exception e)
            {
                // The message is kept only in this local and goes nowhere else.
                string ex = e.Message;
                return false;

            }
        }


        private void Lta8021xSettings_Load(object sender, EventArgs e)
        {

        }
    }
}
