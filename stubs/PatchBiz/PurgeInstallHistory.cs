// Stand-in for the patch business layer's dialog that purges a device's install history older than a chosen date.
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public class PurgeInstallHistory : StyledForm.StyledForm
    {
        private readonly int _computerIdn;
        private readonly DateTimePicker _before = new DateTimePicker { Left = 12, Top = 40, Width = 200, Format = DateTimePickerFormat.Short };

        public PurgeInstallHistory(int computerIdn)
        {
            _computerIdn = computerIdn;
            Text = PatchResources.GetString("PurgeInstallHistory.Title");
            ClientSize = new System.Drawing.Size(320, 120);
            _before.Value = DateTime.Now.Date;
            Label label = new Label { Left = 12, Top = 14, Width = 290, Text = PatchResources.GetString("PurgeInstallHistory.OlderThan") };
            Button ok = new Button { Text = PatchResources.GetString("ButtonText.OK"), Left = 140, Top = 80, DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = PatchResources.GetString("ButtonText.Cancel"), Left = 228, Top = 80, DialogResult = DialogResult.Cancel };
            ok.Click += delegate { Purge(_before.Value); };
            Controls.AddRange(new Control[] { label, _before, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Deletes the device's history before the date.</summary>
        public void Purge(DateTime before)
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM PatchHistory WHERE Computer_Idn = ? AND ActionDate < ?", _computerIdn, before);
        }
    }
}
