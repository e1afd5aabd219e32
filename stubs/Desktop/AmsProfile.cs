// Stand-in for the AMS.Profile library (not on NuGet): profile files of sections and entries,
// read and written for real. Xml: <profile><section name="..."><entry name="...">value</entry></section></profile>.
// Ini: "[section]" lines followed by "key=value" lines. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace AMS.Profile
{
    public interface IReadOnlyProfile
    {
        string Name { get; }
        object GetValue(string section, string entry);
        string GetValue(string section, string entry, string defaultValue);
        int GetValue(string section, string entry, int defaultValue);
        double GetValue(string section, string entry, double defaultValue);
        bool GetValue(string section, string entry, bool defaultValue);
        bool HasSection(string section);
        bool HasEntry(string section, string entry);
        string[] GetSectionNames();
        string[] GetEntryNames(string section);
    }

    public interface IProfile : IReadOnlyProfile
    {
        void SetValue(string section, string entry, object value);
        void RemoveEntry(string section, string entry);
        void RemoveSection(string section);
    }

    /// <summary>
    /// The profile's data as ordered sections of ordered entries. Without a buffer each call reads the
    /// file and each change writes it back; inside Buffer() the file is read once and written when the
    /// buffer is disposed.
    /// </summary>
    public abstract class Profile : IProfile
    {
        private List<KeyValuePair<string, List<KeyValuePair<string, string>>>> data;
        private int bufferDepth;
        private bool changed;

        protected Profile(string fileName)
        {
            Name = fileName;
        }

        /// <summary>The file name.</summary>
        public string Name { get; private set; }

        protected abstract List<KeyValuePair<string, List<KeyValuePair<string, string>>>> Read();
        protected abstract void Write(List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections);

        /// <summary>Holds the file in memory until the returned object is disposed. lockFile is accepted for the callers; the file is not held open.</summary>
        public IDisposable Buffer(bool lockFile = false)
        {
            if (bufferDepth++ == 0)
            {
                data = Read();
                changed = false;
            }
            return new ProfileBuffer(this);
        }

        private sealed class ProfileBuffer : IDisposable
        {
            private Profile owner;
            public ProfileBuffer(Profile owner) { this.owner = owner; }
            public void Dispose()
            {
                if (owner == null) return;
                var p = owner;
                owner = null;
                if (--p.bufferDepth == 0)
                {
                    if (p.changed) p.Write(p.data);
                    p.data = null;
                }
            }
        }

        private List<KeyValuePair<string, List<KeyValuePair<string, string>>>> Sections
        {
            get { return bufferDepth > 0 ? data : Read(); }
        }

        private void Commit(List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections)
        {
            if (bufferDepth > 0)
                changed = true;
            else
                Write(sections);
        }

        private static List<KeyValuePair<string, string>> Find(List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections, string section)
        {
            foreach (var s in sections)
                if (s.Key == section) return s.Value;
            return null;
        }

        /// <summary>
        /// Names are neither checked nor trimmed here, so a null section or entry just finds no
        /// match. The AMS.Profile library instead throws ArgumentNullException for a null section
        /// or entry and trims the names.
        /// </summary>
        public object GetValue(string section, string entry)
        {
            var s = Find(Sections, section);
            if (s == null) return null;
            foreach (var e in s)
                if (e.Key == entry) return e.Value;
            return null;
        }

        public string GetValue(string section, string entry, string defaultValue)
        {
            return GetValue(section, entry) is string v ? v : defaultValue;
        }

        public int GetValue(string section, string entry, int defaultValue)
        {
            var v = GetValue(section, entry) as string;
            return v == null ? defaultValue : Convert.ToInt32(v, CultureInfo.CurrentCulture);
        }

        public double GetValue(string section, string entry, double defaultValue)
        {
            var v = GetValue(section, entry) as string;
            return v == null ? defaultValue : Convert.ToDouble(v, CultureInfo.CurrentCulture);
        }

        public bool GetValue(string section, string entry, bool defaultValue)
        {
            var v = GetValue(section, entry) as string;
            if (v == null) return defaultValue;
            if (bool.TryParse(v, out bool b)) return b;
            return Convert.ToInt32(v, CultureInfo.CurrentCulture) != 0;
        }

        /// <summary>Stores value.ToString() (current culture); a null value removes the entry.</summary>
        public void SetValue(string section, string entry, object value)
        {
            if (value == null)
            {
                RemoveEntry(section, entry);
                return;
            }
            string text = Convert.ToString(value, CultureInfo.CurrentCulture);
            var sections = Sections;
            var s = Find(sections, section);
            if (s == null)
            {
                s = new List<KeyValuePair<string, string>>();
                sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(section, s));
            }
            int i = s.FindIndex(e => e.Key == entry);
            var pair = new KeyValuePair<string, string>(entry, text);
            if (i < 0) s.Add(pair); else s[i] = pair;
            Commit(sections);
        }

        public void RemoveEntry(string section, string entry)
        {
            var sections = Sections;
            var s = Find(sections, section);
            if (s != null && s.RemoveAll(e => e.Key == entry) > 0)
                Commit(sections);
        }

        public void RemoveSection(string section)
        {
            var sections = Sections;
            if (sections.RemoveAll(s => s.Key == section) > 0)
                Commit(sections);
        }

        public bool HasSection(string section)
        {
            return Find(Sections, section) != null;
        }

        public bool HasEntry(string section, string entry)
        {
            return GetValue(section, entry) != null;
        }

        public string[] GetSectionNames()
        {
            return Sections.Select(s => s.Key).ToArray();
        }

        /// <summary>Entry names of the section; empty when the section is absent.</summary>
        public string[] GetEntryNames(string section)
        {
            var s = Find(Sections, section);
            return s == null ? new string[0] : s.Select(e => e.Key).ToArray();
        }
    }

    public class Xml : Profile
    {
        public Xml(string fileName) : base(fileName)
        {
        }

        /// <summary>Name of the root element written to a new file.</summary>
        public string RootName { get; set; } = "profile";

        protected override List<KeyValuePair<string, List<KeyValuePair<string, string>>>> Read()
        {
            var sections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();
            if (!File.Exists(Name))
                return sections;
            var doc = XDocument.Load(Name, LoadOptions.PreserveWhitespace);
            foreach (var sec in doc.Root.Elements("section"))
            {
                var entries = sec.Elements("entry")
                    .Select(e => new KeyValuePair<string, string>((string)e.Attribute("name"), e.Value)).ToList();
                sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>((string)sec.Attribute("name"), entries));
            }
            return sections;
        }

        protected override void Write(List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections)
        {
            string root = RootName;
            if (File.Exists(Name))
                root = XDocument.Load(Name).Root.Name.LocalName;
            var doc = new XDocument(new XElement(root,
                sections.Select(s => new XElement("section", new XAttribute("name", s.Key),
                    s.Value.Select(e => new XElement("entry", new XAttribute("name", e.Key), e.Value))))));
            string dir = Path.GetDirectoryName(Path.GetFullPath(Name));
            Directory.CreateDirectory(dir);
            doc.Save(Name);
        }
    }

    public class Ini : Profile
    {
        public Ini(string fileName) : base(fileName)
        {
        }

        protected override List<KeyValuePair<string, List<KeyValuePair<string, string>>>> Read()
        {
            var sections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();
            if (!File.Exists(Name))
                return sections;
            List<KeyValuePair<string, string>> current = null;
            foreach (string raw in File.ReadAllLines(Name))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';')
                    continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    current = new List<KeyValuePair<string, string>>();
                    sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(line.Substring(1, line.Length - 2).Trim(), current));
                }
                else if (current != null)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        current.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
                }
            }
            return sections;
        }

        protected override void Write(List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections)
        {
            var text = new StringBuilder();
            foreach (var s in sections)
            {
                text.Append('[').Append(s.Key).AppendLine("]");
                foreach (var e in s.Value)
                    text.Append(e.Key).Append('=').AppendLine(e.Value);
                text.AppendLine();
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(Name));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Name, text.ToString());
        }
    }
}
