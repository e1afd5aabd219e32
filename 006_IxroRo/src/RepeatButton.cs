/*
 * Turns a held mouse press into a stream of counted clicks. A mouse down arms a WinForms timer
 * with the start delay. The first tick while the button is still held sets repeating and switches
 * the timer to the repeat interval, and from then on every tick raises RepeatClickIncremented with
 * the running count. Releasing or leaving the button stops the timer through RepeatClickDone,
 * which reports the final count. While TouchScrollSupporter reports scrolling, clicks and both
 * events are suppressed, and the background image swaps between the captured up image and an
 * optional down image.
 */
using IxroRo.PInvoke.User32;
using IxroRo.TouchSupport;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public class RepeatButton : Button
    {
        /// <summary>
        /// Carries the count since the last fresh mouse down, starting at 1.
        /// </summary>
        public event EventHandler<int> RepeatClickIncremented;
        public event EventHandler<int> RepeatClickDone;

        /// <summary>
        /// Milliseconds before the first repeat; overwritten from system keyboard settings on each
        /// fresh press while useSystemRepeatSettings is true.
        /// </summary>
        protected int repeatDelay = 500;
        protected int repeatInterval = 100;
        protected bool useSystemRepeatSettings = true;

        protected int repeatCount;

        /// <summary>
        /// Starting true makes a mouse up with no prior press take the done path, which does
        /// nothing while the timer is off.
        /// </summary>
        protected bool repeating = true; // set to true once the autorepeat kicks in
        protected bool mouseDown;

        protected System.Windows.Forms.Timer repeatTimer = new System.Windows.Forms.Timer();
        protected Image backgroundImageUp;
        protected Image backgroundImageDown;
        private System.ComponentModel.IContainer components;

        public RepeatButton()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Runs before OnCreateControl captures the up image, so here it assigns the still-null
            // up image.
            SetBackgroundImage();

            repeatTimer.Tick += new EventHandler(repeatTimer_Tick);
        }

        /// <summary>
        /// The up and down images are disposed with the button, so images given to it become owned
        /// by it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                repeatTimer?.Dispose();
                backgroundImageUp?.Dispose();
                backgroundImageDown?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region class properties

        [DefaultValue(true)]
        public bool UseSystemRepeatSettings
        {
            get { return useSystemRepeatSettings; }
            set { useSystemRepeatSettings = value; }
        }

        [DefaultValue(500)]
        public int RepeatDelay
        {
            get { return repeatDelay; }
            set { repeatDelay = value; }
        }

        [DefaultValue(100)]
        public int RepeatInterval
        {
            get { return repeatInterval; }
            set { repeatInterval = value; }
        }

        [DefaultValue(null)]
        public Image BackgroundImageDown
        {
            get { return backgroundImageDown; }
            set { backgroundImageDown = value; }
        }

        #endregion

        #region class overrides

        protected override void OnClick(EventArgs e)
        {
            if (TouchScrollSupporter.ScrollingNow)
                return;

            base.OnClick(e);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Captured after creation so the image set by the designer or caller is the one shown
            // while not pressed.
            backgroundImageUp = BackgroundImage;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);

            // A press that arrives while the timer still runs keeps the current count and interval
            // instead of starting a fresh delay.
            if (repeatTimer.Enabled)
            {
                repeatTimer.Enabled = false;
            }
            else
            {
                if (useSystemRepeatSettings)
                {
                    int repeatSetting = 0;

                    // Keyboard delay setting n maps to (n + 1) * 250, so 1 gives 500 ms.
                    if (NativeMethods.SystemParametersInfo(
                        NativeMethods.SystemParametersInfoActionType.SPI_GETKEYBOARDDELAY,
                        0, ref repeatSetting, 0))
                        repeatDelay = (repeatSetting + 1) * 250;

                    // The same variable is reused for speed; speed 0 gives 1000 / 2.5 = 400 ms and
                    // speed 31 gives 1000 / 30, rounded to 33 ms.
                    if (NativeMethods.SystemParametersInfo(
                        NativeMethods.SystemParametersInfoActionType.SPI_GETKEYBOARDSPEED,
                        0, ref repeatSetting, 0))
                        repeatInterval = Convert.ToInt32(1000 / (2.5 + ((double)repeatSetting / 31.0) * 27.5));
                }

                // let the autorepeat begin...
                repeatCount = 0;
                repeating = false;
                repeatTimer.Interval = repeatDelay;
            }

            repeatTimer.Enabled = true;
            mouseDown = true;
            SetBackgroundImage();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            // A quick click released before the delay raises an increment with count 1 here and
            // leaves the timer running; the next tick sees count 1 and not repeating, and raises
            // done with 1.
            if (repeating)
            {
                // stop autorepeat and send an event
                // telling the world how often we repeated
                SendRepeatClickDone();
            }
            else
                // the autorepeat hasn't kicked in yet
                // regular click it is
                SendRepeatClickIncrement();

            mouseDown = false;
            SetBackgroundImage();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Has effect only if the timer is still on, ending the repeat without waiting for a
            // mouse up.
            SendRepeatClickDone();

            mouseDown = false;
            SetBackgroundImage();
        }

        #endregion

        #region event handling

        private void repeatTimer_Tick(object sender, EventArgs e)
        {
            // The count is still zero only on the first tick after the delay, which is what
            // switches repeating on while the button is still held.
            if (repeatCount == 0 && mouseDown)
            {
                // the repeat delay has expired, let the autorepeat begin...
                repeating = true;
            }

            // repeating is already true at this point on every tick, because the check above sets
            // it whenever the count is zero and the button is held.
            if (repeating)
            {
                // Switches from the start delay to the repeat interval on the first repeating
                // tick; later ticks set the same value again.
                repeatTimer.Interval = repeatInterval;
                SendRepeatClickIncrement();
            }
            else
                SendRepeatClickDone();
        }

        #endregion

        #region send repeat events

        private void SendRepeatClickIncrement()
        {
            // Returning early leaves the count unchanged, so a press during touch scrolling can
            // end with done reporting 0.
            if (TouchScrollSupporter.ScrollingNow)
                return;

            repeatCount++;

            RepeatClickIncremented?.Invoke(this, repeatCount);
        }

        private void SendRepeatClickDone()
        {
            if (TouchScrollSupporter.ScrollingNow)
                return;

            // The timer state lets done fire at most once per press: mouse up and mouse leave both
            // call this, and only the first finds the timer on.
            if (repeatTimer.Enabled)
            {
                repeatTimer.Enabled = false;
                RepeatClickDone?.Invoke(this, repeatCount);
            }
        }
        #endregion


        protected virtual void SetBackgroundImage()
        {
            // Without a down image the current image stays while pressed.
            if (mouseDown)
            {
                if (backgroundImageDown != null)
                    BackgroundImage = backgroundImageDown;
            }
            else
                BackgroundImage = backgroundImageUp;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            FlatStyle = FlatStyle.Flat;
            ResumeLayout(false);
        }

        #endregion
    }
}
