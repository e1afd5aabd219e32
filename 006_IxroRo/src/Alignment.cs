namespace IxroRo
{
    /// <summary>
    /// Side of the header on which the expand button of a FlowHeaderPanel sits; the Middle values
    /// centre it vertically, as the header always does.
    /// </summary>
    public enum Alignment
    {
        Left,
        Right,
        MiddleLeft,
        MiddleRight
    }
}
