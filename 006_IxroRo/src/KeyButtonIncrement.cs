using System.ComponentModel;
using IxroRo.Properties;

namespace IxroRo
{
    /// <summary>
    /// Step key of a touch keyboard. LeftRight shows the left/right arrows instead of up/down.
    /// Increment is the step; 0 leaves the step to the control being edited.
    /// </summary>
    public class KeyButtonIncrement : KeyButton
    {
        private bool leftRight;

        [DefaultValue(0D)]
        public double Increment { get; set; }

        [DefaultValue(false)]
        public bool LeftRight
        {
            get { return leftRight; }
            set
            {
                leftRight = value;
                Function = Function;
            }
        }

        public override KeyButtonFunction Function
        {
            get { return base.Function; }
            set
            {
                base.Function = value;
                if (!leftRight)
                    return;

                if (value == KeyButtonFunction.IncrementUp)
                {
                    BackgroundImage = Resources.spinButtonRight_Off;
                    BackgroundImageDown = Resources.spinButtonRight_On;
                }
                else if (value == KeyButtonFunction.IncrementDown)
                {
                    BackgroundImage = Resources.spinButtonLeft_Off;
                    BackgroundImageDown = Resources.spinButtonLeft_On;
                }
            }
        }
    }
}
