/*
 * Defines the bit layout of the image form's state. StateSimple holds independent flags in three
 * groups, and StateEnum names the allowed mixes of one source, one viewer and one action flag. A
 * second namespace holds a three-way override setting and a one-touch event kind.
 */
using System;

namespace NEXTImage.Helpers {
    /// <summary>
    /// Bits 0x0001-0x0004 pick the source, 0x0008-0x0040 the viewer mode and 0x0080-0x0800 the
    /// action. The groups never overlap, so a combined value can be split again with a mask.
    /// </summary>
    [Flags]
    public enum StateSimple {
        Scan = 0x0001,
        File = 0x0002,
        Set = 0x0004,

        ViewerEmpty = 0x0008,
        ViewerPreview = 0x0010,
        ViewerDetail = 0x0020,
        ViewerFinal = 0x0040,

        ActionGettingData = 0x0080,
        ActionAnalyzing = 0x0100,
        ActionEditing = 0x0200,
        ActionFinalizing = 0x0400,
        ActionMoving = 0x0800,
    }

    /// <summary>
    /// Not marked [Flags]. Each member is a sum of distinct StateSimple bits, so + gives the same
    /// result as |. Cast a value to StateSimple to test one group.
    /// </summary>
    public enum StateEnum
    {
        None = 0,

        ScanEmpty = (int)StateSimple.Scan + (int)StateSimple.ViewerEmpty,
        FileEmpty = (int)StateSimple.File + (int)StateSimple.ViewerEmpty,
        SetEmpty = (int)StateSimple.Set + (int)StateSimple.ViewerEmpty,

        /// <summary>
        /// Example: Scan 0x0001 + ViewerPreview 0x0010 + ActionGettingData 0x0080 = 0x0091, or 145.
        /// </summary>
        Prescanning = (int)StateSimple.Scan + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionGettingData,
        PrescanAnalyzing = (int)StateSimple.Scan + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionAnalyzing,
        PrescanEdit = (int)StateSimple.Scan + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionEditing,

        ScanningDetail = (int)StateSimple.Scan + (int)StateSimple.ViewerDetail + (int)StateSimple.ActionGettingData,
        ScanDetailEdit = (int)StateSimple.Scan + (int)StateSimple.ViewerDetail + (int)StateSimple.ActionEditing,

        ScanningFinal = (int)StateSimple.Scan + (int)StateSimple.ViewerFinal + (int)StateSimple.ActionFinalizing,

        FileLoading = (int)StateSimple.File + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionGettingData,
        FileAnalyzing = (int)StateSimple.File + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionAnalyzing,
        FileEdit = (int)StateSimple.File + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionEditing,

        FileDetailLoading = (int)StateSimple.File + (int)StateSimple.ViewerDetail + (int)StateSimple.ActionGettingData,

        FileFinalSave = (int)StateSimple.File + (int)StateSimple.ViewerFinal + (int)StateSimple.ActionFinalizing,

        SetEdit = (int)StateSimple.Set + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionEditing,

        SetFinal = (int)StateSimple.Set + (int)StateSimple.ViewerFinal + (int)StateSimple.ActionFinalizing,

        /// <summary>
        /// Carries only the action bit, with no source or viewer bit set.
        /// </summary>
        MovingOriginal = (int)StateSimple.ActionMoving,
    }
}

namespace NEXTImage {
    enum ForceTwainResident
    {
        Off = 0,
        ForceTrue = 1,
        ForceFalse = 2,
    }

    enum OneTouchEvent
    {
        Off = 0,
        Scan = 1,
        Print = 2,
        Email = 3,
    };
}
