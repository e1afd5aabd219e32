/*
 * Holds one scanner property's value with change tracking. Value is stored and returned only while
 * Supported is true. Changed compares the current Value with the snapshot taken by the last
 * UpdateSynchronizedValue call. The setter ignores writes equal to the stored value, and for
 * double it also ignores differences under 1e-9.
 */
using System;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class AdvancedScannerProperty<T> where T : IEquatable<T>
    {
        private PropertyRange<T> range = new PropertyRange<T>();
        private T synchronizedValue;
        private T value;

        public bool Supported { get; internal set; }

        public T Default { get; internal set; }

        /// <summary>
        /// Reads through Value, so an unsupported property compares default(T) with the snapshot.
        /// </summary>
        internal bool Changed => !Equals(Value, synchronizedValue);

        internal void UpdateSynchronizedValue()
        {
            synchronizedValue = value;
        }

        public T Value
        {
            get { return Supported ? value : default(T); }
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

                // For T = double, moving from 1.0 to 1.0000000001 differs by 1e-10, below 1e-9, so
                // the old value is kept and Changed stays false.
                if (typeof(T) == typeof(double) &&
                    Math.Abs((double) (object) this.value - (double) (object) value) < 1e-9)
                {
                    return;
                }

                this.value = value;
            }
        }

        public PropertyRange<T> Range
        {
            get { return range; }
            set { range = value; }
        }
    }
}
