/*
 * Base for a group of parameters stored under one profile section. Derived classes register their
 * items in AllParams and assign ParamsWithNullArg. That second list drives event forwarding,
 * forced notification, loading, saving, preset creation and loading into history. LoadSettings and
 * SaveSettings skip items listed in ParamsNotToSaveAndLoad. Forwarding re-raises each item's
 * ParamChanged through this object's FireParamChanged, so observers can subscribe to the group
 * instead of to each item.
 */
using System;
using System.Collections.Generic;
using AMS.Profile;

namespace Galretia.BusinessEngine
{
  /// <summary>
  /// Helper base class for classes with values used by logic
  /// </summary>
  /// 
  public abstract class ParamsBase : HistoryBase
  {

    private IList<ParamItemBase> _allParams;
    internal IList<ParamItemBase> AllParams
    {
      get
      {
        if (_allParams == null)
          _allParams = new List<ParamItemBase>();
        return _allParams;
      }
    }

    internal void AddToAllParams(ParamItemBase param)
    {
      AllParams.Add(param);
    }

    /// <summary>
    /// Asks each registered item in order, and the first that answers YES or NO decides. DONT_KNOW
    /// comes back only when every item is unsure. This reads _allParams directly rather than
    /// AllParams, so at least one AddToAllParams call must have created the list first.
    /// </summary>
    internal int IsThisAChangedValueYouKnow(PARAMETER_ID id, ref object valObj)
    {
      int retval;
      foreach (ParamItemBase param in _allParams)
      {
        retval = param.IsThisAChangedValueYouKnow(valObj, id);
        if (retval == (int)Result.YES)
        {
          return (int)Result.YES;
        }
        else
        {
          if (retval == (int)Result.NO)
          {
            return (int)Result.NO;
          }
        }
      }
      return (int)Result.DONT_KNOW;
    }

    string _sectionSettings;
    IList<ISettingPersistance> _paramsWithNullArg;
    IList<ISettingPersistance> _paramsNotToSaveAndLoad = null;


    protected ParamsBase(String sectionSettings)
    {
      _sectionSettings = sectionSettings;
    }

    protected string SectionSettings
    {
      get { return _sectionSettings; }
    }

    internal IList<ISettingPersistance> ParamsWithNullArg
    {
      get
      {
        if (_paramsWithNullArg == null)
          _paramsWithNullArg = new List<ISettingPersistance>();
        return _paramsWithNullArg;
      }
      set
      {
        _paramsWithNullArg = value;
      }
    }

    internal IList<ISettingPersistance> ParamsNotToSaveAndLoad
    {
      get
      {
        if (_paramsNotToSaveAndLoad == null)
          _paramsNotToSaveAndLoad = new List<ISettingPersistance>();
        return _paramsNotToSaveAndLoad;
      }
      set
      {
        _paramsNotToSaveAndLoad = value;
      }
    }

    /// <summary>
    /// The getter creates an empty list on demand, so the null check always passes. Each call
    /// attaches one more handler per item, so calling this twice forwards every change twice.
    /// </summary>
    protected virtual void AddPropertyEventHandlers()
    {
      if (ParamsWithNullArg != null)
      {
        foreach (ParamItemBase param in ParamsWithNullArg)
        {
          param.ParamChanged += (sender, args) => FireParamChanged(args.paramId, args.bForced);
        }
      }
    }

    bool _bInForceNotify = false;
    public virtual void ForceNotifyParams()
    {
      // The flag stops a re-entrant call, made while items are notifying, from starting a second
      // pass over the same list.
      if (_bInForceNotify) return;

      _bInForceNotify = true;
      foreach (ParamItemBase param in ParamsWithNullArg)
      {
        param.ForceNotifyValueChanged();
      }
      _bInForceNotify = false;
    }

    internal virtual void LoadSettings(IReadOnlyProfile profile, bool bNotify)
    {
      foreach (ISettingPersistance param in ParamsWithNullArg)
      {
        ICollection<ISettingPersistance> paramsNotToSaveAndLoad = ParamsNotToSaveAndLoad;
        if (paramsNotToSaveAndLoad == null || !paramsNotToSaveAndLoad.Contains(param))
          param.LoadSetting(profile, _sectionSettings, bNotify);
      }

      return;
    }

    internal virtual void SaveSettings(IProfile profile)
    {
      foreach (ISettingPersistance param in ParamsWithNullArg)
      {
        ICollection<ISettingPersistance> paramsNotToSaveAndLoad = ParamsNotToSaveAndLoad;
        if (paramsNotToSaveAndLoad == null || !paramsNotToSaveAndLoad.Contains(param))
          param.SaveSetting(profile, _sectionSettings);
      }

      return;
    }


    /// <summary>
    /// Unlike LoadSettings and SaveSettings, this ignores ParamsNotToSaveAndLoad. Each item decides
    /// itself, through SaveSettingIfInPreset, whether to write into the given section.
    /// </summary>
    internal virtual bool DoCreatePreset(ref IProfile profile, string sectionname)
    {
      foreach (ISettingPersistance param in ParamsWithNullArg)
      {
        param.SaveSettingIfInPreset(profile, sectionname);
      }
      return true;
    }

    /// <summary>
    /// Returns true whether or not presetsection is among the profile's section names.
    /// </summary>
    public virtual bool CheckPresetValid(ref IReadOnlyProfile profile, string presetsection)
    {
      bool found = false;
      
      String[] names = profile.GetSectionNames();
      foreach (string name in names)
      {
        if (name == presetsection)
          found = true;
      }

      if (!found)
      {
        return true;
      }

      return true;
    }

    protected void LoadSettingsToHistory(ref IReadOnlyProfile profile, string presetsection, ref List<HistoryAction> historyActions)
    {
      foreach (ISettingPersistance param in ParamsWithNullArg)
      {
        param.LoadSettingToHistory(profile, presetsection, ref historyActions);
      }
    }
  }
}
