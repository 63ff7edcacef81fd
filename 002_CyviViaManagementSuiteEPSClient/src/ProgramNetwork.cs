/*
 * Dialog listing the files returned by Fileinfo.Read, one row per file, with two marker columns
 * taken from bits of each entry's client data. Rows are filled on Load and again on F5. Owner
 * drawing replaces "x" cells with the first image in the image list, and clicking a column flips
 * the built-in sort order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public partial class ProgramNetwork : Form
    {
        public ProgramNetwork()
        {
            this.InitializeComponent();

            NetworkLV.DrawColumnHeader += NetworkLV_DrawColumnHeader;
            NetworkLV.DrawSubItem += NetworkLV_DrawSubItem;
            // Owner drawing is turned on after both draw handlers are attached. Headers keep
            // default drawing.
            NetworkLV.OwnerDraw = true;
        }

        private void ProgramNetwork_Load(object sender, EventArgs e)
        {
            UpdateList();            
        }

        void NetworkLV_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        void NetworkLV_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Column 0, the filename, is always drawn as text. Only later cells holding exactly
            // "x" become an icon, placed 10 pixels in from the cell's left edge.
            if (e.ColumnIndex > 0 && e.SubItem.Text == "x")
            {
                e.DrawDefault = false;
                e.DrawBackground();
                e.Graphics.DrawImage(imageList1.Images[0], e.SubItem.Bounds.Location.X + 10, e.SubItem.Bounds.Location.Y);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        private void UpdateList()
        {
            List<Fileinfo.FileinfoItem> fileinfo = Fileinfo.Read();

            NetworkLV.BeginUpdate();

            // Clearing first makes F5 replace the rows rather than append to them. BeginUpdate and
            // EndUpdate suppress redrawing while the list is rebuilt.
            NetworkLV.Items.Clear();

            foreach (var row in fileinfo)
            {
                var item = new ListViewItem() {Text = row.filename};
                // Each column shows "x" when its bit is set. For example, client data 0x220 marks
                // both columns, while 0x200 marks only the first.
                item.SubItems.Add((row.clientData & 0x200u) != 0 ? "x" : "");
                item.SubItems.Add((row.clientData & 0x20u) != 0 ? "x" : "");
                NetworkLV.Items.Add(item);
            }

            NetworkLV.EndUpdate();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void NetworkLV_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                UpdateList();
            }
        }

        private void NetworkLV_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // With no item sorter assigned, ListView sorts by item text, the filename, whichever
            // column was clicked.
            NetworkLV.Sorting = NetworkLV.Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            NetworkLV.Sort();
        }
    }
}
