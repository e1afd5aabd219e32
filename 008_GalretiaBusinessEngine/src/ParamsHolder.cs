namespace Galretia.BusinessEngine
{
    /// <summary>
    /// This class is an HistoryBase, so it is a container for all the GalretiaBaseParam sets that allow the access and call the methods
    /// related to the different modes (preferences, scan, file) for the different operations (general, region, file etc.)
    /// </summary>
    public class ParamsHolder : HistoryBase
    {
        /// <summary>
        /// Holds no settings itself; every property reads through to the engine's current operation
        /// objects.
        /// </summary>
        private GalretiaBusinessEngine _theEngine;

        internal ParamsHolder(GalretiaBusinessEngine engine)
        {
            _theEngine = engine;
            // Turns on history recording for this holder.
            this.UseHistory = true;
        }

        /// <summary>
        /// It allows to access the Preferences settings
        /// </summary>
        public ParamsPreferences Preferences
        {
            get { return _theEngine.GeneralOperations.ThePreferenceParams; }
        }

        /// <summary>
        /// It allows to access the Scan settings
        /// </summary>
        public ParamsScanner ScanParams
        {
            get { return _theEngine.ScanOperations.TheScannerParams; }
        }

        /// <summary>
        /// It allows to access the Custom parameters
        /// </summary>
        public ParamsCustom CustomParams
        {
            get { return _theEngine.GeneralOperations.TheCustomParams; }
        }

        /// <summary>
        /// It allows to access the Original parameters for the custom file
        /// </summary>
        public ParamsCustomOriginal CustomOriginalParams
        {
            get { return _theEngine.GeneralOperations.TheCustomOriginalParams; }
        }

        /// <summary>
        /// It allows to access the Batch settings
        /// </summary>
        public ParamsBatch BatchParams
        {
            get { return _theEngine.ScanOperations.TheBatchParams; }
        }
        /// <summary>
        /// It allows to access the Destination settings for Scan mode
        /// </summary>
        public ParamsDestination ScanDestinationParams
        {
            get { return _theEngine.ScanOperations.TheDestinationParams; }
        }
        /// <summary>
        /// It allows to access the Destination settings for File mode
        /// </summary>
        public ParamsDestination FileDestinationParams
        {
            get { return _theEngine.FileOperations.TheDestinationParams; }
        }
        /// <summary>
        /// It allows to access the Destination settings for Set mode
        /// </summary>
        public ParamsDestination SetDestinationParams
        {
            get { return _theEngine.SetOperations.TheDestinationParams; }
        }
        /// <summary>
        /// It allows to access the Original settings for Scan mode
        /// </summary>
        public ParamsOriginal OriginalParams
        {
            get { return _theEngine.ScanOperations.TheOriginalParams; }
        }
        /// <summary>
        /// It allows to access the Original settings for File mode
        /// </summary>
        public ParamsOriginal FileOriginalParams
        {
            get { return _theEngine.FileOperations.TheOriginalParams; }
        }
        /// <summary>
        /// It allows to access the Regions settings for Scan mode
        /// </summary>
        public ParamsScanRegions ScanRegionParams
        {
            get { return _theEngine.ScanOperations.TheRegionParams; }
        }
        /// <summary>
        /// It allows to access the Regions settings for File mode
        /// </summary>
        public ParamsScanRegions FileRegionParams
        {
            get { return _theEngine.FileOperations.TheRegionParams; }
        }
        /// <summary>
        /// It allows to access the Adjust Settings
        /// </summary>
        public ParamsFileAdjust FileAdjustParams
        {
            get { return _theEngine.FileOperations.TheFileAdjustParams; }
        }

        /// <summary>
        /// It returns true if the File parameters changed since the last save
        /// </summary>
        /// <returns></returns>
        public bool FileModeParametersChanged()
        {
            return _theEngine.FileOperations.FileParameterChangedSinceLastSave;
        }

        /// <summary>
        /// Sets all five auto-update flags at once; the reset methods use it to turn them off and
        /// then put back the saved values.
        /// </summary>
        private void SetAutoUpdateFeatures(bool bHist, bool bBW, bool bAlign, bool bSize, bool bPalette)
        {
            _theEngine.GeneralOperations._bEnableAutoUpdateHistogram = bHist;
            _theEngine.GeneralOperations._bEnableAutoUpdateBWLevel = bBW;
            _theEngine.GeneralOperations._bEnableAutoUpdateAutoAlign = bAlign;
            _theEngine.GeneralOperations._bEnableAutoUpdateAutoSize = bSize;
            _theEngine.GeneralOperations._bEnableAutoUpdateAutoPalette = bPalette;
        }

        /// <summary>
        /// It resets the scan parameters and optionally it forces the notify
        /// </summary>
        /// <param name="bNotify">set to true to notify</param>
        public void ResetScanCopyParameters(bool bNotify)
        {
            // The current flags are saved first so the caller's settings come back after the
            // reset.
            bool bHist = _theEngine.GeneralOperations._bEnableAutoUpdateHistogram;
            bool bBW = _theEngine.GeneralOperations._bEnableAutoUpdateBWLevel;
            bool bAlign = _theEngine.GeneralOperations._bEnableAutoUpdateAutoAlign;
            bool bSize = _theEngine.GeneralOperations._bEnableAutoUpdateAutoSize;
            bool bPalette = _theEngine.GeneralOperations._bEnableAutoUpdateAutoPalette;

            // Auto-updates are off while the groups reset, so histogram, levels, align, size and
            // palette are not recomputed for each partial state.
            SetAutoUpdateFeatures(false, false, false, false, false);

            // When bNotify is false the values change quietly and listeners are not told.
            this.ScanDestinationParams.Reset();
            if (bNotify)
                this.ScanDestinationParams.ForceNotifyParams();

            this.OriginalParams.Reset();
            // The size policy is synced to the reset size method before notification, so listeners
            // see a consistent input size.
            _theEngine.ScanInputOutputSizePolicy.ChangeInputSizeMethod(this.OriginalParams.SizeMethod.Value);
            if(bNotify)
                this.OriginalParams.ForceNotifyParams();

            this.ScanParams.Reset();
            if (bNotify)
                this.ScanParams.ForceNotifyParams();

            
            // Only the prescan resolution is reset; other preferences keep their values.
            this.Preferences.ResetPrescanResolution(bNotify);

            
            this.ScanRegionParams.Reset();
            if (bNotify)
                this.ScanRegionParams.ForceNotifyParams();

            // clear current preset and preset' history
            _theEngine.ScanOperations.TheScanPresets.CurrentPresetClear();
            // clear pallete
            HistoryActionManager.TheHistoryActionManager.ClearHistory();

            // Restored last; an exception earlier in the reset would leave auto-updates off.
            SetAutoUpdateFeatures(bHist, bBW, bAlign, bSize, bPalette);
        }

        /// <summary>
        /// If optionally resets the file parameters
        /// </summary>
        /// <param name="bNotify">set to true to notify</param>
        public void ResetFileParameters(bool bNotify)
        {
            // Same save, disable and restore pattern as the scan reset, applied to the file-mode
            // groups.
            bool bHist = _theEngine.GeneralOperations._bEnableAutoUpdateHistogram;
            bool bBW = _theEngine.GeneralOperations._bEnableAutoUpdateBWLevel;
            bool bAlign = _theEngine.GeneralOperations._bEnableAutoUpdateAutoAlign;
            bool bSize = _theEngine.GeneralOperations._bEnableAutoUpdateAutoSize;
            bool bPalette = _theEngine.GeneralOperations._bEnableAutoUpdateAutoPalette;

            SetAutoUpdateFeatures(false, false, false, false, false);

            this.FileDestinationParams.Reset();
            if (bNotify)
                this.FileDestinationParams.ForceNotifyParams();


            this.FileOriginalParams.Reset();
            if (bNotify)
                this.FileOriginalParams.ForceNotifyParams();

            this.FileRegionParams.Reset();
            if (bNotify)
                this.FileRegionParams.ForceNotifyParams();


            // Adjust settings reset last, after destination and original, matching the scan reset
            // order; file mode has no size-policy sync.
            this.FileAdjustParams.Reset();

            if (bNotify)
                this.FileAdjustParams.ForceNotifyParams();

            // clear current preset and preset' history
            _theEngine.FileOperations.TheFilePresets.CurrentPresetClear();
            // clear pallete
            HistoryActionManager.TheHistoryActionManager.ClearHistory();

            // Puts back the auto-update flags saved at entry.
            SetAutoUpdateFeatures(bHist, bBW, bAlign, bSize, bPalette);
        }
    }
}
