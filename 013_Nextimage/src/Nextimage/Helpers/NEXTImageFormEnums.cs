using System;

namespace NEXTImage.Helpers {
    /// <summary>
    /// Bit flags combined into StateEnum: low bits are source, middle bits viewer, high bits
    /// action.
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

    public enum StateEnum
    {
        None = 0,

        /// <summary>
        /// Source bit plus viewer bit, e.g. 1 + 0x0008 = 0x0009.
        /// </summary>
        ScanEmpty = 1 + (int)StateSimple.ViewerEmpty,
        FileEmpty = 2 + (int)StateSimple.ViewerEmpty,
        SetEmpty = 4 + (int)StateSimple.ViewerEmpty,

        /// <summary>
        /// Source, viewer and action bits, e.g. 1 + 0x0010 + 0x0080 = 0x0091; each value stays
        /// unique and decomposable while bits don't overlap.
        /// </summary>
        Prescanning = 1 + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionGettingData,
        PrescanAnalyzing = 1 + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionAnalyzing,
        PrescanEdit = 1 + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionEditing,

        ScanningDetail = 1 + (int)StateSimple.ViewerDetail + (int)StateSimple.ActionGettingData,
        ScanDetailEdit = 1 + (int)StateSimple.ViewerDetail + (int)StateSimple.ActionEditing,

        ScanningFinal = 1 + (int)StateSimple.ViewerFinal + (int)StateSimple.ActionFinalizing,

        FileLoading = 2 + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionGettingData,
        FileAnalyzing = 2 + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionAnalyzing,
        FileEdit = 2 + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionEditing,

        FileDetailLoading = 2 + (int)StateSimple.ViewerDetail + (int)StateSimple.ActionGettingData,

        FileFinalSave = 2 + (int)StateSimple.ViewerFinal + (int)StateSimple.ActionFinalizing,

        SetEdit = 4 + (int)StateSimple.ViewerPreview + (int)StateSimple.ActionEditing,

        SetFinal = 4 + (int)StateSimple.ViewerFinal + (int)StateSimple.ActionFinalizing,

        /// <summary>
        /// Has no source or viewer bit.
        /// </summary>
        MovingOriginal = (int)StateSimple.ActionMoving,
    }
}

namespace NEXTImage {
    enum ForceTwainResident
    {
        /// <summary>
        /// Off applies no override; the other two force the setting one way.
        /// </summary>
        Off = 0,
        ForceTrue = 1,
        ForceFalse = 2,
    }

    enum OneTouchEvent
    {
        /// <summary>
        /// Values passed between launches; Off means no request.
        /// </summary>
        Off = 0,
        Scan = 1,
        Print = 2,
        Email = 3,
    };
}
