/*
 * A user control that edits the start and end IPv4 addresses and the verify-core flag of the
 * adaptive settings trigger held by its owning ASEditTriggers form. OnLoad copies the trigger's
 * values into the controls, IsValid checks both addresses and their order, and OnOK writes the
 * control values back to that same trigger. Leaving the start field can fill in the end field with
 * the start address ending in 255.
 */
using System;
using System.Windows.Forms;
using CyviVia.WinForms.Control.IPAddressControlLib;
using CyviVia.ManagementSuite.Validation;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
    public partial class ASIPAddrRangeProperties : UserControl, ITriggerDetails
    {
        private ASEditTriggers editTriggerForm;

        /// <summary>
        /// Read through the owning form on each access, so this control always works on whatever
        /// trigger that form currently holds rather than keeping its own reference.
        /// </summary>
        private AdaptiveSettingsTrigger trigger
        {
            get { return editTriggerForm.trigger; }
        }

        public ASIPAddrRangeProperties(ASEditTriggers triggerform)
        {
            InitializeComponent();
            this.editTriggerForm = triggerform;
        }

        /// <summary>
        /// The setter ignores null, so a null value from the trigger leaves the control's current
        /// text in place; EndIP works the same way.
        /// </summary>
        private string StartIP 
        {
            get { return ipAddressControlStart.Text; }
            set { if (null != value) ipAddressControlStart.Text = value; }
        }

        private string EndIP 
        {
            get { return ipAddressControlEnd.Text; }
            set { if (null != value) ipAddressControlEnd.Text = value; }
        }

        #region ITriggerDetails Members

        public void OnLoad()
        {
            this.StartIP = trigger.StartIP;
            this.EndIP = trigger.EndIP;
            this.cbVerifyCoreExistence.Checked = trigger.VerifyCore;
        }

        public bool IsValid(out Control errorControl, out string errorMessage)
        {
            errorControl = null;
            errorMessage = string.Empty;

            // The start address is checked first, so when both are bad only the start field is
            // reported through errorControl.
            if (string.IsNullOrEmpty(this.StartIP) || (false == ValidIPAddress(this.StartIP))) 
            {
                errorControl = ipAddressControlStart;
                errorMessage = PatchResources2.AdaptiveSettings_IPAR_StartIPInvallid;
                return false;
            }
            if (string.IsNullOrEmpty(this.EndIP) ||( false == ValidIPAddress(this.EndIP))) 
            {
                errorControl = ipAddressControlEnd;
                errorMessage = PatchResources2.AdaptiveSettings_IPAR_EndIPInvallid;
                return false;
            }
            byte[] bStartIP = System.Net.IPAddress.Parse(this.StartIP).GetAddressBytes();
            byte[] bEndIP = System.Net.IPAddress.Parse(this.EndIP).GetAddressBytes();
            uint iStartIP = (uint) 
                ((bStartIP[0] << 24) + 
                (bStartIP[1] << 16) +
                (bStartIP[2] << 8) +
                bStartIP[3]);
            uint iEndIP = (uint)
                ((bEndIP[0] << 24) +
                (bEndIP[1] << 16) +
                (bEndIP[2] << 8) +
                bEndIP[3]);

            // An end equal to the start passes, giving a range of a single address.
            if (iEndIP < iStartIP) 
            {
                errorControl = ipAddressControlEnd;
                errorMessage = PatchResources2.AdaptiveSettings_Ending_LT_Starting;
                return false;
            }

            return true;

        }

        private bool ValidIPAddress(string ip) 
        {
            return ((this.StartIP.Length > 0) && (Validation.IPAddress.ValidDottedDecimal(ip)));
        }

        public void OnOK()
        {
            this.trigger.StartIP = this.StartIP;
            this.trigger.EndIP = this.EndIP;
            this.trigger.VerifyCore = this.cbVerifyCoreExistence.Checked;
        }

        #endregion

        #region Private Functions

        private void ipAddressControlStart_Leave(object sender, EventArgs e)
        {
            // Acts only when the end text is exactly three characters long; any other end text is
            // left as the user typed it.
            if (3 == this.EndIP.Length)
            {
                // An invalid start is left for IsValid to report, and the end field is not filled
                // from it.
                if (false == ValidIPAddress(this.StartIP))
                {
                    return;
                }
                // End IP was not Entered, add a 255 to the last octet 
                byte[] bStartIP = System.Net.IPAddress.Parse(this.StartIP).GetAddressBytes();
                bStartIP[3] = 255;
                
                string endIP = 
                    bStartIP[0].ToString() + "." +
                    bStartIP[1].ToString() + "." +
                    bStartIP[2].ToString() + "." +
                    bStartIP[3].ToString();
                    
                this.EndIP = endIP;
                return;
            }
        }
        #endregion
    }
}
