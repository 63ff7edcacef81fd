using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// Guards the operations that weaken protection with the configured password, or with the
    /// authorization code that the administrator's console makes from the request code shown.
    /// </summary>
    public static class PasswordManager
    {
        public enum Operation
        {
            CertifyFile,
            BypassWhiteList,
            BypassFirewall,
            BypassDcm,
            BypassHips,
            Unload
        }

        public static Configuration Configuration { get; set; } = new Configuration();

        public static bool Authorize(Operation operation)
        {
            return Authorize(operation, out _);
        }

        /// <summary>
        /// Without a configured password every operation is allowed. byAuthorizationCode tells
        /// that an authorization code was given instead of the password.
        /// </summary>
        public static bool Authorize(Operation operation, out bool byAuthorizationCode)
        {
            byAuthorizationCode = false;
            if (string.IsNullOrEmpty(Configuration.PasswordHash))
            {
                return true;
            }
            using (PasswordForm form = new PasswordForm(operation, Configuration))
            {
                bool authorized = form.ShowDialog() == DialogResult.OK;
                byAuthorizationCode = form.ByAuthorizationCode;
                return authorized;
            }
        }

        public static string Hash(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Utils.BytesToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
            }
        }

        /// <summary>
        /// Asks for the password or the authorization code of the request code it shows; a wrong
        /// entry is told and asked again.
        /// </summary>
        private class PasswordForm : Form
        {
            private readonly Configuration configuration;
            private readonly AuthorizationCodeRequest request;
            private readonly TextBox passwordBox = new TextBox { Name = "passwordBox", UseSystemPasswordChar = true, Location = new Point(12, 32), Width = 300 };
            public bool ByAuthorizationCode { get; private set; }

            public PasswordForm(Operation operation, Configuration configuration)
            {
                this.configuration = configuration;
                request = new AuthorizationCodeRequest(configuration.CoreServer.ToLower(), (uint)operation);
                Text = operation.ToString();
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterScreen;
                ClientSize = new Size(324, 140);
                var ok = new Button { Text = Resources.ButtonOK, Location = new Point(156, 104) };
                var cancel = new Button { Text = Resources.ButtonCancel, Location = new Point(237, 104), DialogResult = DialogResult.Cancel };
                ok.Click += Ok_Click;
                AcceptButton = ok;
                CancelButton = cancel;
                Controls.AddRange(new Control[]
                {
                    new Label { Text = "Password or authorization code:", Location = new Point(12, 12), AutoSize = true },
                    passwordBox,
                    new Label { Text = "Request code:", Location = new Point(12, 68), AutoSize = true },
                    new TextBox { Name = "requestCodeBox", Text = request.GetRequestCode, ReadOnly = true, Location = new Point(112, 65), Width = 200 },
                    ok,
                    cancel
                });
            }

            private void Ok_Click(object sender, EventArgs e)
            {
                if (string.Equals(Hash(passwordBox.Text), configuration.PasswordHash, StringComparison.OrdinalIgnoreCase))
                {
                    DialogResult = DialogResult.OK;
                }
                else if (request.ValidateAuthorizationCode(passwordBox.Text.Trim()))
                {
                    ByAuthorizationCode = true;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(this, Resources.IncorrectPasswordExplanation, Resources.IncorrectPassword, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    passwordBox.Clear();
                }
            }
        }
    }
}
