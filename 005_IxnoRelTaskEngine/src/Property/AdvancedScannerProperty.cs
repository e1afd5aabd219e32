/*
 * Holds one scanner setting that accepts writes only while Supported is set. It tracks whether the
 * current value differs from the value last recorded by UpdateSynchronizedValue, so callers can
 * detect pending changes.
 */
using System;
using System.Collections.Generic;

namespace IxnoRel.TaskEngine.Property
{
    public class AdvancedScannerProperty<T> where T : IEquatable<T>
    {
        private T synchronizedValue;
        private T value;

        public bool Supported { get; internal set; }
        public T Default { get; internal set; }
        public PropertyRange<T> Range { get; set; } = new PropertyRange<T>();

        internal bool Changed
        {
            get { return !EqualityComparer<T>.Default.Equals(Value, synchronizedValue); }
        }

        internal void UpdateSynchronizedValue()
        {
            synchronizedValue = value;
        }

        public T Value
        {
            get
            {
                // Reads return default(T) while unsupported, and Changed compares against that
                // default as well.
                return Supported ? value : default(T);
            }
            set
            {
                if (!Supported)
                {
                    return;
                }

                if (value.Equals(this.value))
                {
                    return;
                }

                // For double, a write within 1e-9 of the stored value is ignored, so writing
                // 0.1+0.2 over 0.3 leaves the value and Changed untouched.
                if (typeof(T) == typeof(double) && Math.Abs((double)(object)this.value - (double)(object)value) < .000000001)
                {
                    return;
                }

                this.value = value;
            }
        }
    }
}
