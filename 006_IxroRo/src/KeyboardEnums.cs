using System;

namespace IxroRo
{
    public enum KeyboardType
    {
        Numeric,
        Slider,
        Alpha,
        /// <summary>
        /// The alpha keyboard, for a caller that shows it on request rather than for a field.
        /// </summary>
        AlphaNormalTop
    }

    /// <summary>
    /// Requests passed through KeyboardSingleton.NotifyBackgroundWorker. The first three go to the
    /// keyboard form; the others carry a value for the control the keyboard types into.
    /// </summary>
    public enum AsyncEnum
    {
        KeyboardLocation,
        CloseKeyboard,
        Busy,
        NumericUpDown,
        NumericDropDownMenu,
        SliderControl,
        SliderControlDelayed,
        ComboBox,
        TextBox,
        PropertyGrid
    }

    public enum KeyButtonFunction
    {
        None,
        Alpha,
        BackSpace,
        Cancel,
        Down,
        Enter,
        IncrementUp,
        IncrementDown,
        Left,
        Right,
        Up,
        Negate,
        Ok,
        Space,
        SwitchKeyBoard
    }

    /// <summary>
    /// Optional keys of the numeric keyboard.
    /// </summary>
    [Flags]
    public enum NumericButtons
    {
        None = 0,
        Increment = 1,
        DecimalSeparator = 2,
        Negate = 4,
        LargeIncrement = 8,
        DropDown = 16,
        OK = 32,
        STANDARD = Increment | DecimalSeparator
    }
}
