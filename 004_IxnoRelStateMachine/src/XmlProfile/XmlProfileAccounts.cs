/*
 * Keeps a list of account name/value pairs stored as entries of the ACCOUNTS profile section. Save
 * and Load first run the base class step and return false if it fails. Load then clears the list
 * and rebuilds it from the entry names in the section, so after a successful load the list mirrors
 * that profile.
 */
using System;
using System.Collections.Generic;
using AMS.Profile;
using IxnoRel.Primitives;

namespace IxnoRel.StateMachine.XmlProfile
{
    public class XmlProfileAccounts : XmlProfileBase
    {
        const int defaultVersion = 1;
        const string section = "ACCOUNTS";

        /// <summary>
        /// Filled by Load and written out by Save, where each Account becomes one entry named by
        /// Entry.
        /// </summary>
        internal List<Account> Accounts = new List<Account>();
        
        public XmlProfileAccounts() : base(defaultVersion, section)
        {
        }
                 
        protected override bool Save(IProfile profile)
        {
            if (!base.Save(profile)) return false;

            for (int i = 0; i < Accounts.Count; i++)
            {
                profile.SetValue(section, Accounts[i].Entry, Accounts[i].Value);
            }

            return true;
        }

        protected override bool Load(IReadOnlyProfile profile)
        {
            if (!base.Load(profile)) return false;

            Accounts.Clear();
            // Version and Creation Time share the section with the accounts, so they are skipped,
            // ignoring case; any other entry name becomes an account.
            foreach (string entryName in profile.GetEntryNames(section))
            {
                if (entryName.Equals("Version", StringComparison.OrdinalIgnoreCase)) continue;
                if (entryName.Equals("Creation Time", StringComparison.OrdinalIgnoreCase)) continue;

                object entryValue = profile.GetValue(section, entryName);

                Accounts.Add(new Account(entryName, entryValue));
            }

            return true;
        }

        /// <summary>
        /// Immutable pair of entry name and raw value.
        /// </summary>
        public struct Account
        {
            private readonly string entry;
            private readonly Object value;

            public string Entry { get { return this.entry; } }
            public Object Value { get { return this.value; } }

            public Account(string entry, Object value)
            {
                this.entry = entry;
                this.value = value;
            }

            public bool Equals(Account eq)
            {
                // Value is typed object, so == here compares references, not contents.
                return entry == eq.entry && value == eq.value;
            }
            public static bool operator ==(Account prop1, Account prop2)
            {
                return prop1.Equals(prop2);
            }
            public static bool operator !=(Account prop1, Account prop2)
            {
                return !prop1.Equals(prop2);
            }
            public override bool Equals(object obj)
            {
                if (obj == null || GetType() != obj.GetType()) return false;
                return Equals((Account) obj);
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
