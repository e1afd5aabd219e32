namespace IxroRo
{
    /// <summary>
    /// Size of the plus/minus expand button. Only the four named sizes resize the button; the other
    /// values leave the size the designer gave it.
    /// </summary>
    public enum ExpandButtonSize
    {
        VerySmall,
        Small,
        Medium,
        Large,
        Normal,
        Standard,
        DoubleSmall,
        ShowOnlyMouseOver
    }
}
