/*
 * Mirrors the share-destination settings as bindable wrapper objects and keeps both sides in step.
 * Each wrapper's change event goes through one handler, which writes the new value back into the
 * settings and re-raises it as this view model's own property change. Changes made on the settings
 * side arrive through ParamChanged and are copied into the matching wrapper by parameter ID. The
 * constructor creates the wrappers. InitializeEngine must then be called once with the settings
 * before any wrapper value changes, because the write-back handler uses them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using Galretia.SetupPanel.Annotations;
using TELSALIA.Logic.IO.Cloud.BelmetorCloud;

namespace Galretia.SetupPanel
{
    public class ShareControlViewModel : INotifyPropertyChanged
    {
        private DestinationSettings settings;

        private NotifyingProperty<ShareDestinationType> currentShare;

        public NotifyingProperty<ShareDestinationType> CurrentShare
        {
            get { return currentShare; }
            private set
            {
                // Returning early for the same instance keeps the handler from being attached
                // twice. The old wrapper is detached so it stops writing into the settings.
                if (ReferenceEquals(currentShare, value)) return;
                if (currentShare != null)
                    currentShare.PropertyChanged -= OnPropertyChanged;
                currentShare = value;
                if (currentShare != null)
                    currentShare.PropertyChanged += OnPropertyChanged;
            }
        }



        private NotifyingString currentPlmTenant;

        public NotifyingString CurrentPlmTenant
        {
            get { return currentPlmTenant; }
            private set
            {
                if (ReferenceEquals(currentPlmTenant, value)) return;
                if (currentPlmTenant != null)
                    currentPlmTenant.PropertyChanged -= OnPropertyChanged;
                currentPlmTenant = value;
                if (currentPlmTenant != null)
                    currentPlmTenant.PropertyChanged += OnPropertyChanged;
            }
        }



        private NotifyingInt currentPlmWorkspace;

        public NotifyingInt CurrentPlmWorkspace
        {
            get { return currentPlmWorkspace; }
            private set
            {
                if (ReferenceEquals(currentPlmWorkspace, value)) return;
                if (currentPlmWorkspace != null)
                    currentPlmWorkspace.PropertyChanged -= OnPropertyChanged;
                currentPlmWorkspace = value;
                if (currentPlmWorkspace != null)
                    currentPlmWorkspace.PropertyChanged += OnPropertyChanged;
            }
        }



        private NotifyingInt currentPlmItem;

        public NotifyingInt CurrentPlmItem
        {
            get { return currentPlmItem; }
            private set
            {
                if (ReferenceEquals(currentPlmItem, value)) return;
                if (currentPlmItem != null)
                    currentPlmItem.PropertyChanged -= OnPropertyChanged;
                currentPlmItem = value;
                if (currentPlmItem != null)
                    currentPlmItem.PropertyChanged += OnPropertyChanged;
            }
        }



        private List<TELSALIA.Logic.IO.Cloud.BelmetorCloud.OneOutputEntry> currentPlmWorkspaces;

        public List<TELSALIA.Logic.IO.Cloud.BelmetorCloud.OneOutputEntry> CurrentPlmWorkspaces
        {
            get { return currentPlmWorkspaces; }
            set
            {
                // Equals on a List compares references, so only a different list instance is
                // stored. This setter raises no change notification, unlike the wrapper
                // properties.
                if (Equals(currentPlmWorkspaces, value)) return;
                currentPlmWorkspaces = value;
            }
        }



        private List<OneOutputEntry> currentPlmItems;

        public List<OneOutputEntry> CurrentPlmItems
        {
            get { return currentPlmItems; }
            set
            {
                if (Equals(currentPlmItems, value)) return;
                currentPlmItems = value;
            }
        }



        public ShareControlViewModel()
        {
            // Each wrapper is given its own property's name, which is the name the change handler
            // switches on to pick the setting to write.
            CurrentShare = new NotifyingProperty<ShareDestinationType>(nameof(CurrentShare));
            CurrentPlmTenant = new NotifyingString(nameof(CurrentPlmTenant));
            CurrentPlmWorkspace = new NotifyingInt(nameof(CurrentPlmWorkspace));
            CurrentPlmItem = new NotifyingInt(nameof(CurrentPlmItem));
            CurrentPlmWorkspaces = new List<OneOutputEntry>();
            CurrentPlmItems = new List<OneOutputEntry>();
        }



        public void InitializeEngine(DestinationSettings settingsDestination)
        {
            // Settings are assigned before the wrapper values are set, because a wrapper change
            // runs the write-back handler, which reads settings.
            settings = settingsDestination;
            settings.ParamChanged += Settings_ParamChanged;

            CurrentShare.Value = settings.ShareDestination.Value;
            CurrentPlmTenant.Value = settings.SharePlmTenant.Value;
            CurrentPlmWorkspace.Value = settings.SharePlmWorkspace.Value;
            CurrentPlmItem.Value = settings.SharePlmItem.Value;

            // A stored Cloud destination is not kept as the starting choice and is replaced by
            // Mail.
            if (CurrentShare.Value == ShareDestinationType.Cloud)
                CurrentShare.Value = ShareDestinationType.Mail;
        }



        /// <summary>
        /// Copies a changed setting into its wrapper, chosen by parameter ID. IDs other than the
        /// four share parameters are ignored.
        /// </summary>
        private void Settings_ParamChanged(object sender, EventArgsSetting e)
        {
            switch (e.ID)
            {
                case PARAMETER_ID.DEST_SHARE_DESTINATION:
                    // isEqual is taken before the assignment. When the setting already matches,
                    // the string overload is called directly so listeners still get a CurrentShare
                    // notification; that overload only raises the event and writes nothing back.
                    bool isEqual = Equals(CurrentShare.Value, settings.ShareDestination.Value);
                    CurrentShare.Value = settings.ShareDestination.Value;

                    if (isEqual)
                        OnPropertyChanged(nameof(CurrentShare));
                    break;

                case PARAMETER_ID.DEST_SHARE_PLM_TENANT:
                    CurrentPlmTenant.Value = settings.SharePlmTenant.Value;
                    break;

                case PARAMETER_ID.DEST_SHARE_PLM_WORKSPACE:
                    CurrentPlmWorkspace.Value = settings.SharePlmWorkspace.Value;
                    break;

                case PARAMETER_ID.DEST_SHARE_PLM_ITEM:
                    CurrentPlmItem.Value = settings.SharePlmItem.Value;
                    break;
            }
        }



        /// <summary>
        /// For a known wrapper name, copies that wrapper's value into its setting, then re-raises
        /// the name on this view model. Example: the UI sets CurrentPlmItem to 5, so SharePlmItem
        /// becomes 5 and PropertyChanged fires with "CurrentPlmItem".
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CurrentShare):
                    settings.ShareDestination.Value = CurrentShare.Value;
                    break;
                case nameof(CurrentPlmTenant):
                    settings.SharePlmTenant.Value = CurrentPlmTenant.Value;
                    break;
                case nameof(CurrentPlmWorkspace):
                    settings.SharePlmWorkspace.Value = CurrentPlmWorkspace.Value;
                    break;
                case nameof(CurrentPlmItem):
                    settings.SharePlmItem.Value = CurrentPlmItem.Value;
                    break;
            }
            // Runs for every name, including names no case matched, so any wrapper notification
            // reaches this view model's listeners.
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
