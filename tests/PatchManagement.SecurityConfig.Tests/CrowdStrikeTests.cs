using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using CyviVia.ManagementSuite.PatchManagement.CrowdStrike;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    [Collection("console")]
    public class CrowdStrikeTests
    {
        // Test connection probes the internet address the core's setting names, then asks the chosen cloud (a
        // small API on 127.0.0.1) for a token: refused credentials show as invalid, taken ones as a success, and Save
        // after a test checks them again and stores them with the test's result.
        [Fact]
        public void ActionCenter_TestConnection_TellsTakenFromRefusedCredentials_AndSavesTheResult()
        {
            HttpListener listener = null;
            int port;
            // Ports from 18800 to 18899 are tried in turn. Start throws HttpListenerException when
            // a port cannot be taken, and the loop stops at the first port that starts.
            for (port = 18800; port < 18900; port++)
            {
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { listener.Start(); break; } catch (HttpListenerException) { }
            }
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is closed in the finally block, and that
                    // ends the thread.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    string form = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"access_token\":\"t1\"}");
                    // The check path gets an empty 204 response, and a form body containing
                    // client_secret=secret-1 gets a token. Any other request gets 401, which the
                    // dialog shows as invalid credentials.
                    if (context.Request.Url.AbsolutePath == "/generate_204")
                        context.Response.StatusCode = 204;
                    else if (form.Contains("client_secret=secret-1"))
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    else
                        context.Response.StatusCode = 401;
                    // Closing the response sends it, whatever status was set.
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            try
            {
                using (Console console = new Console())
                {
                    Data.PatchSettings.SetStringValue("CrowdStrikeInternetCheckURL", "http://127.0.0.1:" + port + "/generate_204");
                    // The Local endpoint row is redirected to the listener, so choosing it sends
                    // token requests there.
                    Database.DBCache.db.ExecuteNonQueryP("UPDATE CrowdStrikeEndpoint SET BaseUrl = ? WHERE Code = 'Local'", "http://127.0.0.1:" + port);
                    Dialogs.Answer<CrowdStrikeActionCenter>(() => console.Click("crowdStrikeActionCenterToolStripMenuItem"), center =>
                    {
                        Func<string, string> test = secret =>
                        {
                            Label status = center.Named<Label>("labelConnectionStatus");
                            // The status is cleared so the wait below can tell a new result from
                            // the previous one.
                            status.Text = "";
                            center.Named<TextBox>("textBoxApiKey").Text = secret;
                            center.Named<Button>("buttonTestConnection").PerformClick();
                            DateTime deadline = DateTime.Now.AddSeconds(20);
                            // The test's result arrives later, so messages are pumped every 20 ms
                            // until the label holds something other than blank or loading, for at
                            // most 20 seconds.
                            while ((status.Text == "" || status.Text == PatchResources2.CrowdstrikeLoading) && DateTime.Now < deadline)
                            {
                                Application.DoEvents();
                                Thread.Sleep(20);
                            }
                            return status.Text;
                        };
                        center.Named<TextBox>("textBoxCustomerID").Text = "customer-1";
                        // Index 0 is the Local endpoint, as the second test's reopened dialog
                        // confirms.
                        center.Named<ComboBox>("comboBoxEndpoints").SelectedIndex = 0;
                        Assert.Equal(PatchResources2.CrowdstrikeInvalidCreds, test("wrong"));
                        Assert.Equal(PatchResources2.CrowdstrikeSuccess, test("secret-1"));
                        // Unlike in the second test, no confirmation is answered here, because the
                        // credentials were just tested.
                        center.Named<Button>("buttonSave").PerformClick();
                    });
                    CrowdStrikeConfig saved = CrowdStrikeConfig.GetCrowdStrikeConfig();
                    // The customer ID is stored as ClientId and the API key as ClientSecret,
                    // together with the last test's result.
                    Assert.Equal(new[] { "customer-1", "secret-1", "Success" }, new[] { saved.ClientId, saved.ClientSecret, saved.LastConnectionStatus });
                }
            }
            finally
            {
                listener.Close();
            }
        }

        // Common settings > CrowdStrike action center: credentials saved without a connection test (the user
        // confirms) are shown again, with their cloud, when the action center is reopened.
        [Fact]
        public void ActionCenter_SavedCredentials_ShowWhenReopened()
        {
            using (Console console = new Console())
            {
                Dialogs.Answer(() => console.Click("crowdStrikeActionCenterToolStripMenuItem"), center =>
                {
                    Assert.IsType<CrowdStrikeActionCenter>(center);
                    center.Named<TextBox>("textBoxCustomerID").Text = "customer-1";
                    center.Named<TextBox>("textBoxApiKey").Text = "secret-1";
                    center.Named<ComboBox>("comboBoxEndpoints").SelectedIndex = 0;
                    center.Named<Button>("buttonSave").PerformClick();
                }, Dialogs.Yes); // saved though the connection was not tested

                Dialogs.Answer<CrowdStrikeActionCenter>(() => console.Click("crowdStrikeActionCenterToolStripMenuItem"), center =>
                {
                    Assert.Equal("customer-1", center.Named<TextBox>("textBoxCustomerID").Text);
                    Assert.Equal("secret-1", center.Named<TextBox>("textBoxApiKey").Text);
                    // The endpoint combo shows Local, the entry that index 0 chose.
                    Assert.Equal("Local", center.Named<ComboBox>("comboBoxEndpoints").Text);
                    center.Close();
                });
            }
        }
    }
}
