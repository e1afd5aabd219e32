/*
 * Holds the results of automatic detections read from a task engine: alignment, black/white
 * levels, scan region size, a gray histogram and an indexed color palette. Each result has a Save
 * method that reads named engine properties, a Clear method that restores defaults, and a Detected
 * flag, and ClearAll resets them all at once. The histogram is exposed only while the scan mode it
 * was captured in matches the currently selected mode, and HistogramChanged subscribers are told
 * whenever either side changes. GalretiaIndexedColorMap maps input colors to palette indices and
 * indices to output colors, and supports merging, recoloring and restoring entries while keeping
 * indices numbered from zero without gaps.
 */
using System.Collections.Generic;
using System.Drawing;
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
    public class GalretiaDetectionResults
    {
        /// <summary>
        /// Stack of detection tasks shared with the state machine through DetectorStack; the
        /// empty-file state clears it before calling ClearAll, which does not touch it.
        /// </summary>
        private readonly Stack<TaskEngine.Task> detectorStack = new Stack<TaskEngine.Task>();

        internal TaskEngine.Task currentAnalysis;

        /// <summary>
        /// Source of every saved value; each Save method reads its result as a named property from
        /// this engine, so a Save is meaningful only after the engine has produced that property.
        /// </summary>
        private TaskEngine engine;

        private bool alignmentDetected;
        private bool alignmentMirror;
        private double alignment;

        private bool bwLevelDetected;
        private int bwLevelBlack;
        private int bwLevelWhite;

        private bool sizeDetected;
        private readonly ScanRegion size = new ScanRegion();

        /// <summary>
        /// Gray histogram from the prescan, kept together with the two mode fields below; the
        /// Histogram getter compares those modes to decide whether to return it.
        /// </summary>
        private int[] histogram;
        private SCANMODE histogramModeDetected;
        private SCANMODE histogramModeCurrent;

        public delegate void HistogramChangedHandler();

        internal Stack<TaskEngine.Task> DetectorStack
        {
            get { return detectorStack; }
        }

        internal GalretiaDetectionResults(TaskEngine engine)
        {
            this.engine = engine;
        }

        internal void ClearAll()
        {
            AlignmentClear();
            BwLevelClear();
            SizeClear();
            HistogramClear();
            ColorMapClear();
        }

        internal bool AlignmentDetected
        {
            get { return alignmentDetected; }
        }

        /// <summary>
        /// Write-only: it leaves the stored angle untouched and only changes the sign that
        /// Alignment reports.
        /// </summary>
        internal bool AlignmentMirror
        {
            set { alignmentMirror = value; }
        }

        internal double Alignment
        {
            get
            {
                // Example: a stored 1.3 reads as -1.3 while mirroring is set, and as 1.3 again
                // once it is cleared.
                return (alignmentMirror ? -alignment : alignment);
            }
        }

        internal void AlignmentClear()
        {
            alignmentDetected = false;
            alignment = 0;
        }

        internal void AlignmentSave()
        {
            // Rounded to one decimal place, so an engine angle of 1.26 is kept as 1.3.
            alignment = System.Math.Round((double)engine.GetProperty("TE_PreviewAlignment"), 1);
            alignmentDetected = true;
        }

        internal bool BwLevelDetected
        {
            get { return bwLevelDetected; }
        }

        internal int BwLevelBlack
        {
            get { return bwLevelBlack; }
        }

        internal int BwLevelWhite
        {
            get { return bwLevelWhite; }
        }

        internal void BwLevelClear()
        {
            bwLevelDetected = false;
            bwLevelBlack = 0;
            // The cleared defaults span the full 8-bit range, 0 for black and 255 for white.
            bwLevelWhite = 255;
        }

        internal void BwLevelSave()
        {
            bwLevelBlack = (int)engine.GetProperty("TE_AutoBlackLevel");
            bwLevelWhite = (int)engine.GetProperty("TE_AutoWhiteLevel");
            bwLevelDetected = true;
        }

        internal bool SizeDetected
        {
            get { return sizeDetected; }
        }

        internal ScanRegion Size
        {
            get { return size; }
        }

        internal void SizeClear()
        {
            sizeDetected = false;
            size.XOffset = 0;
            size.Length = 0;
            size.Width = 0;
            size.YOffset = 0;
        }

        /// <summary>
        /// Width comes from the engine's auto-size edges for WIDEFORMAT and FLATBED, length only
        /// for FLATBED, and either falls back to the data manager image size when unavailable;
        /// pixel values are converted at activeDpi into the current units, which are also recorded
        /// on size.
        /// </summary>
        internal void SizeSave(int activeDpi, SCANNERTYPE scannerType)
        {
            size.units = GalretiaUnits.CurrentUnits;
            // Any other scanner type leaves sizeDetected false; for the two supported types it
            // becomes true even when the edges are negative and the fallback is used, and only a
            // zero width at the end clears it again.
            sizeDetected = false;
            bool invalidWidth = true;
            switch (scannerType)
            {
                case SCANNERTYPE.WIDEFORMAT:
                case SCANNERTYPE.FLATBED:
                    sizeDetected = true;
                    int left = (int)engine.GetProperty("galretiaScannerProp_propAutoSizeFoundLeft");
                    int right = (int)engine.GetProperty("galretiaScannerProp_propAutoSizeFoundRight");
                    // A negative edge means no usable auto-size value. Example: left 120 and right
                    // 2520 give an offset of 120 pixels and a width of 2400 pixels, which at 300
                    // dpi is 8 inches before conversion to the current units.
                    if (left >= 0 && right >= 0)
                    {
                        invalidWidth = false;
                        size.XOffset = GalretiaUnits.Convert((double)left, GalretiaUnits.unitType.pixels, GalretiaUnits.CurrentUnits, activeDpi);
                        size.Width = GalretiaUnits.Convert((double)(right - left), GalretiaUnits.unitType.pixels, GalretiaUnits.CurrentUnits, activeDpi);
                    }
                    break;
            }
            if (invalidWidth)
            {
                // If we don't support auto size or we failed to retrieve the auto size,
                // we fallback to the size of the main datamanager image retrieved.
                int mainWidth = (int)engine.GetProperty("TE_DataManagerImageWidth");
                size.XOffset = 0;
                size.Width = GalretiaUnits.Convert((double)mainWidth, GalretiaUnits.unitType.pixels, GalretiaUnits.CurrentUnits, activeDpi);
            }

            bool invalidLength = true;
            switch (scannerType)
            {
                case SCANNERTYPE.FLATBED:
                    sizeDetected = true;
                    int top = (int)engine.GetProperty("galretiaScannerProp_propAutoSizeFoundTop");
                    int bottom = (int)engine.GetProperty("galretiaScannerProp_propAutoSizeFoundBottom");
                    if (top >= 0 && bottom >= 0)
                    {
                        invalidLength = false;
                        size.YOffset = GalretiaUnits.Convert((double)top, GalretiaUnits.unitType.pixels, GalretiaUnits.CurrentUnits, activeDpi);
                        size.Length = GalretiaUnits.Convert((double)(bottom - top), GalretiaUnits.unitType.pixels, GalretiaUnits.CurrentUnits, activeDpi);
                        // A bottom at or above top gives a zero or negative length, so the length
                        // is forced to 1 mm expressed in the current units.
                        if (0 >= size.Length)
                        {
                            size.Length = GalretiaUnits.Convert(1, GalretiaUnits.unitType.mm, GalretiaUnits.CurrentUnits);
                        }
                    }
                    break;
            }
            if (invalidLength)
            {
                // If we don't support auto size or we failed to retrieve the auto size,
                // we fallback to the size of the main datamanager image retrieved.
                int mainLength = (int)engine.GetProperty("TE_DataManagerImageLength");
                size.YOffset = 0;
                size.Length = GalretiaUnits.Convert((double)mainLength, GalretiaUnits.unitType.pixels, GalretiaUnits.CurrentUnits, activeDpi);
                // The same 1 mm floor applies when the data manager image has no length.
                if (0 >= size.Length)
                {
                    size.Length = GalretiaUnits.Convert(1, GalretiaUnits.unitType.mm, GalretiaUnits.CurrentUnits);
                }
            }

            // A zero width, for example left equal to right, counts as nothing detected whichever
            // path set it.
            if (0 == size.Width)
            {
                sizeDetected = false;
            }
        }

        public event HistogramChangedHandler HistogramChanged;

        /// <summary>
        /// Returns null when the histogram was captured in another scan mode than the one now
        /// selected, e.g. saved in GRAYTONE while COLOR24BIT is current; switching back makes it
        /// visible again without a new save.
        /// </summary>
        public int[] Histogram
        {
            get
            {
                if (histogramModeDetected == histogramModeCurrent)
                {
                    return histogram;
                }
                return null;
            }
        }

        /// <summary>
        /// Raises HistogramChanged so listeners drop any histogram they show.
        /// </summary>
        internal void HistogramClear()
        {
            histogram = null;
            OnNotifyHistogramChanged();
        }

        internal void HistogramSave(SCANMODE mode)
        {
            histogramModeDetected = mode;
            // The engine delivers the histogram as an object array of boxed ints; a null or empty
            // array clears the stored histogram and still notifies.
            object[] histogramArray = (object[])engine.GetProperty("TE_PrescanHistogramDetectionGray");
            if (null == histogramArray || 0 >= histogramArray.Length)
            {
                histogram = null;
                OnNotifyHistogramChanged();
                return;
            }

            // The array is reallocated only when the bin count changes; otherwise it is
            // overwritten in place, so a caller holding the array from Histogram sees the new
            // values.
            if (null == histogram || histogram.Length != histogramArray.Length)
            {
                histogram = new int[histogramArray.Length];
            }
            for (int i = 0; i < histogramArray.Length; ++i)
            {
                histogram[i] = (int)histogramArray[i];
            }
            OnNotifyHistogramChanged();
        }

        internal SCANMODE HistogramModeCurrent
        {
            set
            {
                // Notifies only on a real change, because a mode switch can flip Histogram between
                // the array and null.
                if (histogramModeCurrent != value)
                {
                    histogramModeCurrent = value;
                    OnNotifyHistogramChanged();
                }
            }
        }

        private void OnNotifyHistogramChanged()
        {
            // The event is null while nobody is subscribed, so it is checked before invoking.
            if (HistogramChanged != null)
            {
                HistogramChanged();
            }
        }

        private bool colorMapDetected;
        private GalretiaIndexedColorMap colorMap;

        internal bool ColorMapDetected
        {
            get { return colorMapDetected; }
        }

        internal GalretiaIndexedColorMap ColorMap
        {
            // Returns a copy, so editing the result leaves the saved palette unchanged; colorMap
            // is null after ColorMapClear or an empty save, so read ColorMapDetected first.
            get { return colorMap.Clone(); }
        }

        internal void ColorMapClear()
        {
            colorMapDetected = false;
            colorMap = null;
        }

        internal void ColorMapSave()
        {
            // The palette arrives as a flat array of boxed bytes, three per color in R, G, B
            // order.
            var colorMapArray = (object[]) engine.GetProperty("TE_IndexColorPalette");
            if (null == colorMapArray || 0 >= colorMapArray.Length)
            {
                colorMap = null;
                colorMapDetected = false;
                return;
            }

            colorMap = new GalretiaIndexedColorMap();
            // Example: {255,0,0, 0,0,255} yields red and blue; Add rejects repeated colors, so the
            // map can have fewer entries than triples.
            for (var i = 0; i < colorMapArray.Length; i += 3)
            {
                colorMap.Add(Color.FromArgb((byte)colorMapArray[i], (byte)colorMapArray[i + 1], (byte)colorMapArray[i + 2]));
            }
            // Reorders the palette so index 0 is the color nearest black and each later index is
            // the color nearest the one before it.
            colorMap.RestoreAndSortColors(Color.Black);
            colorMapDetected = true;
        }
    }

    /// <summary>
    /// Stores a palette as two dictionaries of ARGB ints with alpha 0: input color to index, and
    /// index to output color. After Merge several inputs can share one index, and after SetColor an
    /// output can differ from its inputs. Add, Remove, Merge and Restore end with CompressIndices,
    /// so those operations leave indices at 0 to n-1.
    /// </summary>
    public class GalretiaIndexedColorMap
    {
        /// <summary>
        /// Keys are input colors with alpha stripped; values are keys of _dictIndex2Output.
        /// </summary>
        private Dictionary<int, int> _dictInput2Index;
        private Dictionary<int, int> _dictIndex2Output;

        internal Dictionary<int, int> DictInput2Index
        {
            get { return _dictInput2Index; }
            set { _dictInput2Index = value; }
        }

        internal Dictionary<int, int> DictIndex2Output
        {
            get { return _dictIndex2Output; }
            set { _dictIndex2Output = value; }
        }

        /// <summary>
        /// Forces alpha to 255 on each output, since outputs are stored with alpha 0 and would
        /// otherwise be fully transparent.
        /// </summary>
        public Dictionary<int, Color> GetPalette()
        {
            var nodes = new Dictionary<int, Color>();
            foreach (int tmpInt in _dictIndex2Output.Keys)
            {
                var color = _dictIndex2Output[tmpInt];
                var colorOut = Color.FromArgb(255, Color.FromArgb(color));
                nodes.Add(tmpInt, colorOut);
            }
            return nodes;
        }

        public GalretiaIndexedColorMap()
        {
            _dictInput2Index = new Dictionary<int, int>();
            _dictIndex2Output = new Dictionary<int, int>();
        }

        /// <summary>
        /// Both dictionaries are copied into new instances, and their keys and values are ints, so
        /// the copy and the source can be changed independently.
        /// </summary>
        public GalretiaIndexedColorMap(GalretiaIndexedColorMap map)
        {
            _dictInput2Index = new Dictionary<int, int>(map._dictInput2Index);
            _dictIndex2Output = new Dictionary<int, int>(map._dictIndex2Output);
        }

        public GalretiaIndexedColorMap Clone()
        {
            return new GalretiaIndexedColorMap(this);
        }

        /// <summary>
        /// Equal when both dictionaries hold the same keys with the same values; insertion order
        /// does not matter.
        /// </summary>
        public bool Equals(GalretiaIndexedColorMap map)
        {
            if (_dictInput2Index.Keys.Count != map._dictInput2Index.Keys.Count)
            {
                return false;
            }

            foreach (var color in _dictInput2Index.Keys)
            {
                if (!map._dictInput2Index.ContainsKey(color))
                {
                    return false;
                }
                if (_dictInput2Index[color] != map._dictInput2Index[color])
                {
                    return false;
                }
            }

            if (_dictIndex2Output.Keys.Count != map._dictIndex2Output.Keys.Count)
            {
                return false;
            }
            foreach (var index in _dictIndex2Output.Keys)
            {
                if (!map._dictIndex2Output.ContainsKey(index))
                {
                    return false;
                }
                if (_dictIndex2Output[index] != map._dictIndex2Output[index])
                {
                    return false;
                }
            }

            return true;
        }

        public void Clear()
        {
            _dictInput2Index.Clear();
            _dictIndex2Output.Clear();
        }

        public bool Add(Color color)
        {
            // Alpha is stripped, so colors with the same RGB and different alpha count as one
            // input.
            var input = RemoveAlpha(color).ToArgb();
            return Add(input);
        }

        /// <summary>
        /// A color already present returns false and changes nothing; a new one gets the next free
        /// index and outputs itself until changed.
        /// </summary>
        internal bool Add(int input)
        {
            if (_dictInput2Index.ContainsKey(input))
            {
                return false;
            }

            int index = GetNextAvailableIndex();
            _dictInput2Index.Add(input, index);
            _dictIndex2Output.Add(index, input);
            CompressIndices();
            return true;
        }

        /// <summary>
        /// Drops the index together with every input mapped to it; renumbering then shifts each
        /// higher index down by one.
        /// </summary>
        public bool Remove(int index)
        {
            if (!_dictIndex2Output.ContainsKey(index))
            {
                return false;
            }

            _dictIndex2Output.Remove(index);
            List<int> lInputKeys = new List<int>(_dictInput2Index.Keys);
            foreach (var i in lInputKeys)
            {
                if (_dictInput2Index[i] == index)
                {
                    _dictInput2Index.Remove(i);
                }
            }
            CompressIndices();
            return true;
        }

        /// <summary>
        /// Every index is checked before anything changes, so one missing index returns false with
        /// the map untouched. The merged output is the per-channel integer mean: (200,0,0) and
        /// (100,51,0) give (150,25,0). All inputs of the merged indices then point to one new
        /// index.
        /// </summary>
        public bool Merge(ICollection<int> colIndices)
        {
            foreach (var index in colIndices)
            {
                if (!_dictIndex2Output.ContainsKey(index))
                {
                    return false;
                }
            }

            var color = GetMeanColor(colIndices);

            foreach (var index in colIndices)
            {
                _dictIndex2Output.Remove(index);
            }

            // Computed after the merged indices are removed, so it is one past the highest
            // remaining index.
            var newIndex = GetNextAvailableIndex();
            _dictIndex2Output.Add(newIndex, color);

            var lInputKeys = new List<int>(_dictInput2Index.Keys);
            foreach (var i in lInputKeys)
            {
                if (colIndices.Contains(_dictInput2Index[i]))
                {
                    _dictInput2Index[i] = newIndex;
                }
            }

            CompressIndices();
            return true;
        }

        /// <summary>
        /// Splits a merged or recolored index back into one index per input color, each outputting
        /// its own input; an index with one input whose output still equals it returns false.
        /// </summary>
        public bool Restore(int index)
        {
            if (!(CanRestoreMerge(index) || CanRestoreSetColor(index)))
            {
                return false;
            }

            // Inputs are collected before Remove, which deletes their mappings.
            var lInput = GetInputKeys(index);

            Remove(index);
            foreach (var i in lInput)
            {
                Add(i);
            }

            CompressIndices();
            return true;
        }

        public bool CanRestoreMerge(int index)
        {
            var lInput = GetInputKeys(index);
            return lInput.Count > 1;
        }

        /// <summary>
        /// True when the output differs from the mean of its inputs; for an entry with a single
        /// input, that mean is the input itself.
        /// </summary>
        public bool CanRestoreSetColor(int index)
        {
            return !(GetMeanInputColor(index) == _dictIndex2Output[index]);
        }

        private List<int> GetInputKeys(int index)
        {
            var lInput = new List<int>();
            var lInputKeys = new List<int>(_dictInput2Index.Keys);
            foreach (var i in lInputKeys)
            {
                if (_dictInput2Index[i] == index)
                {
                    lInput.Add(i);
                }
            }
            return lInput;
        }

        public bool SetColor(int index, Color color)
        {
            if (!_dictIndex2Output.ContainsKey(index))
            {
                return false;
            }

            var input = RemoveAlpha(color).ToArgb();
            _dictIndex2Output[index] = input;
            return true;
        }

        private static Color RemoveAlpha(Color colorIn)
        {
            var colorOut = Color.FromArgb(0, colorIn.R, colorIn.G, colorIn.B);
            return colorOut;
        }

        /// <summary>
        /// One past the highest index, or 0 for an empty map; indices {0,1,4} give 5.
        /// </summary>
        private int GetNextAvailableIndex()
        {
            var numIndex = 0;
            foreach (var index in _dictIndex2Output.Keys)
            {
                numIndex = System.Math.Max(numIndex, index + 1);
            }
            return numIndex;
        }

        private int GetMeanInputColor(int index)
        {
            var r = 0;
            var g = 0;
            var b = 0;
            var lInput = GetInputKeys(index);
            foreach (var i in lInput)
            {
                var color = Color.FromArgb(i);
                r += color.R;
                g += color.G;
                b += color.B;
            }
            // Integer division truncates: inputs (1,0,0) and (2,0,0) average to (1,0,0). At least
            // one input must map to the index.
            r /= lInput.Count;
            g /= lInput.Count;
            b /= lInput.Count;

            var colorOut = Color.FromArgb(0, r, g, b);
            return colorOut.ToArgb();
        }

        private int GetMeanColor(ICollection<int> colIndices)
        {
            var r = 0;
            var g = 0;
            var b = 0;
            foreach (var index in colIndices)
            {
                var input = _dictIndex2Output[index];
                var color = Color.FromArgb(input);
                r += color.R;
                g += color.G;
                b += color.B;
            }
            r /= colIndices.Count;
            g /= colIndices.Count;
            b /= colIndices.Count;

            // Built with alpha 0 to match how colors are stored.
            var colorOut = Color.FromArgb(0, r, g, b);
            return colorOut.ToArgb();
        }

        /// <summary>
        /// Renumbers indices to 0..n-1 in ascending order, e.g. {0,2,5} become {0,1,2}, and
        /// rewrites both dictionaries so every input still reaches the same output.
        /// </summary>
        internal void CompressIndices()
        {
            var lOrigIndices = new List<int>();
            foreach (var index in _dictIndex2Output.Keys)
            {
                lOrigIndices.Add(index);
            }
            lOrigIndices.Sort();

            var dictIndexOrigToNew = new Dictionary<int, int>();
            for (var i = 0; i < lOrigIndices.Count; i++)
            {
                dictIndexOrigToNew.Add(lOrigIndices[i], i);
            }

            // Copied first because the dictionary is cleared and refilled from its old contents.
            var dictInput2IndexPrev = new Dictionary<int, int>(_dictInput2Index);
            _dictInput2Index.Clear();
            foreach (var input in dictInput2IndexPrev.Keys)
            {
                var originalIndex = dictInput2IndexPrev[input];
                _dictInput2Index.Add(input, dictIndexOrigToNew[originalIndex]);
            }

            var dictIndex2OutputPrev = new Dictionary<int, int>(_dictIndex2Output);
            _dictIndex2Output.Clear();
            foreach (var index in dictIndex2OutputPrev.Keys)
            {
                _dictIndex2Output.Add(dictIndexOrigToNew[index], dictIndex2OutputPrev[index]);
            }
        }

        /// <summary>
        /// Rebuilds from the input colors alone, dropping merges and SetColor changes, and re-adds
        /// them in greedy nearest-neighbour order by RGB distance from colorStart. Example from
        /// black with (255,0,0), (10,10,10), (200,0,0): (10,10,10) comes first at about 17.3, then
        /// (200,0,0) at about 190.5, then (255,0,0), as indices 0, 1, 2.
        /// </summary>
        public void RestoreAndSortColors(Color colorStart)
        {
            var dictClone = new Dictionary<int,int>(_dictInput2Index);
            Clear();

            var colorPrev = colorStart;
            while (dictClone.Keys.Count > 0)
            {
                var colorResult = colorStart;
                var distanceResult = double.MaxValue;

                var keys = dictClone.Keys;
                foreach (var tmpInt in keys)
                {
                    var tmpColor = Color.FromArgb(tmpInt);
                    var distance = System.Math.Sqrt(System.Math.Pow(tmpColor.R - colorPrev.R, 2) +
                                         System.Math.Pow(tmpColor.G - colorPrev.G, 2) +
                                         System.Math.Pow(tmpColor.B - colorPrev.B, 2));
                    // Strict less-than, so among equally distant colors the first one enumerated
                    // wins.
                    if (distance < distanceResult)
                    {
                        distanceResult = distance;
                        colorResult = tmpColor;
                    }
                }

                Add(colorResult);
                var alpha = RemoveAlpha(colorResult).ToArgb();
                // Keys are stored with alpha 0, so stripping alpha reproduces the key to remove.
                dictClone.Remove(alpha);
                colorPrev = colorResult;
            }
        }

        /// <summary>
        /// Fills parallel arrays of boxed ints where position i holds an input color and the output
        /// it maps to. An empty map yields one-entry arrays mapping transparent white to itself.
        /// </summary>
        public void ToArrays(out object[] arrInput, out object[] arrOutput)
        {
            var size = DictInput2Index.Keys.Count;
            if (size <= 0)
            {
                var clear = Color.FromArgb(0, 255, 255, 255);
                arrInput = new object[1];
                arrInput[0] = clear.ToArgb();
                arrOutput = new object[1];
                arrOutput[0] = clear.ToArgb();
                return;
            }

            arrInput = new object[size];
            arrOutput = new object[size];
            var i = 0;
            var keys = DictInput2Index.Keys;
            foreach (int input in keys)
            {
                var index = DictInput2Index[input];
                var output = DictIndex2Output[index];
                arrInput[i] = input;
                arrOutput[i] = output;
                ++i;
            }
        }
    }
}
