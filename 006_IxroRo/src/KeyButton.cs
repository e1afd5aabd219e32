/*
 * A key for an on-screen keyboard, built on RepeatButton. It paints itself with double buffering,
 * picks a pair of released and pressed background images from its Function value, and shrinks its
 * font so the caption fits inside the button. Setting Text reassigns Font, so the font is trimmed
 * again for each new caption. The components container is created in the constructor and released
 * in Dispose.
 */
#pragma warning disable IDE1006
using System;
using System.Drawing;
using System.Windows.Forms;

using IxroRo.Properties;

namespace IxroRo
{
    public class KeyButton : RepeatButton
    {
        protected KeyButtonFunction function;

        private System.ComponentModel.IContainer components;

        public KeyButton()
        {
            this.InitializeComponent();

            // UserPaint together with OptimizedDoubleBuffer and AllPaintingInWmPaint draws the
            // button off-screen, and ResizeRedraw repaints the whole control when its size
            // changes.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.Margin                  = new Padding(0);
            this.BackgroundImageLayout   = ImageLayout.Stretch;
            // Size is set before Font below, so TrimFont measures the starting 18pt font against a
            // 48 by 48 button.
            this.Size                    = new Size(48, 48);

            this.UseVisualStyleBackColor = false;
            this.Font                    = new Font("Verdana", (float)18, FontStyle.Bold, GraphicsUnit.Point, 0);
        }

        [System.ComponentModel.DefaultValue(KeyButtonFunction.None)]
        public virtual KeyButtonFunction Function
        {
            get { return function; }
            set
            {
                function = value;

                // The Space and default cases both use the plain key images.
                switch (function)
                {
                    case KeyButtonFunction.BackSpace:
                        this.BackgroundImage       = Resources.backKey_Off;
                        this.BackgroundImageDown   = Resources.backKey_On;
                        break;

                    case KeyButtonFunction.Ok:
                        this.BackgroundImage       = Resources.checkMarkButton_Off;
                        this.BackgroundImageDown   = Resources.checkMarkButton_On;
                        break;

                    case KeyButtonFunction.IncrementUp:
                        this.BackgroundImage       = Resources.NumPad_spinButtonUp_Off;
                        this.BackgroundImageDown   = Resources.NumPad_spinButtonUp_On;
                        break;

                    case KeyButtonFunction.IncrementDown:
                        this.BackgroundImage       = Resources.NumPad_spinButtonDown_Off;
                        this.BackgroundImageDown   = Resources.NumPad_spinButtonDown_On;
                        break;

                    case KeyButtonFunction.Space:
                        this.BackgroundImage       = Resources.key_Off;
                        this.BackgroundImageDown   = Resources.key_On;
                        break;

                    case KeyButtonFunction.SwitchKeyBoard:
                        this.BackgroundImage       = Resources.Globe_Off;
                        this.BackgroundImageDown   = Resources.Globe_On;
                        break;

                    default:
                        this.BackgroundImage       = Resources.key_Off;
                        this.BackgroundImageDown   = Resources.key_On;
                        break;
                }
            }
        }

        public override Font Font
        {
            set
            {
                // Every font assigned here passes through TrimFont, so the stored font may be
                // smaller than the one given.
                base.Font = this.TrimFont(value);
            }
            get
            {
                return base.Font;
            }
        }

        public override string Text
        {
            set
            {
                base.Text = value;
                // The current font is passed back through the setter, so shrinking starts from the
                // already trimmed size and a shorter caption does not make the font grow again.
                this.Font = this.Font;
            }
            get
            {
                return base.Text;
            }
        }


        private Font TrimFont(Font font)
        {
            // This ends the recursion: a font below 6pt is returned even if the text still does
            // not fit.
            if (font.Size < 6)
                return font;

            if (!String.IsNullOrEmpty(Text))
            {
                // The text must fit within the button less 8 pixels each way. On a 48-pixel button
                // the limit is 40, so an 18pt caption that is too wide is tried again at 17.5,
                // then 17, and so on.
                if (TextRenderer.MeasureText(Text, font).Width > this.Width - 8 || TextRenderer.MeasureText(Text, font).Height > this.Height - 8)
                    font = TrimFont(new Font(font.FontFamily, font.Size - (float).5, font.Style));
            }

            return font;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }


        protected override void Dispose(bool disposing)
        {
            // The components container is only disposed when disposing is true.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
