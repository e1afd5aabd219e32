/*
 * Translates text between global and local forms using a list of pairs whose first item is global
 * and second is local; both directions scan the same public list.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace LanneVan
{
    public class StringMapperUtility
    {
        public StringMapperUtility(List<Tuple<string,string>> global2LocalTuples)
        {
            Global2LocalTextTuples = global2LocalTuples;
        }

        public List<string> LocalizeText(ICollection<string> globalTexts)
        {
            List<string> localTexts = new List<string>(globalTexts.Count);
            localTexts.AddRange(globalTexts.Select(LocalizeText));
            return localTexts;
        }

        public string LocalizeText(string global)
        {
            // First throws InvalidOperationException when no pair matches; with duplicates, the
            // earliest pair wins.
            return Global2LocalTextTuples.First(x => x.Item1 == global).Item2;
        }

        public string GlobalizeText(string local)
        {
            return Global2LocalTextTuples.First(x => x.Item2 == local).Item1;
        }

        public List<Tuple<string, string>> Global2LocalTextTuples;
    }

}
