// Stand-in for VIBlend's themed button: a plain WinForms button that keeps the theme it is given.
using System.Windows.Forms;
using VIBlend.Utilities;

namespace VIBlend.WinForms.Controls
{
    public class vButton : Button
    {
        private VIBLEND_THEME _theme = VIBLEND_THEME.OFFICE2013;

        /// <summary>The theme the button is drawn with; the stand-in draws every theme the same way.</summary>
        public VIBLEND_THEME VIBlendTheme
        {
            get { return _theme; }
            set { _theme = value; Invalidate(); }
        }
    }
}
