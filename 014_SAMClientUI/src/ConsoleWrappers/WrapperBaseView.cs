using System.Windows;
using System.Windows.Controls;

namespace SAM.Client.UI.ConsoleWrappers
{
    /// <summary>
    /// A page the main window (or a console that loads the exported wrappers) puts into its content
    /// area. Each time it is shown, OnInit and then OnLoaded run; OnPageUnload runs when the host
    /// leaves the page.
    /// </summary>
    public class WrapperBaseView : UserControl
    {
        public WrapperBaseView()
        {
            Loaded += (sender, e) =>
            {
                OnInit();
                OnLoaded();
            };
        }

        public virtual void OnInit()
        {
        }

        public virtual void OnLoaded()
        {
        }

        public virtual void OnPageUnload()
        {
        }

        /// <summary>
        /// Shows the given view as the page's content.
        /// </summary>
        protected void SwitchContent(UIElement content)
        {
            if (Content != content)
            {
                Content = content;
            }
        }
    }
}
