/*
 * Holds the crop settings as observable items (unit menu, width, length, book mode and spine
 * radius) and relays their changes. Each item is attached through a property setter that moves the
 * model's handler from the old item to the new one. When an item reports a change, the handler
 * first applies side effects, either copying width and length into DataModel or rescaling the
 * maximums after a unit switch. It then re-raises the same property name on the model's own
 * PropertyChanged, which CropViewControl listens to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using IxnoRel.Primitives;
using IxnoRel.Settings.ExtensionMethods;
using Galretia.SetupPanel.Annotations;

namespace Galretia.SetupPanel.SubPanels
{
    public class CropViewModel : INotifyPropertyChanged
    {
        private NotifyingMenu<unitType> unit;
        /// <summary>
        /// Source unit for the next Max conversion, advanced after each unit switch. It is not set
        /// in the constructor, so the first switch converts from the enum's default value.
        /// </summary>
        private IxnoRel.Primitives.unitType oldUnit;
        private LimitedDouble width;
        private LimitedDouble length;
        private NotifyingProperty<bool> bookMode;
        private NotifyingProperty<double> bookSpineRadius;

        public NotifyingMenu<unitType> Unit
        {
            get => unit;
            private set
            {
                // Reassigning the same item is a no-op, so the handler is not subscribed twice to
                // one item.
                if (Equals(value, unit))
                {
                    return;
                }

                if (unit != null)
                {
                    unit.PropertyChanged -= OnPropertyChanged;
                }

                unit = value;
                if (unit != null)
                {
                    unit.PropertyChanged += OnPropertyChanged;
                }
            }
        }


        public LimitedDouble Width
        {
            get => width;
            private set
            {
                if (Equals(value, width))
                {
                    return;
                }

                if (width != null)
                {
                    width.PropertyChanged -= OnPropertyChanged;
                }

                width = value;
                if (width != null)
                {
                    width.PropertyChanged += OnPropertyChanged;
                }
            }
        }

        public LimitedDouble Length
        {
            get => length;
            private set
            {
                if (Equals(value, length))
                {
                    return;
                }

                if (length != null)
                {
                    length.PropertyChanged -= OnPropertyChanged;
                }

                length = value;
                if (length != null)
                {
                    length.PropertyChanged += OnPropertyChanged;
                }
            }
        }

        public NotifyingProperty<bool> BookMode
        {
            get => bookMode;
            // Unlike the other items, BookMode and BookSpineRadius can be replaced from elsewhere
            // in the assembly. The setter rewires the handler to the new item.
            internal set
            {
                if (Equals(value, bookMode))
                {
                    return;
                }

                if (bookMode != null)
                {
                    bookMode.PropertyChanged -= OnPropertyChanged;
                }

                bookMode = value;

                if (bookMode != null)
                {
                    bookMode.PropertyChanged += OnPropertyChanged;
                }
            }
        }

        public NotifyingProperty<double> BookSpineRadius
        {
            get => bookSpineRadius;
            internal set
            {
                if (Equals(value, bookSpineRadius))
                {
                    return;
                }

                if (bookSpineRadius != null)
                {
                    bookSpineRadius.PropertyChanged -= OnPropertyChanged;
                }

                bookSpineRadius = value;

                if (bookSpineRadius != null)
                {
                    bookSpineRadius.PropertyChanged += OnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Must be assigned before Width or Length changes, because the handler writes into it
        /// without a null check.
        /// </summary>
        public ICropDataModel DataModel { get; set; }

        public CropViewModel()
        {
            Unit = new NotifyingMenu<unitType>("Unit")
            {
                Entries = new List<Tuple<unitType, string>>
                {
                    new Tuple<unitType, string>(unitType.mm, unitType.mm.Text()),
                    new Tuple<unitType, string>(unitType.inch, unitType.inch.Text()),
                    new Tuple<unitType, string>(unitType.pixels, unitType.pixels.Text())
                },
                Selected = unitType.mm.Text()
            };
            Width = new LimitedDouble("Width",0, 100);
            Length = new LimitedDouble("Length", 0, 100);
            BookMode = new NotifyingProperty<bool>("BookMode");
            BookSpineRadius = new ManualNotifyingProperty<double>("BookSpineRadius");
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Cases compare against the property names, which are also the strings each item was
            // constructed with.
            switch (e.PropertyName)
            {
                case nameof(Width):
                    DataModel.Width = Width.Value;
                    break;
                case nameof(Length):
                    DataModel.Length = Length.Value;
                    break;
                case nameof(Unit):
                    // Only the maximums are rescaled, each from oldUnit to the newly selected
                    // unit. oldUnit then advances, so the next switch converts from this unit.
                    Width.Max = GalretiaUnits.ScanEdit.Convert(Width.Max, oldUnit, Unit.Value);
                    Length.Max = GalretiaUnits.ScanEdit.Convert(Length.Max, oldUnit, Unit.Value);
                    oldUnit = Unit.Value;
                    break;
                case nameof(BookMode):
                    // Length.Touch() runs before the BookMode notification is forwarded. The
                    // control re-derives the shown length on a Length notification and relabels on
                    // BookMode.
                    Length.Touch();
                    break;
                case nameof(BookSpineRadius):
                    // There is no side effect here; the control reacts to the forwarded name by
                    // re-deriving the shown length.
                    break;
            }

            // Forwarding keeps the item's property name, so subscribers see Width, Length and so
            // on rather than a name of the model itself.
            OnPropertyChanged(e.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
