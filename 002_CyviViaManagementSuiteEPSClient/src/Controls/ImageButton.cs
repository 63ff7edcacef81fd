/*
 * A panel that acts as an image button by swapping its background image among a normal, a hover
 * and a selected picture. The image setters and the mouse enter, leave, down and up handlers each
 * update their state field and then call updateImage, which picks the picture to show. In the
 * default mode the selected picture shows only while the mouse button is held down. In toggle mode
 * each press flips the state and release leaves it as it is.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CyviVia.ManagementSuite.EPS.Client.Controls
{
    class ImageButton : Panel
    {
        [Description("Image")]
        [Category("Appearance")]
        public Image BackgroundImageNormal
        {
            get
            {
                return backgroundImageNormal;
            }
            set
            {
                backgroundImageNormal = value;
                updateImage();
            }
        }

        /// <summary>
        /// Hidden from the designer and from serialization because updateImage sets the shown
        /// picture from the three image properties and the current state.
        /// </summary>
        [Browsable(false)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {           
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        [Description("Image displayed when mouse is hovering the control")]
        [Category("Appearance")]
        public Image BackgroundImageHover
        {
            set
            {
                backgroundImageHover = value;
                updateImage();
            }
            get
            {
                return backgroundImageHover;
            }
        }

        [Description("Image displayed when button is clicked")]
        [Category("Appearance")]
        public Image BackgroundImageSelected
        {
            set
            {
                backgroundImageSelected = value;
                updateImage();
            }
            get
            {
                return backgroundImageSelected;
            }
        }


        [Description("Toggle mode")]
        [Category("Behavior")]
        public bool ToggleMode
        {
            set
            {
                toggleMode = value;
            }
            get
            {
                return toggleMode;
            }
        }

        /// <summary>
        /// True while pressed in the default mode, or latched on after an odd number of presses in
        /// toggle mode.
        /// </summary>
        public bool State
        {
            get
            {
                return clicked;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            mouseHovering = true;
            updateImage();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseHovering = false;
            updateImage();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Priority is pressed, then hover, then normal; for example, in toggle mode with the state
        /// on, leaving the control still shows the selected picture. The selected and hover
        /// pictures are read through their properties.
        /// </summary>
        protected virtual void updateImage()
        {
            if (clicked)
            {
                base.BackgroundImage = BackgroundImageSelected;
                return;
            }

            if (mouseHovering)
            {
                base.BackgroundImage = BackgroundImageHover;
            }
            else
            {
                base.BackgroundImage = backgroundImageNormal;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (toggleMode == false)
                clicked = true;
            else
                clicked = !clicked;

            updateImage();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// In toggle mode release changes nothing, so the state stays latched until the next press.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {           
            if(toggleMode == false)
            {
                clicked = false;
                updateImage();
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Runs a press and then a release. In the default mode it ends unpressed with the normal
        /// or hover picture; in toggle mode it flips the state once.
        /// </summary>
        public void SimulateClick()
        {
            OnMouseDown(null);
            OnMouseUp(null);
        }

        Image backgroundImageNormal;
        Image backgroundImageHover;
        Image backgroundImageSelected;
        /// <summary>
        /// Protected so a derived class can clear the hover flag without going through
        /// OnMouseLeave.
        /// </summary>
        protected bool mouseHovering;
        bool clicked;
        bool toggleMode;
    }
}
