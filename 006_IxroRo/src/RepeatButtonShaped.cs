using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Repeat button whose outline is given by Path; the area outside the path is not part of the
    /// button.
    /// </summary>
    public class RepeatButtonShaped : RepeatButton
    {
        private GraphicsPath path;

        public RepeatButtonShaped()
        {
            BackgroundImageLayout = ImageLayout.Stretch;
            FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// Image shown while the button is not pressed.
        /// </summary>
        [DefaultValue(null)]
        public Image BackgroundImageUp
        {
            get { return backgroundImageUp; }
            set
            {
                backgroundImageUp = value;
                SetBackgroundImage();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GraphicsPath Path
        {
            get { return path; }
            set
            {
                path = value;
                Region = path == null ? null : new Region(path);
                Invalidate();
            }
        }

        protected override void OnCreateControl()
        {
            // The base keeps the image present at creation as the released image; a released
            // image set before creation stays.
            Image up = backgroundImageUp;
            base.OnCreateControl();
            if (up != null)
                backgroundImageUp = up;
            SetBackgroundImage();
        }
    }
}
