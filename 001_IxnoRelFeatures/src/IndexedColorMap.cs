/*
 * Maps input colors to palette indices and palette indices to output colors, and lets the caller
 * merge, recolor, remove and restore entries. Colors are stored as ARGB ints with alpha forced to
 * 0 in two dictionaries: DictInput2Index (each distinct input to its index) and DictIndex2Output
 * (each index to its output color). Add, Remove, Merge and Restore finish with CompressIndices,
 * which renumbers the indices to 0..n-1 in their previous order and keeps both dictionaries in
 * step. Restore undoes a merge or recolor by re-adding the original inputs as separate entries.
 */
namespace IxnoRel.Features
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    public class IndexedColorMap
    {
        public IndexedColorMap()
        {
            this.DictInput2Index = new Dictionary<int, int>();
            this.DictIndex2Output = new Dictionary<int, int>();
        }

        public IndexedColorMap(IndexedColorMap map)
        {
            // Both dictionaries are copied, and keys and values are ints, so the copy can be
            // changed without affecting the source.
            this.DictInput2Index = new Dictionary<int, int>(map.DictInput2Index);
            this.DictIndex2Output = new Dictionary<int, int>(map.DictIndex2Output);
        }

        public Dictionary<int, int> DictInput2Index { get; set; }
        public Dictionary<int, int> DictIndex2Output { get; set; }

        public Dictionary<int, Color> GetPalette()
        {
            var palette = new Dictionary<int, Color>();
            // Output colors are stored with alpha 0, so alpha is forced to 255 here to give an
            // opaque palette.
            foreach (var index in DictIndex2Output.Keys)
            {
                var output = DictIndex2Output[index];
                var color = Color.FromArgb(255, Color.FromArgb(output));
                palette.Add(index, color);
            }
            return palette;
        }

        public IndexedColorMap Clone()
        {
            return new IndexedColorMap(this);
        }

        /// <summary>
        /// Compares both dictionaries by key count and then value by value, so insertion order does
        /// not matter. This is an overload, not an override of object.Equals, and it reads map
        /// directly, so map must not be null.
        /// </summary>
        public bool Equals(IndexedColorMap map)
        {
            if (this.DictInput2Index.Keys.Count != map.DictInput2Index.Keys.Count)
            {
                return false;
            }

            foreach (var key in this.DictInput2Index.Keys)
            {
                if (!map.DictInput2Index.ContainsKey(key))
                {
                    return false;
                }

                if (this.DictInput2Index[key] != map.DictInput2Index[key])
                {
                    return false;
                }
            }

            if (this.DictIndex2Output.Keys.Count != map.DictIndex2Output.Keys.Count)
            {
                return false;
            }

            foreach (var key in this.DictIndex2Output.Keys)
            {
                if (!map.DictIndex2Output.ContainsKey(key))
                {
                    return false;
                }

                if (this.DictIndex2Output[key] != map.DictIndex2Output[key])
                {
                    return false;
                }
            }

            return true;
        }

        public void Clear()
        {
            this.DictInput2Index.Clear();
            this.DictIndex2Output.Clear();
        }

        public bool Add(Color color)
        {
            // Alpha is stripped, so two colors with the same RGB and different alpha count as one
            // input.
            var input = RemoveAlpha(color).ToArgb();
            return this.Add(input);
        }

        /// <summary>
        /// Returns false for an input already present. A new input gets the highest index plus one,
        /// and its output starts equal to the input itself.
        /// </summary>
        public bool Add(int input)
        {
            if (this.DictInput2Index.ContainsKey(input))
            {
                return false;
            }
            var index = this.GetNextAvailableIndex();
            DictInput2Index.Add(input, index);
            DictIndex2Output.Add(index, input);
            CompressIndices();
            return true;
        }

        /// <summary>
        /// Removes the index and every input mapped to it, then renumbers. Example: removing 1 from
        /// indices {0,1,2} turns the old 2 into 1.
        /// </summary>
        public bool Remove(int index)
        {
            if (!this.DictIndex2Output.ContainsKey(index))
            {
                return false;
            }
            this.DictIndex2Output.Remove(index);
            var inputKeys = new List<int>(this.DictInput2Index.Keys);
            foreach (var key in inputKeys)
            {
                if (this.DictInput2Index[key] == index)
                {
                    this.DictInput2Index.Remove(key);
                }
            }
            this.CompressIndices();
            return true;
        }

        /// <summary>
        /// All indices are checked before anything changes, so a false return leaves the map as it
        /// was. The collection must not be empty, because the mean divides by its count.
        /// </summary>
        public bool Merge(ICollection<int> colIndices)
        {
            foreach (var index in colIndices)
            {
                if (!this.DictIndex2Output.ContainsKey(index))
                {
                    return false;
                }
            }

            // The output is the integer mean of each channel. Example: (10,20,30) and (21,40,60)
            // give (15,30,45).
            var outputColor = GetMeanColor(colIndices);
            foreach (var index in colIndices)
            {
                this.DictIndex2Output.Remove(index);
            }
            var newIndex = this.GetNextAvailableIndex();
            this.DictIndex2Output.Add(newIndex, outputColor);

            var inputKeys = new List<int>(this.DictInput2Index.Keys);
            foreach (var key in inputKeys)
            {
                if (colIndices.Contains(this.DictInput2Index[key]))
                {
                       this.DictInput2Index[key] = newIndex;
                }
            }

            this.CompressIndices();

            return true;
        }

        /// <summary>
        /// Allowed when the index has several inputs (a merge) or its output differs from its
        /// inputs' mean (a recolor). The index must exist, because CanRestoreSetColor reads it
        /// directly. Each input is re-added as its own entry with output equal to input, and these
        /// entries go after the existing indices.
        /// </summary>
        public bool Restore(int index)
        {
            if (!this.CanRestoreMerge(index) && !this.CanRestoreSetColor(index))
            {
                return false;
            }
            var inputKeys = GetInputKeys(index);
            this.Remove(index);
            foreach (var key in inputKeys)
            {
                this.Add(key);
            }
            this.CompressIndices();
            return true;
        }

        public bool CanRestoreMerge(int index)
        {
            return GetInputKeys(index).Count > 1;
        }

        public bool CanRestoreSetColor(int index)
        {
            // A single-input entry is compared with its own input, so any recolor makes it
            // restorable. An index with no inputs would divide by zero in GetMeanInputColor.
            return GetMeanInputColor(index) != this.DictIndex2Output[index];
        }

        private List<int> GetInputKeys(int index)
        {
            List<int> inputKeys = new List<int>();
            var keysList = new List<int>(this.DictInput2Index.Keys);
            foreach (var key in keysList)
            {
                if (this.DictInput2Index[key] == index)
                {
                    inputKeys.Add(key);
                }
            }
            return inputKeys;
        }

        public bool SetColor(int index, Color color)
        {
            if (!this.DictIndex2Output.ContainsKey(index))
            {
                return false;
            }
            var outputColor = RemoveAlpha(color).ToArgb();
            this.DictIndex2Output[index] = outputColor;
            return true;
        }

        private static Color RemoveAlpha(Color colorIn)
        {
            return Color.FromArgb(0, colorIn.R, colorIn.G, colorIn.B);
        }

        /// <summary>
        /// Returns the highest index plus one, or 0 when empty. It does not fill gaps;
        /// CompressIndices removes gaps afterwards.
        /// </summary>
        private int GetNextAvailableIndex()
        {
            var next = 0;
            foreach (var index in this.DictIndex2Output.Keys)
            {
                next = Math.Max(next, index + 1);
            }
            return next;
        }

        private int GetMeanInputColor(int index)
        {
            int red = 0;
            int green = 0;
            int blue = 0;

            var inputs = GetInputKeys(index);
            foreach (var input in inputs)
            {
                var color = Color.FromArgb(input);
                red += color.R;
                green += color.G;
                blue += color.B;
            }
            red = red / inputs.Count;
            green = green / inputs.Count;
            blue = blue / inputs.Count;

            var newColor = Color.FromArgb(0, red, green, blue);

            return newColor.ToArgb();
        }

        private int GetMeanColor(ICollection<int> colIndices)
        {
            int red = 0;
            int green = 0;
            int blue = 0;

            foreach (var index in colIndices)
            {
                var color = Color.FromArgb(this.DictIndex2Output[index]);
                red += color.R;
                green += color.G;
                blue += color.B;
            }
            red = red / colIndices.Count;
            green = green / colIndices.Count;
            blue = blue / colIndices.Count;

            var newColor = Color.FromArgb(0, red, green, blue);

            return newColor.ToArgb();
        }

        /// <summary>
        /// Sorts the existing indices and maps each one to its position. Example: {0,2,5} becomes
        /// 0,1,2, and inputs that pointed to 5 now point to 2. Every index in DictInput2Index must
        /// exist in DictIndex2Output, or the indexMap lookup throws.
        /// </summary>
        public void CompressIndices()
        {
            var indexList = new List<int>();
            foreach (var key in this.DictIndex2Output.Keys)
            {
                indexList.Add(key);
            }
            indexList.Sort();

            var indexMap = new Dictionary<int, int>();
            for (int index = 0; index < indexList.Count; index++)
            {
                indexMap.Add(indexList[index], index);
            }

            var inputMap = new Dictionary<int, int>(this.DictInput2Index);
            this.DictInput2Index.Clear();
            foreach (var input in inputMap.Keys)
            {
                var listIndex = inputMap[input];
                var dictIndex = indexMap[listIndex];
                this.DictInput2Index.Add(input, dictIndex);
            }

            var oldDictIndex2Output = new Dictionary<int, int>(this.DictIndex2Output);
            this.DictIndex2Output.Clear();
            foreach (var index in oldDictIndex2Output.Keys)
            {
                this.DictIndex2Output.Add(indexMap[index], oldDictIndex2Output[index]);
            }
        }

        /// <summary>
        /// Rebuilds the map from its inputs only, which drops merges and recolors. Starting from
        /// colorStart, it repeatedly adds the remaining input closest to the last one added, by
        /// Euclidean RGB distance. Indices therefore follow a chain of similar colors. On a tie,
        /// the first key met during enumeration wins.
        /// </summary>
        public void RestoreAndSortColors(Color colorStart)
        {
            var inputColors = new Dictionary<int, int>(this.DictInput2Index);

            this.Clear();

            Color colorLast = colorStart;

            while (inputColors.Keys.Count > 0)
            {
                //find closest color remaining
                var target = colorStart;
                var closestDistance = double.MaxValue;

                foreach (var key in inputColors.Keys)
                {
                    var colorThis = Color.FromArgb(key);
                    double distance = Math.Sqrt(Math.Pow(colorThis.R - colorLast.R, 2) + Math.Pow(colorThis.G - colorLast.G, 2) + Math.Pow(colorThis.B - colorLast.B, 2));
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        target = colorThis;
                    }
                }

                // Add gives each chosen color the next index. Removing its key from inputColors
                // makes the loop run once per input.
                this.Add(target);
                var removeKey = RemoveAlpha(target).ToArgb();
                inputColors.Remove(removeKey);
                colorLast = target;
            }
        }

        /// <summary>
        /// Returns parallel lists in which position i pairs an input with its output. Colors keep
        /// alpha 0 here, unlike GetPalette. An empty map yields one white-to-white pair, so the
        /// lists are never empty.
        /// </summary>
        public Tuple<List<Color>,List<Color>> ToArrays()
        {
            var inputArray = new List<Color>();
            var outputArray = new List<Color>();
            foreach (var input in DictInput2Index.Keys)
            {
                var index = DictInput2Index[input];
                var output = DictIndex2Output[index];
                inputArray.Add(Color.FromArgb(input));                
                outputArray.Add(Color.FromArgb(output));
            }
            if (inputArray.Count == 0)
            {
                inputArray.Add(Color.White);
                outputArray.Add(Color.White);
            }
            return Tuple.Create<List<Color>, List<Color>>(inputArray,outputArray);
        }
    }
}
