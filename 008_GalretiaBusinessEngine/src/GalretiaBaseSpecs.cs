using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CTXPROPERTYINTERFACESCOMPLib;

using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
  /// <summary>
  /// Class encapsulates the TaskEngine and provides methods and properties
  /// to be used as a base class for different Task engine setup objects.
  /// </summary>
  public class GalretiaBaseSpecs
  {
    //----------------------- attributes ------------------------------

    /// <summary>
    /// The TaskEngine object is kept private in order to protect it
    /// from user access outside of the class.
    /// </summary>
    private readonly TaskEngine _taskEngine;
    //-----------------------------------------------------------------

    /// <summary>
    /// specifies which subset of properties to utilize with TaskEngine getProperty methods.
    /// </summary>
    private readonly string _sPropertyFilter;

    //----------------------- operations ------------------------------
    /// <summary>
    /// Accessor method for the TaskEngine object.
    /// </summary>
    protected TaskEngine TE
    {
      get { return _taskEngine; }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="sPropertyFilter">String which specifies which subset of properties to utilize with TaskEngine getProperty methods.</param>
    ///<param name="newTE">TE object.</param>
    protected GalretiaBaseSpecs(TaskEngine newTE, string sPropertyFilter)
    {
      _taskEngine = newTE;
      _sPropertyFilter = sPropertyFilter;
    }

    /// <summary>
    /// Get the range of acceptable settings
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name">Id of the property.</param>
    /// <param name="localized">Switch specifying localized or de-localized representation of settings.</param>
    /// <returns>ReadOnlyCollection of legal settings</returns>
    public virtual ReadOnlyCollection<T> GetPropertyLegalSet<T>(string name, bool localized)
    {
      object sets;
      object localSets;
      // Only the array matching the localized switch is used; the other output is ignored.
      TE.GetPropertySettings(name, out sets, out localSets);
      List<T> list = new List<T>();
      Array arr;
      if (localized)
        arr = localSets as Array;
      else
        arr = sets as Array;

      // A missing or non-array settings value gives an empty collection instead of an exception.
      if (arr != null)
      {
        for (int i = 0; i < arr.Length; i++)
        {
          // Each element must be of type T, or the cast throws InvalidCastException.
          T val = (T)arr.GetValue(i);
          list.Add(val);
        }
      }
      return new ReadOnlyCollection<T>(list);
    }

    public virtual List<string> GetPropertyNames()
    {
      // The engine's names filter is shared state, so it is saved, swapped for this class's
      // prefix, and then put back. If GetPropertyNames throws, the old filter is not restored.
      string sSaveNamesFilter = (string)TE.GetProperty("TE_NamesFilter");
      TE.SetProperty("TE_NamesFilter", _sPropertyFilter);
      List<string> names = TE.GetPropertyNames();
      TE.SetProperty("TE_NamesFilter", sSaveNamesFilter);
      return names;
    }


    public virtual string GetLocalizedPropertyName(string name)
    {
      return TE.GetLocalizedPropertyName(name);
    }
    public virtual object GetProperty(string name)
    {
      return TE.GetProperty(name);
    }

    internal virtual object GetDefaultValue(string name)
    {
      return TE.GetDefaultValue(name);
    }

    public virtual bool GetPropertyAccessRights(string name, out bool getSupported, out bool setSupported)
    {
      bool bret = TE.GetPropertyAccessRights(name, out getSupported, out setSupported);
      return bret;
    }

    public virtual bool IsPropertySupported(string name)
    {
      return TE.IsPropertySupported(name);
    }

    public virtual bool SetProperty(string name, object value, bool bCorrectValue)
    {
      // Correction replaces values that are out of range or not in the legal list before they
      // reach the engine, rather than rejecting them.
      if (bCorrectValue)
      {
        value = CorrectValue(name, value);
      }
      GalretiaPropertyType type = GetPropertyType(name);

      return TE.SetProperty(name, value);
    }

    [System.CLSCompliant(false)]
    public virtual GalretiaPropertyType GetPropertyType(string name)
    {
      return TE.GetPropertyType(name);
    }

    /// <summary>
    /// Returns range of an int or double property.
    /// </summary>
    /// 
    public virtual bool GetPropertyRange<T>(string name, out T min, out T max, out T inc)
    {
      return TE.GetPropertyRange<T>(name, out min, out max, out inc);
    }

    /// <summary>
    /// Returns the legal settings of a property.
    /// </summary>
    /// 
    public virtual ArrayList GetPropertySettings(string name)
    {
      object sets;
      object localSets;
      TE.GetPropertySettings(name, out sets, out localSets);
      Array arr = sets as Array;
      ArrayList list = new ArrayList();
      // If the engine returns no array, arr is null and this loop throws NullReferenceException.
      for (int i = 0; i < arr.Length; i++)
      {
        object val = arr.GetValue(i);
        list.Add(val);
      }
      return list;
    }

    public virtual ArrayList GetLocalizedPropertySettings(string name)
    {
      object sets;
      object localSets;
      TE.GetPropertySettings(name, out sets, out localSets);
      Array arr = localSets as Array;
      ArrayList list = new ArrayList();
      // If the engine returns no localized array, arr is null and this loop throws
      // NullReferenceException.
      for (int i = 0; i < arr.Length; i++)
      {
        object val = arr.GetValue(i);
        list.Add(val);
      }
      return list;
    }

    /// <summary>
    /// Computes a value which is inside the interval defined by the parameters [minimum, maximum].
    /// </summary>
    /// <typeparam name="T">Type of values.</typeparam>
    /// <param name="id">Default settings are retrieved with respect to the property with this id.</param>
    /// <param name="minimum">Minimum value.</param>
    /// <param name="maximum">Maximum value.</param>
    /// <param name="value">This value is returned if it is inside the interval defined by 
    /// parameters [minimum, maximum].</param>
    /// <returns>A value which is inside the interval defined by the parameters [minimum, maximum].</returns>
    private T ConformToInterval<T>(string id, T minimum, T maximum, T value) where T : IComparable<T>
    {
      // An out-of-range value is replaced by the property default, not clamped. For example, with
      // range 0..100, the value 150 becomes the default, not 100.
      if (value.CompareTo(minimum) < 0 || value.CompareTo(maximum) > 0)
        return (T)GetDefaultValue(id);
      return value;
    }

    /// <summary>
    /// This private method corrects the value so that it is acceptable.
    /// </summary>
    /// <param name="sID">id of the property to be checked</param>
    /// <param name="value">value which is checked</param>
    /// <returns>the acceptable value</returns>
    private object CorrectValue(string sID, object value)
    {
      GalretiaPropertyType type = GetPropertyType(sID);
      // A null value is reported as ArgumentNullException, using the property id as the parameter
      // name.
      if (value == null)
        throw new ArgumentNullException(sID, "Value is out of valid range");
      object correctedValue = null;

      switch (type)
      {
        case GalretiaPropertyType.galretiaPropertyTypeBool:
          // bool: no range check
          correctedValue = value;
          break;
        case GalretiaPropertyType.galretiaPropertyTypeNumber:
          {
            // must be have type int or double
            object min, max, inc;
            // If the engine reports no range, correctedValue stays null and the method throws
            // ArgumentOutOfRangeException below.
            if (GetPropertyRange<object>(sID, out min, out max, out inc))
            {
              if (min is double)
                correctedValue = ConformToInterval<double>(sID, (double)min, (double)max, Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
              else if (min is int)
                correctedValue = ConformToInterval<int>(sID, (int)min, (int)max, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
              else
              {
                Galretia.Log.GalretiaLog.Log.WriteLine(Galretia.Log.GalretiaLog.Log.Level.INFO_, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid type ({0}) in ConformToInterval", value.GetType()));
                // For a range type that is neither int nor double, the minimum is used as the
                // value.
                correctedValue = min;
              }
            }
          }

          break;
        case GalretiaPropertyType.galretiaPropertyTypeList:
          {
            ArrayList legalSet = GetPropertySettings(sID);

            // An empty legal list maps every value to an empty string.
            if (legalSet.Count == 0)
              correctedValue = "";
            else
            {
              bool found = false;
              for (int i = 0; i < legalSet.Count; i++)
              {
                // The comparison is an exact, case-sensitive string match. A non-string value
                // throws InvalidCastException here.
                if ((string)value == (string)legalSet[i])
                {
                  correctedValue = legalSet[i];
                  found = true;
                  break;
                }
              }
              if (!found)
              {
                // A value that is not in the list falls back to the first legal entry.
                correctedValue = legalSet[0];
              }
            }
          }
          break;
        default:
          Galretia.Log.GalretiaLog.Log.WriteLine(Galretia.Log.GalretiaLog.Log.Level.INFO_, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid property type {0}", type.ToString()));
          break;
      }

      // Unknown property types leave correctedValue null, so they end up in this exception.
      if (correctedValue == null)
        throw new ArgumentOutOfRangeException(sID, "Value is out of valid range");

      return correctedValue;
    }
  }
}
