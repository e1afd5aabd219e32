namespace TELSALIA.Logic.TaskWrapper.Printer
{
    public enum PrinterCommandType
    {
        REFRESH,
        CALIBRATE_PRINTER,
        CLEAR_JOB
    }

    public struct PrinterQueueItem
    {
        public string jobId;
        public string documentName;
        public string status;
        public string user;
        public string submitTime;
    }

    /// <summary>
    /// The jobs of the current printer; only the first count entries of items are live.
    /// </summary>
    public struct PrinterQueueList
    {
        public int count;
        public PrinterQueueItem[] items;
    }

    public struct NetworkPrinterItem
    {
        public string name;
        public string ipAddress;
    }
}
