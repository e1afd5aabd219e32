namespace IxroRo
{
    /// <summary>
    /// How a drop-down list row is drawn. TouchModeDependant becomes Button in touch mode and Label
    /// otherwise; Button rows are centred on a key image, Separator rows are a rule and every other
    /// style is drawn as a label row with the check mark when selected.
    /// </summary>
    public enum MenuItemStyle
    {
        TouchModeDependant,
        Label,
        Regular,
        Normal,
        Button,
        PopUpMenuButton,
        Separator,
        PictureFirst,
        TopMenu,
        CheckBox,
        RadioButton,
        RadioClickable
    }
}
