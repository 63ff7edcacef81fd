/*
 * Modal dialog describing one file. The constructor stores the path and shows it as the tooltip of
 * the name box. AdditionalInformation may be called before Display to append extra caption lines.
 * Display collects version fields, icon, size and signer through FileInformation, builds the info
 * text, resizes the dialog to fit and shows it modally. The static Display creates, shows and
 * disposes an instance in one call.
 */
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public partial class ProgramInfoDialog : Form
    {
        readonly string FullFilename;
        readonly ToolTip toolTip;
        String extra = "";

        public ProgramInfoDialog(string fullFilename)
        {
            this.InitializeComponent();
            this.FullFilename = fullFilename;
            toolTip = new ToolTip();
            toolTip.SetToolTip(this.FileNameTextBox, fullFilename);
        }

        /// <summary>
        /// Appends "caption: value\r\n" using info, or alt when info is empty, and nothing when
        /// both are empty. For example, caption "Version" with info "" and alt "n/a" appends
        /// "Version: n/a\r\n".
        /// </summary>
        void AddInfoIfNotEmpty(ref string text, string caption, string info, string alt = null)
        {
            if (!String.IsNullOrEmpty(info))
            {
                text += caption + ": " + info + "\r\n";
            }
            else if(!String.IsNullOrEmpty(alt))
            { 
                text += caption + ": " + alt + "\r\n";
            }
        }

        public void AdditionalInformation(string caption, string info)
        {
            this.AddInfoIfNotEmpty(ref extra, caption, info);
        }

        public void Display(IWin32Window owner)
        {
            FileInformation fileInformation = new FileInformation(this.FullFilename);

            string CompanyName, FileDescription, FileVersion;
            fileInformation.GetFileVersionInfo(out FileDescription, out FileVersion, out CompanyName);
            this.FileNameTextBox.Text = fileInformation.FileName;
            this.DescriptionTextBox.Text = FileDescription;

            this.icon.Image = fileInformation.GetIconBitmap();

            string text = "";

            AddInfoIfNotEmpty(ref text, Resources.TextCompany, CompanyName);
            AddInfoIfNotEmpty(ref text, Resources.TextVersion, FileVersion);
            long length = fileInformation.GetFileSize();
            if (length != 0)
            {
                // Size is floored to whole kilobytes: 5000 bytes gives 4.88, shown as "4 KB". A
                // non-zero file under 1024 bytes shows "0 KB", while a length of 0 adds no line at
                // all.
                text += String.Format("{0}: {1} KB\r\n", Resources.TextSize, Math.Floor(length / 1024.0));
            }

            //digital sig
            AddInfoIfNotEmpty(ref text, Resources.TextDigitalSignature, fileInformation.GetSignerName());

            //EXTRA
            if (!String.IsNullOrEmpty(extra))
            {
                text += extra;
            }

            // Trailing line breaks are trimmed so the measured height does not include an empty
            // last line.
            this.InformationTextBox.Text = text.TrimEnd(new char[] { '\r', '\n' });

            var textSize = TextRenderer.MeasureText(this.InformationTextBox.Text, this.InformationTextBox.Font);
            // This is a height difference: positive grows the box, negative shrinks it. The button
            // and the form move by the same amount so the layout stays consistent.
            int newHeight = textSize.Height - this.InformationTextBox.Height;
            this.InformationTextBox.Height = textSize.Height;
            btnOk.Location = new System.Drawing.Point(btnOk.Location.X, btnOk.Location.Y + newHeight);
            this.Height += newHeight;

            ShowDialog(owner);
        }

        public static void Display(IWin32Window owner, string FileName)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // disposes it once ShowDialog returns.
            using (ProgramInfoDialog programInfo = new ProgramInfoDialog(FileName))
            {
                programInfo.Display(owner);
            }
        }

        private void ProgramInfoDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // The designer sets KeyPreview, so Escape reaches the form even while a text box has
            // focus.
            if (e.KeyCode == Keys.Escape)
                Close();
        }
    }
}
