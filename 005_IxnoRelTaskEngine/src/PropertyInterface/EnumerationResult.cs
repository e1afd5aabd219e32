/*
 * Pairs the raw values of an enumerated property with their localized names, copying both input
 * lists so later changes to the callers' lists are not seen.
 */
using System.Collections.Generic;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class EnumerationResult<T>
    {
        public EnumerationResult(IList<T> hardcoded, IList<string> localized)
        {
            Hardcoded = new List<T>(hardcoded);
            Localized = new List<string>(localized);
        }

        public List<T> Hardcoded { get; }

        public List<string> Localized { get; }
    }
}
