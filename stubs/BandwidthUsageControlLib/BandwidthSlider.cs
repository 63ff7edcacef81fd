// Stand-in for the suite's bandwidth-usage slider: a track bar of the percentage of bandwidth to use, with
// the percentage shown beside it.
using System;
using System.Windows.Forms;

namespace CyviVia.WinForms.Control.BandwidthUsageControlLib
{
    public class BandwidthSlider : UserControl
    {
        private readonly TrackBar _trackBar;
        private readonly Label _percent;

        public BandwidthSlider()
        {
            _trackBar = new TrackBar { Minimum = 1, Maximum = 100, TickFrequency = 10, Dock = DockStyle.Fill };
            _percent = new Label { Dock = DockStyle.Right, Width = 44, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            _trackBar.ValueChanged += (s, e) => _percent.Text = _trackBar.Value + "%";
            Controls.Add(_trackBar);
            Controls.Add(_percent);
            Height = 45;
            _percent.Text = _trackBar.Value + "%";
        }

        /// <summary>The percentage of bandwidth, 1 to 100; a stored value outside is brought to the nearest end.</summary>
        public int Value
        {
            get { return _trackBar.Value; }
            set { _trackBar.Value = Math.Max(_trackBar.Minimum, Math.Min(_trackBar.Maximum, value)); }
        }
    }
}
