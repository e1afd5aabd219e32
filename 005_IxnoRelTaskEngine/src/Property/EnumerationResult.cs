/*
 * Pairs raw values with display strings. The constructor copies both input lists, so later edits
 * to the caller's lists do not affect it, and Empty builds a new instance on each access.
 */
namespace IxnoRel.TaskEngine.Property
{
    public class EnumerationResult<T>
    {
        public EnumerationResult(System.Collections.Generic.IList<T> hardcoded, System.Collections.Generic.IList<string> localized)
        {
            Hardcoded = new System.Collections.Generic.List<T>(hardcoded);
            Localized = new System.Collections.Generic.List<string>(localized);
        }
        public static EnumerationResult<T> Empty => new EnumerationResult<T>(new System.Collections.Generic.List<T>(), new System.Collections.Generic.List<string>());
        public System.Collections.Generic.List<T> Hardcoded { get; }

        public System.Collections.Generic.List<string> Localized { get; }
    }
}
