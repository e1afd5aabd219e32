/*
 * A serializable mail recipient with a display form, ordered by name and then by address, both
 * compared ordinally.
 */
using System;
using System.Xml.Serialization;

namespace IxnoRel.Features.Mail {
    [Serializable]
    public class Recipient : IComparable {

        public Recipient() {
            Name = string.Empty;
            Address = string.Empty;
        }

        [XmlAttribute()]
        public string Name { get; set; }

        public string Address { get; set; }

        [XmlIgnore()]
        public string DisplayAs {
            // With an empty name only the address shows. Otherwise Name "N" and Address "A" give
            // "N <A>".
            get { return string.IsNullOrEmpty(Name) ? Address : string.Format("{0} <{1}>", Name, Address); }
        }

        public int CompareTo(object obj) {
            // The cast throws when obj is not a Recipient, and a null obj throws when Name is
            // read.
            int result = string.CompareOrdinal(Name, ((Recipient) obj).Name);
            return result == 0 ? string.CompareOrdinal(Address, ((Recipient) obj).Address) : result;
        }
    }
}
