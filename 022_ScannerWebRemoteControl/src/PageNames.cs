namespace ScannerWebRemoteControl
{
    /// <summary>
    /// Names of the pages the code redirects to; MediaSource and PrintPreview also name the
    /// Settings columns of the same name.
    /// </summary>
    public static class PageNames
    {
        public const string Index = "Index";
        public const string CopyApp = "CopyApp";
        public const string ClcWizard = "ClcWizard";
        public const string Copies = "Copies";
        public const string MediaSource = "MediaSource";
        public const string SoftHandling = "SoftHandling";
        public const string Scanning = "Scanning";
        public const string PrintPreview = "PrintPreview";
    }
}
