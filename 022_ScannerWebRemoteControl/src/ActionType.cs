/*
 * Lists the actions a page handler can receive, each with an explicit number.
 */
namespace ScannerWebRemoteControl
{
    public enum ActionType
    {
        Scan = 0,
        Accept = 1,
        Stop = 2,
        Reject = 3,
        Print = 4,
        Back = 5,
        Back2 = 6,
        Next = 7,
        PrintPreview = 8,
        Refresh = 9,
    }
}
