/*
 * Adds patch-specific behaviour to a scheduled task panel. Two methods decide whether the
 * inherited eTask may be edited, and call Manager.MakeReadOnly when it may not. SaveLogo stores a
 * logo image in the task's client policy portal settings, picking the image by policy item type. A
 * custom image is looked for in an Images folder under DB.LDLogonPath, with a built-in resource as
 * the fallback. eTask must be set before these methods run, and SaveLogo also needs an
 * IPortalOptionsPanel that FindPanel can find.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler.ScheduledTaskFolder;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ScheduledPatchTaskPanel : ScheduledTaskPanel
    {
        private IContainer components;

        #region Constructor
        public ScheduledPatchTaskPanel()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        #region read/write access control
        /// <summary>
        /// Admins keep edit access. A task whose OwnerID is LDAPC needs the Customization_Editor
        /// right. Any other task needs the deploy right and must belong to the current user. Each
        /// failing check makes the panel read-only and returns, so MakeReadOnly runs at most once.
        /// </summary>
        protected void MakeAVTaskReadOnlyIfNecessary()
        {
            if (PatchForm.HasAdminRight) return;

            // A null OwnerID becomes 0 through GetValueOrDefault before the compare.
            if (this.eTask.OwnerID.GetValueOrDefault() == (int)Data.Exportable.OwnerType.LDAPC && !ResolutionFactory.CheckRights(DALSALORRights.Customization_Editor))
            { Manager.MakeReadOnly(); return; }
            if (!SecurityConfigForm.UserHasDeployRight || !DBConsoleUser.IsMine(this.eTask.OwnerIDAsInt))
            { Manager.MakeReadOnly(); return; }
        }



        /// <summary>
        /// Same checks as the AV version, but using patch rights.
        /// </summary>
        protected void MakePatchTaskReadOnlyIfNecessary()
        {
            //published content's are always read-only
            if (this.eTask.TaskType == ETask.TaskTypeEnum.Published)
            { Manager.MakeReadOnly(); return; }

            // Comes after the Published check, so published tasks stay read-only even for admins.
            if (PatchForm.HasAdminRight) return;

            if (this.eTask.OwnerID.GetValueOrDefault() == (int)Data.Exportable.OwnerType.LDAPC && !PatchForm.HasPatchEditRightPublic)
            { Manager.MakeReadOnly(); return; }
            if (!PatchForm.HasPatchDeployRight || !DBConsoleUser.IsMine(this.eTask.OwnerIDAsInt))
            { Manager.MakeReadOnly(); return; }
        }
        #endregion

        #region Logo

        /// <summary>
        /// Tries .png, .jpg and .bmp in that order. The first file that exists ends the search even
        /// if it fails to load, and then the fallback image is returned.
        /// </summary>
        private Image LoadLogo(string customFilenameNoExtension, Image fallback)
        {
            string[] validFormats = { ".png", ".jpg", ".bmp" };
            Image customImage = null;

            string logoFolder = Path.Combine(DB.LDLogonPath, "Images");
            foreach (var ext in validFormats)
            {
                string customPath = Path.Combine(logoFolder, customFilenameNoExtension + ext);
                if (File.Exists(customPath))
                {
                    try
                    {
                        customImage = Image.FromFile(customPath);
                        Database.RollingLog.Log("Loaded portal logo from '{0}'", customPath);
                    }
                    catch (Exception ex)
                    {
                        Database.RollingLog.Log("Failed to load portal logo from path '{0}'.  {1}", customPath, ex.Message);
                    }
                    // Stops at the first existing file whether or not it loaded; a load failure is
                    // only logged.
                    break;
                }
            }
            if (customImage == null)
                customImage = fallback;

            return customImage;
        }

        

        /// <summary>
        /// Does nothing when no options panel is found or when it is in Download mode. Otherwise
        /// the image becomes a compressed Base64 string under the "Logo" portal setting.
        /// </summary>
        protected void SaveLogo()
        {
            IPortalOptionsPanel optionsPanel = FindPanel<IPortalOptionsPanel>();

            if (optionsPanel == null)
                return;

            if (optionsPanel.SelectedOperationMode == PolicyOperationMode.Download)
                return;

            switch (eTask.ClientPolicy.PolicyInfo.ItemType)
            {
                case PolicyItemType.Antivirus:
                    Image avimage = LoadLogo("AVLogo", PatchResources2.AVLogo);
                    eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Logo", CyviVia.ManagementSuite.Data.DataCompression.ImageToCompressedBase64String(avimage));
                    break;
                case PolicyItemType.ChangeSettings:
                    Image csimage = LoadLogo("ChangeSettingsLogo", PatchResources2.ChangeSettingsLogo);
                    eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Logo", CyviVia.ManagementSuite.Data.DataCompression.ImageToCompressedBase64String(csimage));
                    break;
                case PolicyItemType.Installer:
                    Image iimage = LoadLogo("InstallerLogo", PatchResources2.InstallerLogo);
                    eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Logo", CyviVia.ManagementSuite.Data.DataCompression.ImageToCompressedBase64String(iimage));
                    break;
                case PolicyItemType.Patch:
                // Shares the Patch branch, so any item type not listed gets the patch logo.
                default:
                    Image pimage = LoadLogo("PatchLogo", PatchResources2.PatchLogo);
                    eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Logo", CyviVia.ManagementSuite.Data.DataCompression.ImageToCompressedBase64String(pimage));
                    break;
                case PolicyItemType.Reboot:
                    Image rimage = LoadLogo("RebootLogo", PatchResources2.RebootLogo);
                    eTask.ClientPolicy.PolicyInfo.PortalInfo.AddSetting("Logo", CyviVia.ManagementSuite.Data.DataCompression.ImageToCompressedBase64String(rimage));
                    break;
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Releases the designer components before the base panel disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduledPatchTaskPanel));
            this.SuspendLayout();
            // 
            // ScheduledPatchTaskPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ScheduledPatchTaskPanel";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
