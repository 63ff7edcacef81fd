/*
 * Drives the Office 365 configuration dialog in a real WinForms message loop against the shared
 * Core fixture. RunDialog starts the form, polls it with a timer until its product list fills,
 * then hands it to the test's action and rethrows anything that action threw once the loop ends.
 * The first test picks choices, writes the summary and saves, then opens the dialog again to see
 * them reloaded from the database. The second clicks Save and the Configurations link while the
 * form's download is held back by an event, and checks the dialog still loads afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using Xunit;

namespace Office365Util.Tests
{
    /// <summary>
    /// Shares the one Core fixture of the Core collection, with its registry, database and download
    /// site.
    /// </summary>
    [Collection("Core")]
    public class ConfigureOffice365FormTests
    {
        readonly Core core;

        public ConfigureOffice365FormTests(Core core)
        {
            this.core = core;
        }

        [Fact]
        public void The_summary_lists_the_choices_and_Save_writes_them_with_later_changes_to_the_database_where_the_dialog_reloads_them()
        {
            string summary = null;
            RunDialog(form =>
            {
                CheckedListBox products = Find<CheckedListBox>(form, "prodList");
                CheckedListBox languages = Find<CheckedListBox>(form, "langList");
                for (int i = 0; i < products.Items.Count; i++)
                    products.SetItemChecked(i, products.Items[i].ToString() == "Visio Professional");
                for (int i = 0; i < languages.Items.Count; i++)
                    languages.SetItemChecked(i, languages.Items[i].ToString() == "German");

                // The summary is written to the working folder, then handed to the desktop's viewer, which Mono's
                // shell execute cannot reach here: the dialog stays open.
                string folder = Environment.CurrentDirectory;
                // Switched to core.Root so the file lands where the read below looks, and restored
                // in finally even if the click throws.
                Environment.CurrentDirectory = core.Root;
                try
                {
                    LinkLabel link = Find<LinkLabel>(form, "configurationsLinkLabel");
                    // OnLinkClicked is protected, so it is called by reflection to raise the
                    // link's click without a mouse.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                }
                finally
                {
                    Environment.CurrentDirectory = folder;
                }
                // Read before Project Professional is checked, so the summary lists Visio
                // Professional alone.
                summary = File.ReadAllText(Path.Combine(core.Root, "OfficeConfiguration.txt"));

                products.SetItemChecked(products.Items.Cast<object>().ToList().FindIndex(p => p.ToString() == "Project Professional"), true);
                Find<Button>(form, "saveButton").PerformClick();
            });

            // Carriage returns are dropped so the check holds with either line ending.
            Assert.Contains("Version: Office 365 (2016)\nPlatform: X64\nChannel: Current Channel\nSelected products:\n\t- Visio Professional\n" +
                "Selected languages:\n\t- German\n", summary.Replace("\r", ""));
            string saved = Convert.ToString(DBCache.db.ExecuteRowP("SELECT Value FROM PatchSettings WHERE Name = ?", "Office365Settings")["Value"]);
            // The saved value holds each product's id, including the one checked after the summary
            // was written.
            Assert.Contains("<string>VisioProRetail</string>", saved);
            Assert.Contains("<string>ProjectProRetail</string>", saved);

            string[] checkedProducts = null, checkedLanguages = null;
            // A second dialog reads the settings back from the database; checked items come in
            // list order.
            RunDialog(form =>
            {
                checkedProducts = Find<CheckedListBox>(form, "prodList").CheckedItems.Cast<object>().Select(p => p.ToString()).ToArray();
                checkedLanguages = Find<CheckedListBox>(form, "langList").CheckedItems.Cast<object>().Select(l => l.ToString()).ToArray();
                form.Close();
            });
            Assert.Equal(new[] { "Visio Professional", "Project Professional" }, checkedProducts);
            Assert.Equal(new[] { "German" }, checkedLanguages);
        }

        [Fact]
        public void Save_and_the_Configurations_link_clicked_while_the_configuration_is_still_downloading_leave_the_dialog_to_load()
        {
            // Left unset so the form's download blocks until the clicks are done.
            var downloaded = new ManualResetEventSlim();
            bool loaded = false;
            RunDialog(form =>
            {
                loaded = true;
                form.Close();
            }, () => downloaded.Wait(), form =>
            {
                // Clicked as a user does: a button or link that is off takes no click. Had the click gone through, the
                // save's warning that nothing is chosen would be answered OK.
                var answer = new System.Windows.Forms.Timer { Interval = 100 };
                // Any open form other than the dialog, such as a message box, is answered OK so a
                // modal box cannot stall the test.
                answer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                        box.DialogResult = DialogResult.OK;
                };
                answer.Start();
                try
                {
                    Find<Button>(form, "saveButton").PerformClick();
                    LinkLabel link = Find<LinkLabel>(form, "configurationsLinkLabel");
                    // A left click at the link's centre, so both press and release fall on the
                    // link.
                    var click = new MouseEventArgs(MouseButtons.Left, 1, link.Width / 2, link.Height / 2, 0);
                    // Mouse down then up is the path a real click takes, unlike the direct
                    // OnLinkClicked call in the first test.
                    foreach (string step in new[] { "OnMouseDown", "OnMouseUp" })
                        typeof(LinkLabel).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(link, new object[] { click });
                }
                finally
                {
                    answer.Dispose();
                    // Set in finally so the download ends, and the dialog can finish loading, even
                    // if a click throws.
                    downloaded.Set();
                }
            });

            // True only if the dialog went on to fill its lists and ran the load action after the
            // clicks.
            Assert.True(loaded);
        }

        /// <summary>
        /// Runs the dialog until it closes; the action runs once the dialog has loaded its lists, the optional one
        /// while its download (by default none) still runs.
        /// </summary>
        static void RunDialog(Action<ConfigureOffice365Form> whenLoaded, Action download = null, Action<ConfigureOffice365Form> whileDownloading = null)
        {
            // The dialog's load resumes on the WinForms context, which replaces the test runner's while it runs.
            SynchronizationContext runner = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            // Holds an exception from a step; it cannot leave the message loop, so it is rethrown
            // after Application.Run returns.
            Exception error = null;
            // A missing download action becomes one that returns at once.
            var form = new ConfigureOffice365Form(download ?? (() => { }));
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Action<ConfigureOffice365Form> step = whileDownloading;
                // Cleared before the step runs, so it runs at most once, even if a tick is raised
                // from a nested message loop while it still runs.
                whileDownloading = null;
                // No pending step and an empty product list means the dialog is still loading;
                // wait for the next tick.
                if (Find<CheckedListBox>(form, "prodList").Items.Count == 0 && step == null)
                    return;
                if (step == null)
                {
                    // Stopped so the load action runs only once.
                    timer.Stop();
                    step = whenLoaded;
                }
                try
                {
                    step(form);
                }
                catch (Exception x)
                {
                    // Closing the form ends Application.Run so the error can be rethrown.
                    error = x;
                    form.Close();
                }
            };
            try
            {
                timer.Start();
                Application.Run(form);
            }
            finally
            {
                timer.Dispose();
                // Restores the runner's context whatever happened in the dialog.
                SynchronizationContext.SetSynchronizationContext(runner);
            }
            if (error != null)
                throw new Exception("The dialog failed", error);
        }

        static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all nested controls; Single throws when the name matches none or several.
            return (T)root.Controls.Find(name, true).Single();
        }
    }
}
