/*
 * An image button used as one tab in a group: once selected it keeps showing its selected picture
 * and ignores hover until it is deselected. Pressing it sets Selected, which redraws and, on a
 * real change, raises TabSelected or TabDeselected. Selecting also tells the owner, which
 * deselects the other buttons registered with it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CyviVia.ManagementSuite.EPS.Client.Controls
{
    class ImageTabButton : ImageButton
    {
        [Description("Selected")]
        [Category("Appearance")]
        public bool Selected
        {
            set
            {
                // Assigning the current value does nothing, so no redraw and no repeated events.
                if(value != selected)
                {
                    selected = value;                    
                    updateImage();
                    if (selected)
                        OnTabSelected();
                    else
                        OnTabDeselected();
                }
            }
            get
            {
                return selected;
            }
        }

        [Description("Owner")]
        [Category("Design")]
        public ImageTabButtonOwner Owner
        {
            set
            {
                // When switching to another owner, the button is removed from the old owner's list
                // before it is added to the new one.
                if (owner != null && owner != value)
                {                    
                    owner.RemoveTabButton(this);
                }

                if (value != null)
                {
                    owner = value;
                    owner.AddTabButton(this);
                }
            }

            get
            {
                return owner;
            }
        }

        /// <summary>
        /// A selected tab shows the selected picture whatever the hover or press state is.
        /// </summary>
        protected override void updateImage()
        {
            if (selected)
            {
                BackgroundImage = BackgroundImageSelected;
                return;
            }

            base.updateImage();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (selected)
                return;

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Hover is cleared without a redraw, so after deselection the normal picture shows
            // rather than the hover one.
            if (selected)
            {
                mouseHovering = false;
                return;
            }

            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Selected is set first so the owner and event handlers run before the base press
            // logic updates its state and image.
            Selected = true;
            base.OnMouseDown(e);
        }

        protected virtual void OnTabSelected()
        {
            if (owner != null)
                owner.TabSelected(this);

            TabSelected?.Invoke(this, null);
        }

        protected virtual void OnTabDeselected()
        {
            TabDeselected?.Invoke(this, null);
        }

        public event EventHandler TabSelected;
        public event EventHandler TabDeselected;

        bool selected;
        ImageTabButtonOwner owner;
    }
}
