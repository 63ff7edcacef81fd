using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.EPS.Client;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    [Collection("console")]
    public class AuthorizationCodeTests
    {
        // The operation code a client (002) asks with is turned by the tool's authorization code generator
        // (Common settings > Generate authorization code) into the code that client accepts, for the core's name.
        [Fact]
        public void GeneratedAuthorizationCode_IsAcceptedByTheClientThatAsked()
        {
            using (Console console = new Console())
            {
                string core = DBCache.db.ExecuteScalarP<string>("SELECT CORESERVER FROM METASYSTEMS WHERE SYSTEM_IDN = ?", null, 0);
                AuthorizationCodeRequest request = new AuthorizationCodeRequest(core.ToLower(), (uint)PasswordManager.Operation.BypassDcm);
                string reply = null;

                console.Click("toolStripDropDownButtonCommonSettings");
                Dialogs.Answer<HipsAuthorizationCodeForm>(() => console.Click("toolStripMenuItemGenerateAuthCode"), form =>
                {
                    form.Named<TextBox>("operationCodeBox").Text = request.GetRequestCode;
                    reply = form.Named<TextBox>("authorizationCodeBox").Text;
                    form.Close();
                });

                Assert.True(request.ValidateAuthorizationCode(reply), "the client refused '" + reply + "'");
            }
        }
    }
}
