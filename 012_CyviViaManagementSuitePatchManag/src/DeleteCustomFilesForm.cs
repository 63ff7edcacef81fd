/*
 * Lets the user delete custom branding images from the custom folder. At construction, every
 * checkbox in the image group is cleared and disabled, and each file found in the folder is
 * matched by name against a fixed table. A matching checkbox is enabled and stores the FileInfo in
 * its Tag. Each checkbox change re-evaluates the OK button. OK deletes the files tagged on the
 * checked boxes and then closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public partial class DeleteCustomFilesForm : StyledForm.StyledForm
    {
        /// <summary>
        /// A new dictionary is built on every access. The .png and .jpg keys of one image share a
        /// checkbox, so if both files exist the Tag keeps whichever is matched last.
        /// </summary>
        private Dictionary<string, CheckBox> _filesToCheck => new Dictionary<string, CheckBox>
        {
            { Branding.CustomNotifierHeroFileName + ".png", checkBoxLDNotifyHero},
            { Branding.CustomNotifierHeroFileName + ".jpg", checkBoxLDNotifyHero},

            { Branding.CustomNotifierIconFileName + ".png", checkBoxLDNotifyIcon},
            { Branding.CustomNotifierIconFileName + ".jpg", checkBoxLDNotifyIcon},

            { "ldcustombanner.png", checkBoxRebootBanner},
            { "ldcustombanner.jpg", checkBoxRebootBanner},
            { "ldcustomicon.ico", checkBoxRebootIcon},
        };

        /// <summary>
        /// Ordinal and case-insensitive, so "LDCustomIcon.ICO" matches the key "ldcustomicon.ico".
        /// </summary>
        private bool Equal(string x, string y) => string.Compare(x, y, StringComparison.OrdinalIgnoreCase) == 0;

        /// <summary>
        /// Re-queried each time it is enumerated and only sees checkboxes placed directly in the
        /// group box.
        /// </summary>
        private IEnumerable<CheckBox> CheckedFiles => groupBoxImages.Controls.OfType<CheckBox>().Where(cb => cb.Checked);

        public DeleteCustomFilesForm()
        {
            InitializeComponent();

            InitializeControls();

            FixedSized = true;
        }

        private void InitializeControls()
        {
            try
            {
                // The enumeration is lazy, so a missing or unreadable folder throws inside the
                // loop below and is logged by the catch.
                var existingImageFiles = InitializeExistingImageFiles();

                // Disable all file checkboxes
                groupBoxImages.Controls.OfType<CheckBox>().ToList().ForEach(cb => cb.Enabled = cb.Checked = false);


                // Find out which files exist, and assign their associated controls to be tagged with the file
                // after enabling them at the same time.
                foreach (System.IO.FileInfo file in existingImageFiles)
                {
                    // When nothing matches, FirstOrDefault yields a default pair whose Key and
                    // Value are null; the check below skips those files.
                    var match = _filesToCheck.FirstOrDefault(fileToCheck => Equal(file.Name, fileToCheck.Key));

                    var checkBox = match.Value;
                    var name = match.Key;
                    if (name == null || checkBox == null)
                        continue;

                    checkBox.Enabled = true;
                    // The OK handler reads this Tag to know which file to delete.
                    checkBox.Tag = file;
                };
            }
            catch(Exception ex)
            {
                Diagnostics.RollingLog.Log($"DeleteCustomFilesForm.InitializeControls: Error trying to initialize existing files controls, error was: {ex.Message}");
            }
        }

        private IEnumerable<FileInfo> InitializeExistingImageFiles()
        {
            var customImagesDirectory = new DirectoryInfo(Branding.CustomFolderPath());

            // Files come in .ico, .png, .jpg order, so a .jpg is matched after a .png with the
            // same base name.
            return customImagesDirectory
                .EnumerateFiles("*.ico")
                .Concat(customImagesDirectory.EnumerateFiles("*.png"))
                .Concat(customImagesDirectory.EnumerateFiles("*.jpg"));
        }

        private void UpdateButtons()
        {
            // With nothing checked, OK is disabled and Enter triggers Cancel.
            if (CheckedFiles.Count() > 0)
            {
                buttonOK.Enabled = true;
                AcceptButton = buttonOK;
            }
            else
            {
                buttonOK.Enabled = false;
                AcceptButton = buttonCancel;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Process checked files, deleting the ones in their tag value.
                var checkedFiles = CheckedFiles;
                foreach (var checkedFile in checkedFiles)
                {
                    if (checkedFile.Tag is FileInfo fileInfo)
                    {
                        // The file may have been removed since the dialog opened.
                        if (File.Exists(fileInfo.FullName))
                        {
                            File.Delete(fileInfo.FullName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining deletions, but the dialog still closes with OK.
                Diagnostics.RollingLog.Log($"DeleteCustomFilesForm.InitializeControls: Error trying to initialize existing files controls, error was: " + ex.Message);
            }
            

            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// All four checkbox handlers only refresh the OK button state.
        /// </summary>
        private void checkBoxRebootIcon_CheckedChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void checkBoxRebootBanner_CheckedChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void checkBoxLDNotifyIcon_CheckedChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void checkBoxLDNotifyHero_CheckedChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }
    }
}
