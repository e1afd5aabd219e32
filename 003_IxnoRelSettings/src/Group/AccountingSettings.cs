/*
 * Holds the account settings group: eleven typed SimpleSetting parameters stored under the ACCOUNT
 * section, plus one in-memory flag. The constructor builds and registers the parameters,
 * subscribes to their change events, and then assigns defaults and resets them. That order matters
 * because the later steps use the fields that CreateProperties assigns. LastAccountName, Comment
 * and the two prompt flags form a user-level subset. They are created with a true third argument,
 * and they are the only ones that ResetUserSettings resets, that forward change events, and that
 * the preset check and history loading read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxnoRel.Settings.Item;
using AMS.Profile;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Preset;


namespace IxnoRel.Settings.Group
{
    /// <summary>
    /// Represents the 'scan accounting' settings.
    /// </summary>
    public class AccountingSettings : CollectionBaseSettings
    {
        #region Constants

        /// <summary>
        /// Name of the settings section passed to the base class; the per-parameter keys come from
        /// the PARAMETER_ID values given in CreateProperties.
        /// </summary>
        public const string SectionNameAccount = "ACCOUNT";
        #endregion // Constants

        #region Properties
        /// <summary>
        /// Each public SimpleSetting field is assigned once, in CreateProperties, and stays null
        /// until the constructor has run it.
        /// </summary>
        public SimpleSetting<string> LastAccountName;
        public SimpleSetting<string> Comment;
        public SimpleSetting<bool> PromptBeforeEveryScan;
        public SimpleSetting<bool> PromptBeforeEveryBatchScan;

        public SimpleSetting<string> AdminSalt;
        public SimpleSetting<string> AdminHashedPassword;
        public SimpleSetting<bool> UsePasswords;
        public SimpleSetting<bool> RequireAdminPasswordForAccountChanges;
        public SimpleSetting<int> MinimumPasswordLength;
        public SimpleSetting<string> LastExportFolder;
        public SimpleSetting<string> LastExportFileName;

        /// <summary>
        /// Plain field, not registered with AddToAllParams and not touched by Reset or
        /// ResetUserSettings, so it keeps whatever a caller last wrote.
        /// </summary>
        public bool HasPromptedForAccountingInformationInThisBatch = false;
        #endregion // Properties

        #region Construction

        /// <summary>
        /// Creates new instance of AccountingSettings.
        /// </summary>
        public AccountingSettings() :
            base(SectionNameAccount)
        {
            // Must come first: AddPropertyEventHandlers and Reset dereference the fields this
            // assigns, and running them earlier would throw NullReferenceException.
            CreateProperties();

            AddPropertyEventHandlers();

            // Applies the defaults and then resets every parameter, so a new instance starts from
            // the values set in SetDefaults.
            Reset();
        }

        /// <summary>
        /// Creates property objects.
        /// </summary>
        private void CreateProperties()
        {
            // Each call assigns the public field inside the argument, because an assignment
            // expression yields the new object, and registers that same object through
            // AddToAllParams. Each setting gets a main ID and a matching _IN_PRESET ID.
            AddToAllParams(
                LastAccountName = SimpleSetting<string>.CreateNew(PARAMETER_ID.ACCOUNT_LASTACCOUNTNAME,
                    PARAMETER_ID.ACCOUNT_LASTACCOUNTNAME_IN_PRESET, true));
            AddToAllParams(
                PromptBeforeEveryBatchScan = SimpleSetting<bool>.CreateNew(PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN,
                    PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYBATCHSCAN_IN_PRESET, true));
            AddToAllParams(
                PromptBeforeEveryScan = SimpleSetting<bool>.CreateNew(PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYSCAN,
                    PARAMETER_ID.ACCOUNT_PROMPTBEFOREEVERYSCAN_IN_PRESET, true));
            AddToAllParams(
                Comment = SimpleSetting<string>.CreateNew(PARAMETER_ID.ACCOUNT_COMMENT,
                    PARAMETER_ID.ACCOUNT_COMMENT_IN_PRESET, true));
            // From here on the third argument is false; only the four user-level parameters above
            // are created with true.
            AddToAllParams(
                UsePasswords = SimpleSetting<bool>.CreateNew(PARAMETER_ID.ACCOUNT_USE_PASSWORD,
                    PARAMETER_ID.ACCOUNT_USE_PASSWORD_IN_PRESET, false));
            AddToAllParams(
                AdminHashedPassword = SimpleSetting<string>.CreateNew(PARAMETER_ID.ACCOUNT_ADMINHASHEDPASSWORD,
                    PARAMETER_ID.ACCOUNT_ADMINHASHEDPASSWORD_IN_PRESET, false));
            AddToAllParams(
                AdminSalt = SimpleSetting<string>.CreateNew(PARAMETER_ID.ACCOUNT_ADMINSALT,
                    PARAMETER_ID.ACCOUNT_ADMINSALT_IN_PRESET, false));
            AddToAllParams(
                MinimumPasswordLength = SimpleSetting<int>.CreateNew(PARAMETER_ID.ACCOUNT_MINIMUM_PASSWORD_LENGTH,
                    PARAMETER_ID.ACCOUNT_MINIMUM_PASSWORD_LENGTH_IN_PRESET, false));
            AddToAllParams(
                RequireAdminPasswordForAccountChanges = SimpleSetting<bool>.CreateNew(PARAMETER_ID.ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES,
                    PARAMETER_ID.ACCOUNT_REQUIREADMINPASSWORDFORACCOUNTCHANGES_IN_PRESET, false));
            AddToAllParams(
                LastExportFolder = SimpleSetting<string>.CreateNew(PARAMETER_ID.ACCOUNT_LAST_EXPORT_FOLDER,
                    PARAMETER_ID.ACCOUNT_LAST_EXPORT_FOLDER_IN_PRESET, false));
            AddToAllParams(
                LastExportFileName = SimpleSetting<string>.CreateNew(PARAMETER_ID.ACCOUNT_LAST_EXPORT_FILENAME,
                    PARAMETER_ID.ACCOUNT_LAST_EXPORT_FILENAME_IN_PRESET, false));

            // Lists all eleven parameters, the same set registered above but in a different order.
            // A new parameter must be added here, in CreateProperties, SetDefaults and
            // ResetParamDefaults.
            ParamsWithNullArg =
                new ISettingPersistance[]
                    {
                        LastAccountName,
                        PromptBeforeEveryBatchScan,
                        PromptBeforeEveryScan,
                        Comment,
                        AdminHashedPassword,
                        AdminSalt,
                        MinimumPasswordLength,
                        RequireAdminPasswordForAccountChanges,
                        UsePasswords,
                        LastExportFileName,
                        LastExportFolder,
                    };
        }

        /// <summary>
        /// Sets the default for the parameters in the settings.
        /// </summary>
        private void SetDefaults()
        {
            // MinimumPasswordLength defaults to 4 and RequireAdminPasswordForAccountChanges to
            // true, while UsePasswords defaults to false. The string parameters all default to "".
            LastAccountName.SetDefault("");
            PromptBeforeEveryBatchScan.SetDefault(false);
            PromptBeforeEveryScan.SetDefault(false);
            Comment.SetDefault("");
            AdminHashedPassword.SetDefault("");
            AdminSalt.SetDefault("");
            MinimumPasswordLength.SetDefault(4);
            RequireAdminPasswordForAccountChanges.SetDefault(true);
            UsePasswords.SetDefault(false);
            LastExportFolder.SetDefault("");
            LastExportFileName.SetDefault("");

            // History is switched off for all eleven parameters.
            LastAccountName.UseHistory = false;
            PromptBeforeEveryBatchScan.UseHistory = false;
            PromptBeforeEveryScan.UseHistory = false;
            Comment.UseHistory = false;
            AdminHashedPassword.UseHistory = false;
            AdminSalt.UseHistory = false;
            MinimumPasswordLength.UseHistory = false;
            RequireAdminPasswordForAccountChanges.UseHistory = false;
            UsePasswords.UseHistory = false;
            LastExportFileName.UseHistory = false;
            LastExportFolder.UseHistory = false;
        }

        /// <summary>
        /// Resets the settings parameters.
        /// </summary>
        private void ResetParamDefaults()
        {
            // Resets all eleven parameters, each with ParameterNotifyType.Never, in a fixed order
            // that Reset relies on after SetDefaults.
            PromptBeforeEveryBatchScan.Reset(ParameterNotifyType.Never);
            PromptBeforeEveryScan.Reset(ParameterNotifyType.Never);
            LastAccountName.Reset(ParameterNotifyType.Never);
            Comment.Reset(ParameterNotifyType.Never);
            AdminHashedPassword.Reset(ParameterNotifyType.Never);
            AdminSalt.Reset(ParameterNotifyType.Never);
            MinimumPasswordLength.Reset(ParameterNotifyType.Never);
            RequireAdminPasswordForAccountChanges.Reset(ParameterNotifyType.Never);
            UsePasswords.Reset(ParameterNotifyType.Never);
            LastExportFolder.Reset(ParameterNotifyType.Never);
            LastExportFileName.Reset(ParameterNotifyType.Never);
        }

        /// <summary>
        /// Resets the User settings parameters only.
        /// </summary>
        public void ResetUserSettings()
        {
            // Resets only the four user-level parameters; the password, salt, length and export
            // values keep their current values.
            PromptBeforeEveryBatchScan.Reset(ParameterNotifyType.Never);
            PromptBeforeEveryScan.Reset(ParameterNotifyType.Never);
            LastAccountName.Reset(ParameterNotifyType.Never);
            Comment.Reset(ParameterNotifyType.Never);
        }

        /// <summary>
        /// Sets the property values and sub property default values.
        /// </summary>
        public override void Reset()
        {
            // SetDefaults runs before ResetParamDefaults, so the resets come after the default
            // values and history flags have been assigned.
            SetDefaults();
            ResetParamDefaults();
        }

        /// <summary>
        /// Creates event handlers for the primitve values.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            // Only these four parameters relay changes, passing the original ID and Forced flag to
            // FireParamChanged. Changes to the password and export parameters are not forwarded by
            // this class.
            LastAccountName.ParamChanged += (s, e) => { FireParamChanged(e.ID, e.Forced); };
            PromptBeforeEveryBatchScan.ParamChanged += (s, e) => { FireParamChanged(e.ID, e.Forced); };
            PromptBeforeEveryScan.ParamChanged += (s, e) => { FireParamChanged(e.ID, e.Forced); };
            Comment.ParamChanged += (s, e) => { FireParamChanged(e.ID, e.Forced); };
        }

        /// <summary>
        /// Checks whether the preset section holds any accounting settings and flags the account group if so.
        /// </summary>
        /// <returns>False if the preset section is not valid, otherwise true.</returns>
        internal bool CheckPresetGroups(IReadOnlyProfile profile, string presetSection, ref PresetGroups presetGroups)
        {

            // An invalid preset section returns false before any setting is read, leaving
            // presetGroups as passed in.
            if (!CheckPresetValid(profile, presetSection))
            {
                return false;
            }

            // The else-if chain stops at the first setting that loads a non-null value. For
            // example, if LastAccountName gives null and Comment gives a value, Account becomes
            // true and the prompt flags are never read. Account is only ever set to true here,
            // never cleared.
            if (LastAccountName.LoadSetting(profile, presetSection) != null)
            {
                presetGroups.Account = true;
            }
            else if (Comment.LoadSetting(profile, presetSection) != null)
            {
                presetGroups.Account = true;
            }
            else if (PromptBeforeEveryBatchScan.LoadSetting(profile, presetSection) != null)
            {
                presetGroups.Account = true;
            }
            else if (PromptBeforeEveryScan.LoadSetting(profile, presetSection) != null)
            {
                presetGroups.Account = true;
            }

            // Returns true for any valid section, even when none of the four settings was found
            // and Account was left unchanged.
            return true;
        }

        /// <summary>
        /// Loads the value of the settings present in ini file into History engine
        /// </summary>
        /// <returns>True if list of history generated show be generated successfully otherwise false</returns>
        internal bool LoadPresetToHistory(IReadOnlyProfile profile, string presetsection, List<HistoryAction> historyActions)
        {
            // When the preset section is absent, nothing is loaded and historyActions is left as
            // passed. The method returns true on every path.
            if (!profile.GetSectionNames().Contains(presetsection))
            {
                return true;
            }

            // Only the four user-level settings are loaded into history, in this order; the
            // password and export settings are not read from the preset.
            LastAccountName.LoadSettingToHistory(profile, presetsection, historyActions);
            Comment.LoadSettingToHistory(profile, presetsection, historyActions);
            PromptBeforeEveryScan.LoadSettingToHistory(profile, presetsection, historyActions);
            PromptBeforeEveryBatchScan.LoadSettingToHistory(profile, presetsection, historyActions);
            return true;
        }

        #endregion // Construction

    }
}
