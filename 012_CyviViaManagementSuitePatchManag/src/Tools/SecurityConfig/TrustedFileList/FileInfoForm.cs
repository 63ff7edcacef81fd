using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// The details of the chosen files of a trusted file list: name, vendor, product, version,
	/// size, hashes, trust and how many devices and lists hold them.
	/// </summary>
	public class FileInfoForm : StyledForm.StyledForm
	{
		public FileInfoForm(IEnumerable nodes)
		{
			TextBox textBoxInfo = new TextBox();
			Button buttonClose = new Button { DialogResult = DialogResult.Cancel, Location = new Point(397, 330), Text = PatchResources.GetString("ButtonText.Close") };
			SuspendLayout();
			textBoxInfo.Location = new Point(12, 40);
			textBoxInfo.Multiline = true;
			textBoxInfo.ReadOnly = true;
			textBoxInfo.ScrollBars = ScrollBars.Both;
			textBoxInfo.Size = new Size(460, 280);
			textBoxInfo.WordWrap = false;
			StringBuilder info = new StringBuilder();
			foreach (object node in nodes)
			{
				TrustedFile file = node as TrustedFile;
				if (file == null)
					continue;
				Line(info, "ColumnHeader.FileName", file.FileName);
				Line(info, "ColumnHeader.CompanyName", file.CompanyName);
				Line(info, "ColumnHeader.ProductName", file.ProductName);
				Line(info, "ColumnHeader.Version", file.Version);
				Line(info, "ColumnHeader.Description", file.Description);
				Line(info, "ColumnHeader.FileSize", file.FileSize.ToString());
				Line(info, "ColumnHeader.MD5", file.MD5Hash);
				Line(info, "ColumnHeader.SHA1", file.SHA1Hash);
				Line(info, "ColumnHeader.SHA256", file.SHA256Hash);
				Line(info, "ColumnHeader.Trusted", file.Trusted);
				Line(info, "ColumnHeader.Reputation", file.CyviViaTrusted);
				Line(info, "ColumnHeader.NumComputers", file.NumComputers.ToString());
				Line(info, "ColumnHeader.NumTrustLists", file.NumTrustLists.ToString());
				info.AppendLine();
			}
			textBoxInfo.Text = info.ToString();
			CancelButton = buttonClose;
			ClientSize = new Size(484, 364);
			Controls.AddRange(new Control[] { textBoxInfo, buttonClose });
			Name = "FileInfoForm";
			Text = PatchResources.GetString("TrustedFileList.FileInfo");
			ResumeLayout(false);
			PerformLayout();
		}

		private static void Line(StringBuilder info, string key, string value)
		{
			info.Append(PatchResources.GetString(key)).Append(": ").AppendLine(value ?? "");
		}
	}
}
