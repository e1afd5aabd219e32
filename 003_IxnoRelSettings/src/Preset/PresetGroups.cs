/*
 * Holds one boolean flag per settings category plus one text field, as a plain mutable value type
 * whose flags start false and whose text starts null.
 */
#region


#endregion

namespace IxnoRel.Settings.Preset
{
    /// <summary>
    /// Assigning or passing this struct copies every field, so setting a flag on a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct PresetGroups
    {
        public bool InputSize;
        public bool Resolution;
        public bool Option;
        public bool Account;
        public bool ImageType;
        public bool LevelsAndThresholding;
        public bool ColorAndPalette;
        public bool SharpenAndBlur;
        public bool RotationAndMirror;
        public bool Resize;
        public bool FileDestination;
        public bool FileName;
        public bool Options;
        public bool Printer;
        public bool Copies;
        public bool Quality;
        public bool MediaSource;
        public bool ColorManagement;
        public bool PrintOther;
        public bool FastLoad;
        public string PresentComment;
        public bool Custom;
        public bool CustomOriginal;
    }
}
