/*
 * WPF dialog asking whether the user will join an improvement program; it binds to its own
 * properties. The constructor loads localized texts, picks a scale, sizes the grid from it, then
 * makes itself the data context. Only Scale and Participate raise PropertyChanged, so later
 * changes to the other properties do not reach bound views. Clicking OK closes the dialog with a
 * true result.
 */
using System.Windows;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Controls;
using Nextimage.Annotations;

namespace NextimageDll.Dialogs
{
    public partial class CustomerImprovementProgramDlg : Window, INotifyPropertyChanged
    {
        private int scale;
        private bool participate;

        public string PipTitle { get; set; }
        public string PipText { get; set; }
        public string PipTextA { get; set; }
        public string PipOkText { get; set; }
        public string PipCancelText { get; set; }

        public int Scale
        {
            get => scale;
            set
            {
                scale = value;
                OnPropertyChanged();
            }
        }

        public int TextAreaWidth { get; set; }

        public bool Participate
        {
            get => participate;
            set
            {
                participate = value;
                OnPropertyChanged();
            }
        }

        public int GridHeight { get; set; }
        public int GridWidth { get; set; }

        public CustomerImprovementProgramDlg(bool inTouch)
        {
            PipTitle = Nextimage.Properties.Resources.PIPDialogTitle;
            PipText = Nextimage.Properties.Resources.PIPDialogText;
            PipTextA = Nextimage.Properties.Resources.PIPDialogOptionYes;
            PipOkText = Nextimage.Properties.Resources.DialogOk;
            PipCancelText = Nextimage.Properties.Resources.DialogCancel;

            // Touch mode doubles every scaled size.
            Scale = inTouch ? 2 : 1;

            // Unlike the grid, the text width stays 410 at either scale.
            TextAreaWidth = 410;

            // For touch, this gives 2 × 230 = 460 high and 2 × 420 = 840 wide.
            GridHeight = checked(Scale * 230);
            GridWidth = checked(Scale * 420);

            DataContext = this;
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling setter's name, such as "Participate".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // For a window opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }
    }
}
