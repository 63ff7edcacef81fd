/*
 * Checks that the reboot prompt page's preview items launch two external programs with what the
 * user typed. The constructor writes a toast template and a small branding image into the core's
 * ldlogon folder and points PROGRAMFILES(X86) at a temporary folder. It then puts two shell
 * scripts where the notifier and ldreboot are looked for: one copies the configuration it is
 * handed to toast.xml, the other echoes its arguments to ldreboot.txt. The test drives the
 * Security configuration tool to the reboot sheet, clicks both preview items and waits for both
 * files. Dispose removes what the constructor created and clears the variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests;
using CyviVia.ManagementSuite.PatchManagement.Reboot;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceTools.Tests
{
    public class NotificationPreviewTests : ConsoleTest
    {
        /// <summary>
        /// A fresh folder per test instance holds the program files tree and both programs' output
        /// files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "p21b-preview-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read through the concrete database type; the template, images and ldreboot written there
        /// are shared with the core, so they are tracked in made for removal.
        /// </summary>
        readonly string ldlogon = ((Database.Database)DBCache.db).LDLogonPath;
        /// <summary>
        /// Paths Dispose deletes, in order: the templates folder, ldreboot and the hero image;
        /// made[2] is also the expected HeroImage Source.
        /// </summary>
        readonly string[] made;

        public NotificationPreviewTests()
        {
            Directory.CreateDirectory(folder);
            // The core's toast template (the notifications manager's configuration) and its branding images folder.
            string templates = Path.Combine(ldlogon, "ToastNotifications");
            Directory.CreateDirectory(templates);
            Directory.CreateDirectory(Path.Combine(ldlogon, "images"));
            string hero = Path.Combine(ldlogon, "images", Branding.CustomNotifierHeroFileName + ".png");
            // Only a few bytes are written; the test compares the image path the preview writes,
            // never the image content.
            File.WriteAllBytes(hero, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            // The Header, BodyGroup and Action attributes are what the assertions read after the
            // preview rewrites this template; Source starts as default.png, so a changed value
            // shows the branding image was substituted.
            File.WriteAllText(Path.Combine(templates, "PendingRebootPreview.xml"),
                "<Configuration><HeroImage Source=\"default.png\"/><Header Text=\"Restart required\"/><BodyGroups><BodyGroup Text=\"\"/></BodyGroups><Actions><Action Arguments=\"/reboot\"/></Actions></Configuration>");
            // The Windows-only programs the previews launch, where this machine finds them (the launch reads the code's
            // backslashes as folders; the client folder, the notifier's second place): each keeps what it was given.
            Environment.SetEnvironmentVariable("PROGRAMFILES(X86)", Path.Combine(folder, "pf"));
            Directory.CreateDirectory(Path.Combine(folder, "pf", "CyviVia", "LDClient"));
            string notifier = Path.Combine(folder, "pf", "CyviVia", "LDClient", "QuameniaNotificationsManager.exe");
            string ldreboot = Path.Combine(ldlogon, "ldreboot.exe");
            // ${1#/config=} strips the /config= prefix from the first argument, leaving the
            // configuration path to copy.
            Program(notifier, "cp \"${1#/config=}\" \"" + folder + "/toast.xml\"");
            // "$@" writes all the arguments on one line.
            Program(ldreboot, "echo \"$@\" > \"" + folder + "/ldreboot.txt\"");
            made = new[] { templates, ldreboot, hero };
        }

        /// <summary>
        /// Writes a POSIX shell script and marks it executable; the assertion fails if chmod does
        /// not finish within ten seconds.
        /// </summary>
        static void Program(string path, string line)
        {
            File.WriteAllText(path, "#!/bin/sh\n" + line + "\n");
            using (Process chmod = Process.Start(new ProcessStartInfo("chmod", "+x \"" + path + "\"") { UseShellExecute = false }))
                Assert.True(chmod.WaitForExit(10000));
        }

        // The reboot prompt's preview (reboot settings, prompt page): the toast preview writes its configuration
        // with the message and caption typed and the core's branding image, and launches the notifications manager on
        // it; the legacy preview launches the reboot prompt program with them on its command line.
        [Fact]
        public void RebootPromptPreview_LaunchesTheNotifierOnItsConfiguration_AndTheLegacyPrompt()
        {
            // GetTool returns a ToolForm; the cast requires it to be the security configuration
            // form.
            Tools.SecurityConfig.SecurityConfigForm tool = (Tools.SecurityConfig.SecurityConfigForm)FormMain.GetTool("SecurityConfigForm");
            Application.DoEvents();
            TreeView tree = Field<TreeListControl>(tool, "treeListControl").TreeView;
            // Settings nodes are found by their text under the first root node.
            TreeListNode mine = tree.Nodes[0].Nodes.Cast<TreeListNode>().First(n => n.Text == "MySettingsRootNode");
            mine.Expand();
            tree.SelectedNode = mine.Nodes.Cast<TreeListNode>().First(n => n.Text == "Reboot settings");
            Application.DoEvents();

            // The handler is registered before the New click below opens the RebootSettingsForm.
            WhenShown<RebootSettingsForm>(sheet =>
            {
                // ControlHash is keyed by the panel type's full name.
                Control prompt = (Control)sheet.ControlHash[typeof(PromptPanel).FullName];
                Field<TextBox>(prompt, "textBoxRebootMessage").Text = "Don't wait";
                Field<CheckBox>(prompt, "checkBoxChangeTitle").Checked = true;
                Field<TextBox>(prompt, "textBoxChangeTitle").Text = "Reboot soon";
                NotificationPreviewUI preview = Field<NotificationPreviewUI>(prompt, "notificationPreviewUI1");
                // button1 opens the context menu; item 0 of each of its first two submenus is a
                // preview, and both are clicked.
                Field<Button>(preview, "button1").PerformClick();
                ContextMenuStrip menu = Field<ContextMenuStrip>(preview, "contextMenuStrip1");
                ((ToolStripMenuItem)menu.Items[0]).DropDownItems[0].PerformClick();
                ((ToolStripMenuItem)menu.Items[1]).DropDownItems[0].PerformClick();
                menu.Close();
                // Cancel keeps the typed values from being saved; the launched programs have
                // already received them.
                sheet.cancelButton.PerformClick();
            });
            Field<ToolStripItem>(tool, "toolStripButtonNew").PerformClick();

            // The previews run as separate processes, so the test polls until both output files
            // exist, with a limit of 20 passed to RunUntil.
            RunUntil(() => File.Exists(Path.Combine(folder, "toast.xml")) && File.Exists(Path.Combine(folder, "ldreboot.txt")), "the launched previews", 20);
            XmlDocument toast = new XmlDocument();
            toast.Load(Path.Combine(folder, "toast.xml"));
            Assert.Equal("Reboot soon", toast.SelectSingleNode("Configuration/Header/@Text").Value);
            Assert.Equal(made[2], toast.SelectSingleNode("Configuration/HeroImage/@Source").Value);
            Assert.Equal("Don't wait", toast.SelectSingleNode("Configuration/BodyGroups/BodyGroup/@Text").Value);
            // The template's /reboot action argument comes out empty in a preview.
            Assert.Equal("", toast.SelectSingleNode("Configuration/Actions/Action/@Arguments").Value);
            string legacy = File.ReadAllText(Path.Combine(folder, "ldreboot.txt"));
            Assert.Contains("/preview", legacy);
            // The apostrophe in "Don't" reaches the command line as [SQUOTE].
            Assert.Contains("/rebootmessage=Don[SQUOTE]t wait", legacy);
            Assert.Contains("/RebootDialogTitle=Reboot soon", legacy);
        }

        public override void Dispose()
        {
            // Cleared first so that later tests in the same process do not resolve programs under
            // the temporary folder.
            Environment.SetEnvironmentVariable("PROGRAMFILES(X86)", null);
            Directory.Delete(made[0], true);
            File.Delete(made[1]);
            File.Delete(made[2]);
            Directory.Delete(folder, true);
            base.Dispose();
        }
    }
}
