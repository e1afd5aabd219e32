/*
 * Holds one snapshot of a message: whether one is present, its title, text sections, icon, button
 * set and, for custom buttons, their labels and default flags. Value equality lets two snapshots
 * be compared field by field, and the lists are compared item by item. Because it is a struct, a
 * copy shares the same list objects rather than copying their items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace INextimage.Status
{
    public struct MessageStatus : IEquatable<MessageStatus>
    {
        public enum IconType
        {
            Information,
            Warning,
            Error
        }

        public enum ButtonsType
        {
            None,
            OK,
            OKCancel,
            AbortRetryIgnore,
            YesNoCancel,
            YesNo,
            RetryCancel,
            Custom,
        }

        public enum ResultType
        {
            OK,
            Cancel,
            Abort,
            Retry,
            Ignore,
            Yes,
            No,
        }

        public bool HasMessage;
        public string Title;
        public List<string> TextSections;
        public IconType Icon;
        public ButtonsType Buttons;
        public List<string> CustomButtons;
        public List<bool> CustomButtonDefaults;

        /// <summary>
        /// A null list equals only another null list, so null and an empty list differ. Non-null
        /// lists must hold equal items in the same order, so ["A","B"] differs from ["B","A"].
        /// Title uses ordinal, case-sensitive string ==, so null and "" also differ.
        /// </summary>
        public bool Equals(MessageStatus other)
        {
            return HasMessage == other.HasMessage &&
                Title == other.Title &&
                ((TextSections == null && other.TextSections == null) || (TextSections != null && other.TextSections != null && TextSections.SequenceEqual(other.TextSections))) &&
                Icon == other.Icon &&
                Buttons == other.Buttons &&
                ((CustomButtons == null && other.CustomButtons == null) || (CustomButtons != null && other.CustomButtons != null && CustomButtons.SequenceEqual(other.CustomButtons))) &&
                ((CustomButtonDefaults == null && other.CustomButtonDefaults == null) || (CustomButtonDefaults != null && other.CustomButtonDefaults != null && CustomButtonDefaults.SequenceEqual(other.CustomButtonDefaults)));
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Anything that is not exactly a boxed MessageStatus returns false before the cast
            // below, even a type with the same fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MessageStatus)obj);
        }

        /// <summary>
        /// Routes to the typed Equals, so == compares contents rather than list references.
        /// </summary>
        public static bool operator ==(MessageStatus left, MessageStatus right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MessageStatus left, MessageStatus right)
        {
            return !(left == right);
        }
    }
}
