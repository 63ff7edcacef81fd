using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Reboot;
using Xunit;

namespace CommonAgentSettingsProvider.Tests
{
    /// <summary>
    /// The agent-settings providers as the security tools use them, on a new core database: the reboot settings' provider
    /// (012's, on the shared provider bases).
    /// </summary>
    public class AgentSettingsProviderTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "agentsettings-" + Guid.NewGuid().ToString("N") + ".db");

        public AgentSettingsProviderTests()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        // Opening the settings makes the kind's public default once; a new configuration edited in the provider's property
        // sheet is saved with what its pages set (the empty reboot prompt answered with the default text) and opens with it.
        [Fact]
        public void RebootSettings_MadeInTheProvidersSheet_AreSavedAndOpenAgainWithTheirSettings()
        {
            OnUiThread(() =>
            {
            IAgentSettingsProvider provider = AgentSettingsFactory.GetProvider((int)CyviViaBehaviorType.Reboot);
            provider.OnInitializeAgentSettingsForm();
            AgentBehavior standard = AgentBehavior.GetBehaviors(provider.BehaviorType).Cast<AgentBehavior>().Single();
            Assert.True(standard.Default);

            AgentBehavior behavior = provider.GetNewBehavior();
            behavior.Name = "Nightly";
            bool saved = Answering(() => provider.EditBehavior(behavior), form =>
            {
                RebootSettingsForm sheet = form as RebootSettingsForm;
                if (sheet != null)
                {
                    sheet.RebootPM.FindPanel<GeneralPanel>().checkBoxSuppressWURebootMsg.Checked = true;
                    sheet.okButton.PerformClick();
                }
                else
                    Buttons(form).Single(b => b.Text == "Yes").PerformClick();
            });

            Assert.True(saved);
            RebootBehavior loaded = Assert.IsType<RebootBehavior>(AgentBehavior.Find(behavior.ID));
            Assert.Equal("Nightly", loaded.Name);
            Assert.True(loaded.GetBool("SuppressWURebootMsg", false));
            Assert.Equal(2, AgentBehavior.GetBehaviors(provider.BehaviorType).Count);
            using (RebootSettingsForm sheet = new RebootSettingsForm(loaded))
            {
                sheet.Show();
                Assert.True(sheet.RebootPM.FindPanel<GeneralPanel>().checkBoxSuppressWURebootMsg.Checked);
            }
            });
        }

        /// <summary>Runs the body on a thread of its own as the console's UI thread; fails after two minutes.</summary>
        static void OnUiThread(Action body)
        {
            Exception failure = null;
            var thread = new System.Threading.Thread(() =>
            {
                try { body(); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the sheet still runs after two minutes (a dialog waits?)");
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        /// <summary>Runs what opens modal dialogs, answering each once; a dialog still open after 30 s is cancelled.</summary>
        static T Answering<T>(Func<T> opens, Action<Form> answer)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            var seen = new System.Collections.Generic.List<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).Reverse().ToList())
                {
                    if (DateTime.Now > deadline)
                        form.DialogResult = DialogResult.Cancel;
                    else if (!seen.Contains(form))
                    {
                        seen.Add(form);
                        // Answered after the tick: a click that opens another dialog would hold the timer.
                        form.BeginInvoke((Action)(() => answer(form)));
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                return opens();
            }
            finally
            {
                timer.Stop();
            }
        }

        static System.Collections.Generic.IEnumerable<Button> Buttons(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is Button)
                    yield return (Button)child;
                foreach (Button button in Buttons(child))
                    yield return button;
            }
        }
    }
}
