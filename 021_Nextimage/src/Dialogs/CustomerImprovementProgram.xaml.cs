/*
 * Shows a modal, data-bound dialog offering a participation choice through the Participate
 * property, returning true for OK and false for Cancel. The window is its own DataContext;
 * Participate and Scale raise PropertyChanged, while the text properties start from localized
 * resources. Each grid resize rescales the content against a 450 by 450 design, keeping the
 * smaller ratio and clamping it.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using IxroRo.Helpers;
using IxroRo.Interfaces;
using Nextimage.Annotations;
using Nextimage.Properties;

namespace Nextimage.Dialogs
{
    /// <summary>
    /// Interaction logic for CustomerImprovemetnProgram.xaml
    /// </summary>
    public partial class CustomerImprovemetnProgram : Window, INotifyPropertyChanged, IModalWpfDialog
    {
        public CustomerImprovemetnProgram(bool isTouch)
        {
            // Starting scale of 3 for touch or 2 otherwise, replaced by CalculateScale after the
            // first grid size change.
            this.Scale = isTouch ? 3f : 2f;
            DataContext = this;
            this.InitializeComponent();
        }

        private bool participate;
        public bool Participate
        {
            get => participate;
            set
            {
                participate = value;
                OnPropertyChanged(nameof(Participate));
            }
        }

        private double scale;
        public double Scale
        {
            get => scale;
            set
            {
                scale = value;
                OnPropertyChanged(nameof(Scale));
            }
        }

        public UserRegistration UserRegistration { private get; set; }

        public string PipTitle { get; set; } = Nextimage.Properties.Resources.PIPDialogTitle;

        public string PipText { get; set; } = Nextimage.Properties.Resources.PIPDialogText;

        public string PipTextA { get; set; } = Nextimage.Properties.Resources.PIPDialogOptionYes;

        public string PipOkText { get; set; } = Nextimage.Properties.Resources.DialogOk;

        public string PipCancelText { get; set; } = Nextimage.Properties.Resources.DialogCancel;

        public int TextAreaWidth { get; set; } = 440;

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // False closes the dialog and makes ShowDialog report a cancelled choice.
            this.DialogResult = false;
        }

        public bool? ShowDialog(IntPtr ownerHandle)
        {
            // WindowsHelper shows the dialog modally over the window identified by the native
            // owner handle.
            return WindowsHelper.ShowDialog(this, ownerHandle);
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Reloads the title from resources, using an empty string when the resource is null.
            this.PipTitle = Nextimage.Properties.Resources.PIPDialogTitle ?? "";
        }

        private void OnGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.CalculateScale();
        }

        private void CalculateScale()
        {
            // E.g. a 900 by 675 window gives min(2, 1.5) = 1.5.
            const double width = 450;
            const double height = 450;

            var y = this.ActualHeight / height;
            var x = Math.Min(this.ActualWidth / width, y);
            this.Scale = (double)OnCoerceScaleValue(this.PipDlg, x);
        }

        private static object OnCoerceScaleValue(DependencyObject o, object value)
        {
            // Only this dialog type is coerced; any other object returns the value unchanged.
            var control = o as CustomerImprovemetnProgram;
            if (control != null)
                return control.OnCoerceScaleValue((double)value);
            return value;
        }

        protected virtual double OnCoerceScaleValue(double value)
        {
            // NaN becomes 1, and values below 0.1, including zero or negatives, are raised to 0.1.
            if (double.IsNaN(value))
                return 1.0f;

            value = Math.Max(0.1, value);
            return value;
        }
    }
}
