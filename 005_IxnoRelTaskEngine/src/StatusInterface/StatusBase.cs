/*
 * Holds one status message with its severity; lower Severity values are more severe, with
 * FatalError at 0.
 */
namespace IxnoRel.TaskEngine.StatusInterface
{
    public class StatusBase
    {
        public string Description { get; set; }
        public Severity SeverityLevel { get; set; }

        public enum Severity
        {
            FatalError,
            Error,
            Warning,
            Info
        };
    }
}
