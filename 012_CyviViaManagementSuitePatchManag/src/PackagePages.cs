/*
 * PackagePage gives each page of a package's property sheet a titled tree node and a simple
 * top-to-bottom layout helper. It also has helpers that load and save named strings in the
 * additional settings of the package's first rule. Each concrete page builds its controls in its
 * constructor, fills them in OnLoad and writes them back in OnOk, returning true from both. Most
 * pages store one option under a fixed setting name, and check boxes are saved as bool.ToString()
 * text. The information, additional-files and uninstall pages instead write fields of the package
 * or its first rule directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// A page of a distribution package's property sheet (the pages the package XML lists by
	/// class name): it edits the package's first rule, keeping its own options among the rule's
	/// additional settings, as the install and shortcut pages do.
	/// </summary>
	public abstract class PackagePage : PanelObject
	{
		private readonly string _treeNodeKey;
		/// <summary>
		/// Top of the next row; each Add helper places its control here and then advances it, so
		/// controls appear in call order.
		/// </summary>
		private int _nextTop = 8;

		protected PackagePage(string treeNodeKey)
		{
			_treeNodeKey = treeNodeKey;
			Size = new Size(420, 260);
		}

		protected VulnerabilityXML Package
		{
			// The panel manager is cast to PackagePanelManager on every read, so these pages work
			// only under that manager.
			get { return ((PackagePanelManager)PanelManager).v; }
		}

		public override string TreeNodeName
		{
			get { return L10n.GetString(_treeNodeKey); }
		}

		protected TextBox AddTextBox(string captionKey)
		{
			// The label sits 3 pixels lower than the box so their text lines up; the box starts at
			// x 150, and each text row takes 28 pixels.
			Controls.Add(new Label { AutoSize = true, Location = new Point(8, _nextTop + 3), Text = L10n.GetString(captionKey) });
			TextBox box = new TextBox { Location = new Point(150, _nextTop), Size = new Size(260, 20) };
			Controls.Add(box);
			_nextTop += 28;
			return box;
		}

		protected CheckBox AddCheckBox(string captionKey)
		{
			CheckBox box = new CheckBox { AutoSize = true, Location = new Point(8, _nextTop), Text = L10n.GetString(captionKey) };
			Controls.Add(box);
			// Check box rows take 26 pixels, so two check boxes put the next control at 8 + 26 +
			// 26 = 60.
			_nextTop += 26;
			return box;
		}

		protected void LoadText(TextBox box, string setting)
		{
			// A missing setting comes back null and shows as an empty box.
			box.Text = Package.FirstRule.GetAdditionalConfig(setting) ?? "";
		}

		protected void LoadCheck(CheckBox box, string setting)
		{
			box.Checked = Package.FirstRule.GetAdditionalConfigBool(setting);
		}

		protected void Save(string setting, string value)
		{
			// Null is saved as an empty string.
			Package.FirstRule.SetAdditionalConfig(setting, value ?? "");
		}
	}

	/// <summary>The package's description and its primary file (where it is downloaded from).</summary>
	public class PackageInformation : PackagePage
	{
		private TextBox textBoxPrimaryFile;
		private TextBox textBoxDescription;

		public PackageInformation() : base("PackageInformation.Title")
		{
			textBoxPrimaryFile = AddTextBox("Label.PrimaryFile");
			textBoxDescription = AddTextBox("Label.Description");
		}

		public override bool OnLoad()
		{
			textBoxPrimaryFile.Text = Package.FirstRule.URL;
			textBoxDescription.Text = Package.Description;
			return true;
		}

		public override bool OnOk()
		{
			// The URL is trimmed, but the description is kept exactly as typed.
			Package.FirstRule.URL = textBoxPrimaryFile.Text.Trim();
			// Backslashes become slashes so that either separator ends the name:
			// 'dl/pkg/setup.exe' and 'C:\pkg\setup.exe' both give 'setup.exe'.
			Package.FirstRule.UniqueFilename = Path.GetFileName(textBoxPrimaryFile.Text.Trim().Replace('\\', '/'));
			Package.Description = textBoxDescription.Text;
			return true;
		}
	}

	/// <summary>The files that go with the package's primary file.</summary>
	public class AdditionalFiles : PackagePage
	{
		private ListBox listBoxFiles;

		public AdditionalFiles() : base("AdditionalFiles.Title")
		{
			listBoxFiles = new ListBox { IntegralHeight = false, Location = new Point(8, 8), Size = new Size(300, 200) };
			Button buttonAdd = new Button { Location = new Point(318, 8), Text = L10n.GetString("Button.Add") };
			Button buttonRemove = new Button { Location = new Point(318, 38), Text = L10n.GetString("Button.Remove") };
			buttonAdd.Click += (s, e) =>
			{
				using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, CheckFileExists = false })
					if (dialog.ShowDialog(this) == DialogResult.OK)
						listBoxFiles.Items.AddRange(dialog.FileNames);
			};
			buttonRemove.Click += (s, e) =>
			{
				// Only the selected entry is removed; with nothing selected the click does
				// nothing.
				if (listBoxFiles.SelectedIndex >= 0)
					listBoxFiles.Items.RemoveAt(listBoxFiles.SelectedIndex);
			};
			Controls.AddRange(new Control[] { listBoxFiles, buttonAdd, buttonRemove });
		}

		/// <summary>The file names the page lists now, saved or not (the prerequisites page offers them).</summary>
		public List<string> CurrentAdditionalFiles
		{
			get
			{
				// A new list is built on each read, copied from the list box, so changes to it do
				// not reach the page.
				List<string> names = new List<string>();
				foreach (string name in listBoxFiles.Items)
					names.Add(name);
				return names;
			}
		}

		public override bool OnLoad()
		{
			// Cleared first so that loading again does not duplicate the names.
			listBoxFiles.Items.Clear();
			foreach (AdditionalFile file in Package.FirstRule.AdditionalFiles)
				listBoxFiles.Items.Add(file.Filename);
			return true;
		}

		public override bool OnOk()
		{
			List<AdditionalFile> files = new List<AdditionalFile>();
			foreach (string name in listBoxFiles.Items)
			{
				// An existing entry with the same file name is kept along with whatever else it
				// holds, and only new names get a fresh AdditionalFile; a name listed twice maps
				// to the same first match both times.
				AdditionalFile file = Package.FirstRule.AdditionalFiles.Find(f => f.Filename == name) ?? new AdditionalFile { Filename = name };
				files.Add(file);
			}
			// The rule's list is replaced only after every name was matched, since Find searches
			// the old list.
			Package.FirstRule.AdditionalFiles.Clear();
			Package.FirstRule.AdditionalFiles.AddRange(files);
			return true;
		}
	}

	/// <summary>The return code template that tells success from failure for the package.</summary>
	public class AssignReturnCode : PackagePage
	{
		private TextBox textBoxTemplate;

		public AssignReturnCode() : base("AssignReturnCode.Title")
		{
			textBoxTemplate = AddTextBox("Label.ReturnCodeTemplate");
		}

		public override bool OnLoad()
		{
			LoadText(textBoxTemplate, "ReturnCodeTemplate");
			return true;
		}

		public override bool OnOk()
		{
			Save("ReturnCodeTemplate", textBoxTemplate.Text.Trim());
			return true;
		}
	}

	/// <summary>How a batch file package runs: in its own window, minimized or not.</summary>
	public class BatchOptions : PackagePage
	{
		private CheckBox checkBoxRunMinimized;

		public BatchOptions() : base("BatchOptions.Title")
		{
			checkBoxRunMinimized = AddCheckBox("Label.RunMinimized");
		}

		public override bool OnLoad()
		{
			LoadCheck(checkBoxRunMinimized, "RunMinimized");
			return true;
		}

		public override bool OnOk()
		{
			// Stored as 'True' or 'False', the text that bool.ToString() gives, as the other check
			// box pages do.
			Save("RunMinimized", checkBoxRunMinimized.Checked.ToString());
			return true;
		}
	}

	/// <summary>Whether the package waits in the agent's queue while another installs.</summary>
	public class ClientQueueOption : PackagePage
	{
		private CheckBox checkBoxQueue;

		public ClientQueueOption() : base("ClientQueueOption.Title")
		{
			checkBoxQueue = AddCheckBox("Label.QueueOnClient");
		}

		public override bool OnLoad()
		{
			LoadCheck(checkBoxQueue, "QueueOnClient");
			return true;
		}

		public override bool OnOk()
		{
			Save("QueueOnClient", checkBoxQueue.Checked.ToString());
			return true;
		}
	}

	/// <summary>The recorded setup script an executable-setup package replays.</summary>
	public class ESWDOptions : PackagePage
	{
		private TextBox textBoxResponseFile;

		public ESWDOptions() : base("ESWDOptions.Title")
		{
			textBoxResponseFile = AddTextBox("Label.ResponseFile");
		}

		public override bool OnLoad()
		{
			LoadText(textBoxResponseFile, "ResponseFile");
			return true;
		}

		public override bool OnOk()
		{
			Save("ResponseFile", textBoxResponseFile.Text.Trim());
			return true;
		}
	}

	/// <summary>Whether the package runs as the logged-on user rather than the agent's account.</summary>
	public class RunAsOptions : PackagePage
	{
		private CheckBox checkBoxRunAsUser;

		public RunAsOptions() : base("RunAsOptions.Title")
		{
			checkBoxRunAsUser = AddCheckBox("Label.RunAsCurrentUser");
		}

		public override bool OnLoad()
		{
			LoadCheck(checkBoxRunAsUser, "RunAsCurrentUser");
			return true;
		}

		public override bool OnOk()
		{
			Save("RunAsCurrentUser", checkBoxRunAsUser.Checked.ToString());
			return true;
		}
	}

	/// <summary>The arguments a script package's script is run with.</summary>
	public class ScriptOptions : PackagePage
	{
		private TextBox textBoxArguments;

		public ScriptOptions() : base("ScriptOptions.Title")
		{
			textBoxArguments = AddTextBox("Label.ScriptArguments");
		}

		public override bool OnLoad()
		{
			LoadText(textBoxArguments, "ScriptArguments");
			return true;
		}

		public override bool OnOk()
		{
			Save("ScriptArguments", textBoxArguments.Text.Trim());
			return true;
		}
	}

	/// <summary>Whether the package can be uninstalled, and with the original package.</summary>
	public class UninstallAssociation : PackagePage
	{
		private CheckBox checkBoxCanUninstall;
		private CheckBox checkBoxRequiresOriginal;

		public UninstallAssociation() : base("UninstallAssociation.Title")
		{
			checkBoxCanUninstall = AddCheckBox("Label.CanBeUninstalled");
			checkBoxRequiresOriginal = AddCheckBox("Label.RequiresOriginalPackage");
		}

		public override bool OnLoad()
		{
			PatchUninstallXML uninstall = Package.FirstRule.UninstallInfo;
			// A rule with no uninstall information shows both boxes cleared.
			checkBoxCanUninstall.Checked = uninstall != null && uninstall.canBeUninstalled;
			checkBoxRequiresOriginal.Checked = uninstall != null && uninstall.requiresOriginalPatch;
			return true;
		}

		public override bool OnOk()
		{
			// Saving always leaves uninstall information on the rule, even when both boxes are
			// cleared.
			PatchUninstallXML uninstall = Package.FirstRule.UninstallInfo ?? new PatchUninstallXML();
			uninstall.canBeUninstalled = checkBoxCanUninstall.Checked;
			uninstall.requiresOriginalPatch = checkBoxRequiresOriginal.Checked;
			Package.FirstRule.UninstallInfo = uninstall;
			return true;
		}
	}
}
