namespace Galretia.SetupPanel
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using IxnoRel.Settings.Item;

  /// <summary>
  /// Base of the panel's notifying values. Each value carries the name it reports under: a value
  /// change is reported as "Name", a visibility change as "Name.Visible", an enabled change as
  /// "Name.Enabled"; menus add "Name.Selected" and "Name.Entries".
  /// </summary>
  public abstract class NotifyingObject : INotifyPropertyChanged
  {
    public const string Visible = nameof(Visible);
    public const string Enabled = nameof(Enabled);

    bool isVisible = true;
    bool isEnabled = true;

    protected NotifyingObject(string name)
    {
      Name = name;
    }

    public string Name { get; }

    public bool IsVisible
    {
      get => isVisible;
      set
      {
        if (isVisible == value) return;
        isVisible = value;
        OnPropertyChanged(Name + "." + Visible);
      }
    }

    public bool IsEnabled
    {
      get => isEnabled;
      set
      {
        if (isEnabled == value) return;
        isEnabled = value;
        OnPropertyChanged(Name + "." + Enabled);
      }
    }

    /// <summary>Reports the value as changed without changing it.</summary>
    public void Touch()
    {
      OnPropertyChanged(Name);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }

  /// <summary>A value that reports a change under its name when a different value is set.</summary>
  public class NotifyingProperty<T> : NotifyingObject
  {
    protected T value;

    public NotifyingProperty(string name) : base(name)
    {
    }

    public NotifyingProperty(string name, T value) : base(name)
    {
      this.value = value;
    }

    public virtual T Value
    {
      get => value;
      set
      {
        if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
        this.value = value;
        OnPropertyChanged(Name);
      }
    }

    public override string ToString() => value?.ToString() ?? string.Empty;
  }

  /// <summary>
  /// A value whose every assignment is reported, equal or not; the assigner decides when the
  /// listeners must refresh (for example a palette changed in place).
  /// </summary>
  public class ManualNotifyingProperty<T> : NotifyingProperty<T>
  {
    public ManualNotifyingProperty(string name) : base(name)
    {
    }

    public override T Value
    {
      get => value;
      set
      {
        this.value = value;
        OnPropertyChanged(Name);
      }
    }
  }

  public class NotifyingString : NotifyingProperty<string>
  {
    public NotifyingString(string name) : base(name, string.Empty)
    {
    }
  }

  public class NotifyingInt : NotifyingProperty<int>
  {
    public NotifyingInt(string name) : base(name)
    {
    }
  }

  /// <summary>A value with the text, tooltip and images of the button that shows it.</summary>
  public class NotifyWithUIInfo<T> : NotifyingProperty<T>
  {
    string text = string.Empty;
    string toolTip = string.Empty;
    Image image;
    Image disabledImage;

    public NotifyWithUIInfo(string name) : base(name)
    {
    }

    public string Text
    {
      get => text;
      set { if (text == value) return; text = value; OnPropertyChanged(Name); }
    }

    public string ToolTip
    {
      get => toolTip;
      set { if (toolTip == value) return; toolTip = value; OnPropertyChanged(Name); }
    }

    public Image Image
    {
      get => image;
      set { if (image == value) return; image = value; OnPropertyChanged(Name); }
    }

    public Image DisabledImage
    {
      get => disabledImage;
      set { if (disabledImage == value) return; disabledImage = value; OnPropertyChanged(Name); }
    }
  }

  /// <summary>
  /// A menu of values, each shown by its text. Selected is the shown text, Value the value behind
  /// it. A selection change is reported as "Name.Selected" and then as "Name".
  /// </summary>
  public class NotifyingMenu<T> : NotifyingObject
  {
    List<Tuple<T, string>> entries = new List<Tuple<T, string>>();
    string selected;

    public NotifyingMenu(string name) : base(name)
    {
    }

    public List<Tuple<T, string>> Entries
    {
      get => entries;
      set
      {
        entries = value ?? new List<Tuple<T, string>>();
        OnPropertyChanged(Name + ".Entries");
      }
    }

    public string Selected
    {
      get => selected;
      set
      {
        if (selected == value) return;
        selected = value;
        TouchSelected();
      }
    }

    public T Value
    {
      get
      {
        var entry = entries.Find(x => x.Item2 == selected);
        return entry == null ? default(T) : entry.Item1;
      }
      set
      {
        var entry = entries.Find(x => EqualityComparer<T>.Default.Equals(x.Item1, value));
        if (entry != null)
        {
          Selected = entry.Item2;
        }
      }
    }

    public void TouchSelected()
    {
      OnPropertyChanged(Name + ".Selected");
      OnPropertyChanged(Name);
    }
  }

  /// <summary>A menu of texts; Value is the selected text.</summary>
  public class NotifyingStringMenu : NotifyingObject
  {
    List<string> entries = new List<string>();
    string selected;

    public NotifyingStringMenu(string name) : base(name)
    {
    }

    public List<string> Entries
    {
      get => entries;
      set
      {
        entries = value ?? new List<string>();
        OnPropertyChanged(Name + ".Entries");
      }
    }

    public string Selected
    {
      get => selected;
      set
      {
        if (selected == value) return;
        selected = value;
        TouchSelected();
      }
    }

    public string Value
    {
      get => Selected;
      set => Selected = value;
    }

    public void TouchSelected()
    {
      OnPropertyChanged(Name + ".Selected");
      OnPropertyChanged(Name);
    }
  }

  /// <summary>A number kept inside Min..Max; a value outside is clamped.</summary>
  public abstract class LimitedNumber<T> : NotifyingProperty<T> where T : IComparable<T>
  {
    protected LimitedNumber(string name, T min, T max, T increment) : base(name)
    {
      Min = min;
      Max = max;
      Increment = increment;
      value = min;
    }

    public T Min { get; set; }
    public T Max { get; set; }
    public T Increment { get; set; }
    public T Default { get; set; }

    public override T Value
    {
      get => value;
      set => base.Value = value.CompareTo(Min) < 0 ? Min : value.CompareTo(Max) > 0 ? Max : value;
    }

    /// <summary>Takes range, default and value of a setting and reports the change.</summary>
    public void SetRange(RangeSetting<T> setting)
    {
      SetRange(setting.Min, setting.Max, setting.Increment, setting.Default, setting.Value);
    }

    public void SetRange(T min, T max, T increment, T defaultValue, T newValue)
    {
      Min = min;
      Max = max;
      Increment = increment;
      Default = defaultValue;
      var old = value;
      Value = newValue;
      if (EqualityComparer<T>.Default.Equals(old, value))
      {
        Touch();
      }
    }
  }

  public class LimitedInt : LimitedNumber<int>
  {
    public LimitedInt(string name, int min, int max) : base(name, min, max, 1)
    {
    }
  }

  public class LimitedDouble : LimitedNumber<double>
  {
    public LimitedDouble(string name, double min, double max) : base(name, min, max, 1)
    {
    }

    /// <summary>A unit setting gives its range in the current unit.</summary>
    public void SetRange(UnitRangeSetting setting)
    {
      SetRange(setting.Min, setting.Max, setting.Increment, setting.Default, setting.Value);
    }
  }

  public class LimitedDecimal : LimitedNumber<decimal>
  {
    public LimitedDecimal(string name, decimal min, decimal max) : base(name, min, max, 1)
    {
    }

    public int DecimalPlaces { get; set; }
  }
}
