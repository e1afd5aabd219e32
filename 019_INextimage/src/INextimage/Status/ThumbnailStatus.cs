/*
 * Holds a session name and its list of thumbnail entries, with value equality over both so that
 * two snapshots can be compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace INextimage.Status
{
    public struct ThumbnailStatus : IEquatable<ThumbnailStatus>
    {
        public string Session;
        public List<ThumbnailInfo> Items;

        /// <summary>
        /// Items are compared in order with SequenceEqual, which applies the default equality
        /// comparer of ThumbnailInfo to each pair. A null list equals only another null list, not
        /// an empty one.
        /// </summary>
        public bool Equals(ThumbnailStatus other)
        {
            return
                Session == other.Session &&
                ((Items == null && other.Items == null) || (Items != null && other.Items != null && Items.SequenceEqual(other.Items)));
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ThumbnailStatus)obj);
        }

        /// <summary>
        /// Forwards to the typed Equals.
        /// </summary>
        public static bool operator ==(ThumbnailStatus left, ThumbnailStatus right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ThumbnailStatus left, ThumbnailStatus right)
        {
            return !(left == right);
        }
    }
}
