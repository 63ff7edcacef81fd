/*
 * Stacks a vertical list of clickable headings, each followed by an indented, borderless,
 * read-only text block whose height is measured to fit its wrapped text. Adding a summary creates
 * its two controls and parents them at once. Their positions are set only by ArrangeSummaries,
 * which also runs whenever the holder is resized. ClearSummaries removes and disposes every pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public partial class SummaryHolder : UserControl
    {
        /// <summary>
        /// Each entry owns one heading and one text block, both children of this control.
        /// </summary>
        List<SummaryInfo> _summaries = new List<SummaryInfo>();
        const int margin = 4;

        public SummaryHolder()
        {
            InitializeComponent();
        }

        public void AddSummary(string label, string summary, Action DoWhenLabelClicked)
        {
            SummaryInfo info = new SummaryInfo(this, label, summary, DoWhenLabelClicked);
            _summaries.Add(info);
        }

        public void ClearSummaries()
        {
            // Controls are detached before disposal. The list is emptied afterwards, so
            // ArrangeSummaries never meets the nulled fields.
            Controls.Clear();
            foreach (SummaryInfo info in _summaries)
            {
                if (info.Label != null)
                {
                    info.Label.Dispose();
                    info.Label = null;
                }
                if (info.Summary != null)
                {
                    info.Summary.Dispose();
                    info.Summary = null;
                }
            }

            _summaries.Clear();
        }

        public void ArrangeSummaries()
        {
            int next_top = margin;
            SuspendLayout();
            foreach (SummaryInfo info in _summaries)
            {
                info.Label.Location = new System.Drawing.Point(margin, next_top);
                next_top += info.Label.Height;

                info.Summary.Location = new System.Drawing.Point(margin+12, next_top);
                // The width fills the client area up to the right margin. For example, a client
                // width of 300 and a left of 16 give 300 - 16 - 4 = 280.
                int width = ClientRectangle.Width - info.Summary.Left - margin;
                int height;
                using (System.Drawing.Graphics graphics = info.Summary.CreateGraphics())
                {
                    // The wrap width leaves out the box's border (outer width minus client width)
                    // and its left and right Margin, so the measured height matches the text area.
                    System.Drawing.SizeF size = graphics.MeasureString(info.Summary.Text, info.Summary.Font,
                        width - (info.Summary.Width - info.Summary.ClientRectangle.Width) - info.Summary.Margin.Left - info.Summary.Margin.Right);
                    height = Convert.ToInt32(size.Height + 0.5);
                }
                // Border height and the top and bottom Margin are added back, so the outer size
                // holds the measured text.
                info.Summary.Size = new System.Drawing.Size(width, height + (info.Summary.Height - info.Summary.ClientRectangle.Height) + info.Summary.Margin.Top + info.Summary.Margin.Bottom);
                next_top += info.Summary.Height + margin;
            }
            ResumeLayout();
        }

        private void SummaryHolder_SizeChanged(object sender, EventArgs e)
        {
            ArrangeSummaries();
        }
    }

    public class SummaryInfo
    {
        public LinkLabel Label;
        public TextBox Summary;
        public Action DoWhenLabelIsClicked;

        public SummaryInfo(Control parent, string label, string summary, Action doWhenLabelClicked)
        {
            Label = new LinkLabel();
            Label.AutoSize = true;
            Label.Location = new System.Drawing.Point(4, 4);
            Label.Name = "";
            Label.TabStop = true;
            Label.Text = label;
            Label.LinkClicked += new LinkLabelLinkClickedEventHandler(Label_LinkClicked);

            Summary = new TextBox();
            Summary.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Summary.Multiline = true;
            Summary.WordWrap = true;
            Summary.ReadOnly = true;
            Summary.Size = new System.Drawing.Size(249, 26);
            Summary.TabIndex = 0;
            Summary.Text = summary;         
            Summary.BorderStyle = BorderStyle.None;

            parent.Controls.Add(Label);
            // TabIndex is taken from the child count after each Add. The first pair added to an
            // empty parent gets 1 and 2, and later pairs follow in order.
            Label.TabIndex = parent.Controls.Count;
            parent.Controls.Add(Summary);
            Summary.TabIndex = parent.Controls.Count;

            DoWhenLabelIsClicked = doWhenLabelClicked;
        }

        void Label_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The click callback is optional; with none set, clicking the heading does nothing.
            if(DoWhenLabelIsClicked != null)
                DoWhenLabelIsClicked();
        }
    }
}
