/*
 * Extension helpers that treat an EnumerationResult's Hardcoded and Localized lists as
 * index-matched pairs.
 */
using System;
using System.Collections.Generic;
using IxnoRel.TaskEngine.Property;
using System.Linq;

namespace IxnoRel.Features.ExtensionMethods {
    public static class EnumerationResultExtensions {
        public static void SortLocalized<T>(this EnumerationResult<T> result) {
            for (int i = 0; i < result.Localized.Count - 1; i++) {
                for (int y = i + 1; y < result.Localized.Count; y++) {
                    // Culture-sensitive string.Compare drives an exchange sort, and each swap
                    // moves the Hardcoded entry at the same indices. For example, Localized [b, a]
                    // with Hardcoded [1, 2] becomes [a, b] with [2, 1].
                    if (string.Compare(result.Localized[i], result.Localized[y]) > 0) {
                        string tempLocalized = result.Localized[i];
                        result.Localized[i] = result.Localized[y];
                        result.Localized[y] = tempLocalized;

                        T tempHardcoded = result.Hardcoded[i];
                        result.Hardcoded[i] = result.Hardcoded[y];
                        result.Hardcoded[y] = tempHardcoded;
                    }
                }
            }
        }

        public static Dictionary<T, string> ToDictionary<T>(this EnumerationResult<T> result) {
            // Throws if two Hardcoded entries are equal, because dictionary keys must be unique.
            return Enumerable.Range(0, result.Hardcoded.Count).ToDictionary(i => result.Hardcoded[i], i => result.Localized[i]);
        }
    }
}
