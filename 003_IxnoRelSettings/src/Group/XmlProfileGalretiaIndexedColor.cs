/*
 * Stores an IndexedColorMap as two text entries in the "INDEXED COLORS PROFILE" section of a
 * profile. Saving first runs the base save and compresses the map's indices. It then writes
 * Input2Index as "hex-input index" pairs and Index2Output as "index hex-output" pairs, each joined
 * with "; ". Loading runs the base load and parses both entries back into the map's two
 * dictionaries, replacing their contents. The file constructor loads immediately. The static Save
 * wraps a given map in a fresh profile and writes it.
 */
using System;
using System.Collections.Generic;

using AMS.Profile;
using IxnoRel.Primitives;
using IxnoRel.Features;


namespace IxnoRel.Settings.Group
{
  public class XmlProfileGalretiaIndexedColor : XmlProfileBase
  {
    private IndexedColorMap indexedColorMap = new IndexedColorMap();

    private const int defaultVersion = 1;
    private const string section = "INDEXED COLORS PROFILE";
    private const string entryInput2Index = "Input2Index";
    private const string entryIndex2Output = "Index2Output";

    #region Constructor(s)
    public XmlProfileGalretiaIndexedColor()
      : base(defaultVersion, XmlProfileGalretiaIndexedColor.section)
    {
    }
    /// <summary>
    /// Calls Load(file) during construction, so IndexedColorMap already holds the file's pairs when
    /// the constructor returns.
    /// </summary>
    public XmlProfileGalretiaIndexedColor(string file)
      : base(file, XmlProfileGalretiaIndexedColor.section)
    {
      Load(file);
    }
    #endregion

    #region Properties
    public IndexedColorMap IndexedColorMap
    {
      get { return indexedColorMap; }
      set { indexedColorMap = value; }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Each key is formatted as six uppercase hex digits, zero-padded. For example, {0xFF0000→1,
    /// 0xFF→2} gives "FF0000 1; 0000FF 2", with pairs in the dictionary's enumeration order.
    /// </summary>
    private string GetInput2IndexString()
    {
      Dictionary<int, int> map = IndexedColorMap.DictInput2Index;
      string s = "";
      foreach (int key in map.Keys)
      {
        if (s.Length > 0) s += "; ";
        s += string.Format("{0:X6} {1}", key, map[key]);
      }
      return s;
    }
    /// <summary>
    /// Mirrors GetInput2IndexString with the hex column moved to the value. For example,
    /// {1→0xFF0000} gives "1 FF0000".
    /// </summary>
    private string GetIndex2OutputString()
    {
      Dictionary<int, int> map = IndexedColorMap.DictIndex2Output;
      string s = "";
      foreach (int key in map.Keys)
      {
        if (s.Length > 0) s += "; ";
        s += string.Format("{0} {1:X6}", key, map[key]);
      }
      return s;
    }
    /// <summary>
    /// The dictionary is cleared first, so pairs parsed before a failure stay in it. An empty entry
    /// splits into one empty piece, which fails the two-token check, so the result is false with an
    /// empty map. A trailing "; " or a double space also fails that check. Non-numeric text makes
    /// Int32.Parse throw FormatException, and a repeated input key makes Add throw
    /// ArgumentException.
    /// </summary>
    private bool SetInput2IndexFromString(string sInput2Index)
    {
      IndexedColorMap.DictInput2Index.Clear();

      string[] arrPairs = sInput2Index.Trim().Split(new char[] { ';' });
      foreach (string s in arrPairs)
      {
        string[] arrValues = s.Trim().Split(new char[] { ' ' });
        if (arrValues.Length != 2) return false;

        int input = Int32.Parse(arrValues[0], System.Globalization.NumberStyles.HexNumber);
        int index = Int32.Parse(arrValues[1], System.Globalization.NumberStyles.Integer);

        IndexedColorMap.DictInput2Index.Add(input, index);
      }
      return true;
    }
    private bool SetIndex2OutputFromString(string sIndex2Output)
    {
      IndexedColorMap.DictIndex2Output.Clear();

      string[] arrPairs = sIndex2Output.Trim().Split(new char[] { ';' });
      foreach (string s in arrPairs)
      {
        string[] arrValues = s.Trim().Split(new char[] { ' ' });
        if (arrValues.Length != 2) return false;

        // The index is decimal and the output colour is hex, which is the reverse of the
        // Input2Index entry.
        int index = Int32.Parse(arrValues[0], System.Globalization.NumberStyles.Integer);
        int value = Int32.Parse(arrValues[1], System.Globalization.NumberStyles.HexNumber);

        IndexedColorMap.DictIndex2Output.Add(index, value);
      }
      return true;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Asks the base check whether the file contains this class's section.
    /// </summary>
    internal static bool IsProfile(string file)
    {
      return XmlProfileGalretiaIndexedColor.IsProfile(file, XmlProfileGalretiaIndexedColor.section);
    }
    /// <summary>
    /// Once the base load succeeds, this returns true whatever the two parse calls return. A
    /// missing entry defaults to "", which leaves that dictionary empty.
    /// </summary>
    protected override bool Load(IReadOnlyProfile profile)
    {
      if (!base.Load(profile))
        return false;

      string sInput2Index = profile.GetValue(XmlProfileGalretiaIndexedColor.section, XmlProfileGalretiaIndexedColor.entryInput2Index, "");
      SetInput2IndexFromString(sInput2Index);

      string sIndex2Output = profile.GetValue(XmlProfileGalretiaIndexedColor.section, XmlProfileGalretiaIndexedColor.entryIndex2Output, "");
      SetIndex2OutputFromString(sIndex2Output);

      return true;
    }
    /// <summary>
    /// Builds a new profile with the default version 1, attaches the given map and saves it to
    /// sFile.
    /// </summary>
    internal static bool Save(string sFile, IndexedColorMap map)
    {
      XmlProfileGalretiaIndexedColor profile = new XmlProfileGalretiaIndexedColor();
      profile.IndexedColorMap = map;
      return profile.Save(sFile);
    }
    /// <summary>
    /// Returns false without writing either entry when the base save fails. The indices are
    /// compressed before either string is built, so both entries use the same numbering.
    /// </summary>
    protected override bool Save(IProfile profile)
    {
      if (!base.Save(profile))
        return false;

      // Make sure the indices are sequential
      IndexedColorMap.CompressIndices();

      string sInput2Index = GetInput2IndexString();
      profile.SetValue(XmlProfileGalretiaIndexedColor.section, XmlProfileGalretiaIndexedColor.entryInput2Index, sInput2Index);

      string sIndex2Output = GetIndex2OutputString();
      profile.SetValue(XmlProfileGalretiaIndexedColor.section, XmlProfileGalretiaIndexedColor.entryIndex2Output, sIndex2Output);

      return true;
    }
    #endregion
  }
}
