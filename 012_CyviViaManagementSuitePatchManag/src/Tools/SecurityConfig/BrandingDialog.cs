/*
 * Manages two image files in the branding folder, each found by a fixed base name with any
 * extension. Current looks a file up, and ShowCurrent puts the found names in the read-only boxes.
 * ChooseImage deletes every file of that base name and copies the chosen one in, while RemoveImage
 * deletes them all. Every change is made on disk at once; Close just shuts the dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig
{
	/// <summary>
	/// The custom branding of the client notifications: the banner ("hero") image and the icon
	/// the notifier shows, kept in the core's images folder under the names it looks for. An
	/// image is replaced by choosing a .png or .jpg file, or removed to go back to the default.
	/// </summary>
	public class BrandingDialog : StyledForm.StyledForm
	{
		private TextBox textBoxBanner;
		private TextBox textBoxIcon;

		public BrandingDialog()
		{
			textBoxBanner = new TextBox { Location = new Point(110, 40), ReadOnly = true, Size = new Size(220, 20) };
			textBoxIcon = new TextBox { Location = new Point(110, 70), ReadOnly = true, Size = new Size(220, 20) };
			Button buttonBanner = new Button { Location = new Point(336, 38), Size = new Size(60, 23), Text = PatchResources.GetString("ButtonText.Browse") };
			Button buttonIcon = new Button { Location = new Point(336, 68), Size = new Size(60, 23), Text = PatchResources.GetString("ButtonText.Browse") };
			Button buttonClearBanner = new Button { Location = new Point(400, 38), Size = new Size(60, 23), Text = PatchResources.GetString("ButtonText.Remove") };
			Button buttonClearIcon = new Button { Location = new Point(400, 68), Size = new Size(60, 23), Text = PatchResources.GetString("ButtonText.Remove") };
			Button buttonClose = new Button { DialogResult = DialogResult.Cancel, Location = new Point(385, 106), Text = PatchResources.GetString("ButtonText.Close") };
			buttonBanner.Click += (s, e) => ChooseImage(Branding.CustomNotifierHeroFileName);
			buttonIcon.Click += (s, e) => ChooseImage(Branding.CustomNotifierIconFileName);
			buttonClearBanner.Click += (s, e) => RemoveImage(Branding.CustomNotifierHeroFileName);
			buttonClearIcon.Click += (s, e) => RemoveImage(Branding.CustomNotifierIconFileName);
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("Branding.Banner") });
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 73), Text = PatchResources.GetString("Branding.Icon") });
			CancelButton = buttonClose;
			ClientSize = new Size(472, 140);
			Controls.AddRange(new Control[] { textBoxBanner, buttonBanner, buttonClearBanner, textBoxIcon, buttonIcon, buttonClearIcon, buttonClose });
			Name = "BrandingDialog";
			Text = PatchResources.GetString("Branding.Title");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Runs after base.OnLoad, so the boxes show what is in the folder when the dialog
			// opens.
			base.OnLoad(e);
			ShowCurrent();
		}

		/// <summary>
		/// The branding file of that name in the folder (any extension), or null.
		/// </summary>
		private static string Current(string baseName)
		{
			string folder = Branding.CustomFolderPath();
			if (!Directory.Exists(folder))
				return null;
			// Returns the first match. If files of several extensions exist, which one comes first
			// depends on the order the file system returns them in.
			foreach (string file in Directory.GetFiles(folder, baseName + ".*"))
				return file;
			return null;
		}

		private void ShowCurrent()
		{
			// An empty box means no custom file was found.
			textBoxBanner.Text = Path.GetFileName(Current(Branding.CustomNotifierHeroFileName) ?? "");
			textBoxIcon.Text = Path.GetFileName(Current(Branding.CustomNotifierIconFileName) ?? "");
		}

		private void ChooseImage(string baseName)
		{
			// Only .png and .jpg files are offered.
			using (OpenFileDialog dialog = new OpenFileDialog { Filter = "*.png;*.jpg|*.png;*.jpg" })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				// Old files are deleted first so a .jpg can't linger beside a new .png and be
				// found instead of it.
				RemoveImage(baseName);
				// Creates the folder if it is missing, and does nothing if it already exists.
				Directory.CreateDirectory(Branding.CustomFolderPath());
				// Example: choosing Logo.PNG stores it as the base name plus .png, overwriting any
				// file of that name.
				File.Copy(dialog.FileName, Path.Combine(Branding.CustomFolderPath(), baseName + Path.GetExtension(dialog.FileName).ToLowerInvariant()), true);
			}
			ShowCurrent();
		}

		private void RemoveImage(string baseName)
		{
			string file;
			// Loops until no file of that base name is left, so every extension is removed.
			while ((file = Current(baseName)) != null)
				File.Delete(file);
			ShowCurrent();
		}
	}
}
