/*
 * Mirrors the engine's accounting settings into five notifying values for the view and writes the
 * user's edits back into those settings. The constructor hooks OnValueChanged to every value, but
 * nothing is read or stored until EngineInitialized supplies the general operations and subscribes
 * Refresh to changes of the accounting settings and the batch mode preference. Refresh copies the
 * settings into the values with the refreshing flag set, so the notifications it causes reach the
 * view but are not written back. CreateAccount and DeleteAccount change the account list, set the
 * last account name and then refresh.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Annotations;

namespace Galretia.SetupPanel.Accounting
{
    /// <summary>
    /// The accounting section: the account the scans are booked on, its comment and the prompts
    /// before every scan and every batch scan. The accounts come from the engine's account list and
    /// the values are kept in its accounting settings.
    /// </summary>
    public class AccountingViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until EngineInitialized runs; Refresh and the create and delete methods do nothing
        /// while it is null, and OnValueChanged then only relays.
        /// </summary>
        private GalretiaGeneralOperations generalOperations;
        /// <summary>
        /// True while Refresh copies settings into the values; it stops a nested Refresh and keeps
        /// OnValueChanged from writing the copied values back to the settings.
        /// </summary>
        private bool refreshing;

        public AccountingViewModel()
        {
            Enabled = Notify(new NotifyingProperty<bool>(nameof(Enabled), true));
            AccountName = Notify(new NotifyingStringMenu(nameof(AccountName)));
            Comment = Notify(new NotifyingString(nameof(Comment)));
            PromptBeforeEveryScan = Notify(new NotifyingProperty<bool>(nameof(PromptBeforeEveryScan)));
            PromptBeforeEveryBatchScan = Notify(new NotifyingProperty<bool>(nameof(PromptBeforeEveryBatchScan)));
        }

        /// <summary>
        /// Hooks OnValueChanged to the value and returns it, so each property is created and
        /// subscribed in one expression.
        /// </summary>
        private T Notify<T>(T value) where T : NotifyingObject
        {
            value.PropertyChanged += OnValueChanged;
            return value;
        }

        public NotifyingProperty<bool> Enabled { get; }
        public NotifyingStringMenu AccountName { get; }
        public NotifyingString Comment { get; }
        public NotifyingProperty<bool> PromptBeforeEveryScan { get; }
        public NotifyingProperty<bool> PromptBeforeEveryBatchScan { get; }

        public void EngineInitialized(BusinessEngine engine)
        {
            generalOperations = engine.GeneralOperations;
            // The lambdas are never removed, so a second call of this method subscribes Refresh a
            // second time.
            generalOperations.AccountingSettings.ParamChanged += (s, e) => Refresh();
            generalOperations.PreferenceSettings.BatchMode.ParamChanged += (s, e) => Refresh();
            Refresh();
        }

        private void Refresh()
        {
            if (generalOperations == null || refreshing)
                return;
            refreshing = true;
            try
            {
                var settings = generalOperations.AccountingSettings;
                AccountName.Entries = generalOperations.Accounting.AllAccounts.ToList();
                // A stored name that is not in the list is shown as no selection: with "Sales"
                // stored and only "Admin" listed, Selected becomes empty, while the setting keeps
                // "Sales" because writes are skipped during refresh.
                AccountName.Selected = AccountName.Entries.Contains(settings.LastAccountName.Value) ? settings.LastAccountName.Value : string.Empty;
                // A null comment is shown as empty text.
                Comment.Value = settings.Comment.Value ?? string.Empty;
                PromptBeforeEveryScan.Value = settings.PromptBeforeEveryScan.Value;
                PromptBeforeEveryBatchScan.Value = settings.PromptBeforeEveryBatchScan.Value;
                // The batch prompt only matters while batch scanning is on.
                PromptBeforeEveryBatchScan.IsVisible = generalOperations.PreferenceSettings.BatchMode.Value;
            }
            finally
            {
                // Cleared in finally so that an exception while reading settings does not leave
                // every later refresh and edit ignored.
                refreshing = false;
            }
        }

        /// <summary>Adds the account and books the following scans on it.</summary>
        public bool CreateAccount(string name)
        {
            // Returns false with nothing changed when the engine is not initialized, the name is
            // null or empty, or AddAccount refuses the name.
            if (generalOperations == null || string.IsNullOrEmpty(name) || !generalOperations.Accounting.AddAccount(name, string.Empty))
                return false;
            // The following Refresh reloads the list, which now holds the name, so it is shown as
            // the selection.
            generalOperations.AccountingSettings.LastAccountName.Value = name;
            Refresh();
            return true;
        }

        /// <summary>Deletes the selected account; the scans are then booked on no account.</summary>
        public bool DeleteAccount()
        {
            var account = AccountName.Selected;
            // Returns false with nothing changed when the engine is not initialized, no account is
            // selected, or the account list refuses the deletion.
            if (generalOperations == null || string.IsNullOrEmpty(account) || !generalOperations.Accounting.DeleteAccount(account))
                return false;
            generalOperations.AccountingSettings.LastAccountName.Value = string.Empty;
            Refresh();
            return true;
        }

        /// <summary>Reports every value again so that a newly attached view shows them all.</summary>
        public void TouchAll()
        {
            AccountName.TouchSelected();
            Comment.Touch();
            PromptBeforeEveryScan.Touch();
            PromptBeforeEveryBatchScan.Touch();
            // Enabled has no setting behind it; OnValueChanged has no case for it, so its touch is
            // only relayed to the view.
            Enabled.Touch();
        }

        /// <summary>
        /// Relays every value's change to this model's PropertyChanged under the value's own name;
        /// only when initialized and not refreshing is the new value also stored in the matching
        /// setting.
        /// </summary>
        private void OnValueChanged(object sender, PropertyChangedEventArgs e)
        {
            if (generalOperations != null && !refreshing)
            {
                var settings = generalOperations.AccountingSettings;
                switch (e.PropertyName)
                {
                    // The menu reports a new selection under the compound name
                    // "AccountName.Selected", not under nameof(AccountName); a null selection is
                    // stored as empty text.
                    case "AccountName.Selected":
                        settings.LastAccountName.Value = AccountName.Selected ?? string.Empty;
                        break;
                    case nameof(Comment):
                        settings.Comment.Value = Comment.Value;
                        break;
                    case nameof(PromptBeforeEveryScan):
                        settings.PromptBeforeEveryScan.Value = PromptBeforeEveryScan.Value;
                        break;
                    case nameof(PromptBeforeEveryBatchScan):
                        settings.PromptBeforeEveryBatchScan.Value = PromptBeforeEveryBatchScan.Value;
                        break;
                }
            }
            // Relayed even during Refresh or before initialization, so the view follows every
            // value.
            OnPropertyChanged(e.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
