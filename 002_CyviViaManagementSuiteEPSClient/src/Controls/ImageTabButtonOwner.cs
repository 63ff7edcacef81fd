/*
 * A designer component that keeps a list of tab buttons. When one of them reports that it was
 * selected, it sets Selected to false on every other listed button that is still selected.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace CyviVia.ManagementSuite.EPS.Client.Controls
{
    class ImageTabButtonOwner : System.ComponentModel.Component
    {
        public void TabSelected(ImageTabButton sender)
        {
            foreach (ImageTabButton button in list)
            {
                if (button != sender && button.Selected)
                    button.Selected = false;
            }
        }

        public void RemoveTabButton(ImageTabButton button)
        {
            list.Remove(button);
        }

        public void AddTabButton(ImageTabButton button)
        {
            list.Add(button);
        }

        readonly List<ImageTabButton> list = new List<ImageTabButton>();
    }
}
