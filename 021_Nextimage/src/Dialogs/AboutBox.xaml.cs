/*
 * Shows a modal, data-bound about window whose text comes from one of two paths chosen at load.
 * The embedded-edition path reads product and recovery names from the current user's registry and
 * describes the connected scanner. The standard path builds version, edition, registered user and
 * patent text. The window is its own DataContext, and each text and scale property raises
 * PropertyChanged so bindings refresh. Callers must set RegistryInfoProduct, and UserRegistration
 * or ScanOperations for the path in use, before the window loads; AbortEmbeddedApplication is read
 * after it closes.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using IxroRo;
using IxroRo.Helpers;
using IxroRo.Interfaces;
using IxnoRel.Features;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using VelnoTia;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper;
using Microsoft.Win32;
using Nextimage.Annotations;
using Nextimage.ExtensionMethods;
using Nextimage.Properties;

namespace Nextimage.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window, INotifyPropertyChanged, IModalWpfDialog
    {
        public AboutBox(bool isTouch)
        {
            // Initial scale before the first layout: 2 for touch, otherwise 1.5. CalculateScale
            // replaces it once the grid receives a size.
            this.Scale = isTouch ? 2f : 1.5f;
            // DataContext is assigned before InitializeComponent so the bindings created by the
            // XAML find this instance right away.
            DataContext = this;
            this.InitializeComponent();
        }

        public string AboutTitle { get; set; }

        private string productName;

        public string ProductName
        {
            get => productName;
            set
            {
                productName = value;
                OnPropertyChanged(nameof(ProductName));
            }
        }

        private string productEdition;

        public string ProductEdition
        {
            get => productEdition;
            set
            {
                productEdition = value;
                OnPropertyChanged(nameof(ProductEdition));
            }
        }

        private string productRegistration;

        public string ProductRegistration
        {
            get => productRegistration;
            set
            {
                productRegistration = value;
                OnPropertyChanged(nameof(ProductRegistration));
            }
        }

        private string productPatents;

        public string ProductPatents
        {
            get => productPatents;
            set
            {
                productPatents = value;
                OnPropertyChanged(nameof(ProductPatents));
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

        public string OkButtonText { get; set; } = Nextimage.Properties.Resources.DialogOk;

        public string SecretButtonText { get; set; } = Nextimage.Properties.Resources.AboutSecretButtonText;

        /// <summary>
        /// Read only by InitializeTexts, so it must be set before the window loads on the standard
        /// path.
        /// </summary>
        public UserRegistration UserRegistration { private get; set; }

        /// <summary>
        /// Supplies the scanner name, firmware revision and software option to
        /// InitializeEmbeddedTexts, so it must be set before load on the embedded path.
        /// </summary>
        public GalretiaScanOperations ScanOperations { internal get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool? ShowDialog(IntPtr ownerHandle)
        {
            // Delegates to WindowsHelper with a native owner handle, so the box can be shown
            // modally over a window known only by its handle.
            return WindowsHelper.ShowDialog(this, ownerHandle);
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog report true.
            this.DialogResult = true;
        }

        private void OnSecretClick(object sender, RoutedEventArgs e)
        {
            using (var s = new SecretDialog())
            {
                ControlHelper.ScaleFont(s);
                var result = s.ShowDialog();
                // Only an Abort result sets the flag; any other result clears it, so the last use
                // of the secret dialog decides.
                AbortEmbeddedApplication = result == System.Windows.Forms.DialogResult.Abort;
            }

            // The about box closes after the secret dialog in every case, without setting
            // DialogResult.
            this.Close();
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            AboutTitle = $"{Nextimage.Properties.Resources.About} {RegistryInfoProduct.Product}";

            // Exactly one text path runs; only the embedded one can reveal the secret button.
            if (SystemOptions.IsEmbeddedEdition)
            {
                InitializeEmbeddedTexts();
            }
            else
            {
                InitializeTexts();
            }
        }

        internal void InitializeEmbeddedTexts()
        {
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Belmetor\TIShell");
            // A missing key or value leaves that property unchanged, so ProductName may still be
            // null and ProductEdition null or empty here.
            if (registryKey != null)
            {
                if (registryKey.GetValue("SystemSW") != null)
                {
                    this.ProductName = registryKey.GetValue("SystemSW").ToString();
                }
                if (registryKey.GetValue("RecoverySW") != null)
                {
                    this.ProductEdition = registryKey.GetValue("RecoverySW").ToString();
                }
            }

            // Appends both build numbers; a null name interpolates as empty, e.g. builds 120 and
            // 45 give " (b120, b45)" before the prefix is added.
            ProductName = $"{ProductName} (b{this.RegistryInfoProduct.InstallBuild}, b{VelnoTiaModule.WideSystem.InstallBuild})";
            ProductName = $"{Nextimage.Properties.Resources.AboutEmbeddedSystemImage} {ProductName}";

            // The recovery prefix is added only when a recovery name was found, so otherwise the
            // edition line stays empty.
            if (!string.IsNullOrEmpty(ProductEdition))
            {
                ProductEdition = $"{Nextimage.Properties.Resources.AboutEmbeddedRecoveryImage} {ProductEdition}";
            }

            this.ProductRegistration = $"{ScanOperations.ScannerPropertyInterface.ScannerName} (b{ScanOperations.ScannerPropertyInterface.FirmwareRevision})";

            // A non-default option is appended in parentheses right after the firmware part, e.g.
            // "Name (b12)(OptionText)".
            if (ScanOperations.ScannerPropertyInterface.SoftwareOption != SoftwareOptionType.Default)
            {
                this.ProductRegistration = this.ProductRegistration + "(" +
                                           ScanOperations.ScannerPropertyInterface.SoftwareOptionText +
                                           ")";
            }

            ProductRegistration = $"{Nextimage.Properties.Resources.AboutEmbeddedScannerModel} {ProductRegistration}";
            ProductPatents = $"{Nextimage.Properties.Resources.AboutEmbeddedPatent}";

            // Without a service key the button keeps the visibility and enabled state set in the
            // XAML.
            if (SystemOptions.IsEmbeddedEdition && SystemOptions.HasServiceKey())
            {
                this.BtnSecret.Visibility = Visibility.Visible;
                this.BtnSecret.IsEnabled = true;
            }
        }

        internal void InitializeTexts()
        {
            // Product, version, localized build label and install build, joined with single
            // spaces.
            ProductName = RegistryInfoProduct.Product + " " + RegistryInfoProduct.Version + " " + Nextimage.Properties.Resources.AboutBoxBuild + " " + RegistryInfoProduct.InstallBuild;

            // Only 32-bit processes get a suffix.
            if (!Environment.Is64BitProcess)
            {
                ProductName = ProductName + " - 32 bit";
            }

            ProductEdition = IxnoRel.Features.ProductInformation.Edition.GetName();
            // Throws if UserRegistration was not assigned before load.
            ProductRegistration = UserRegistration.RegisteredUserLabelText;
            ProductPatents = "Patent no.: " + Environment.NewLine +
                             "US 5117295, US 5377020, US 5502578, US 5642207, US 5640465, US 5926570," + Environment.NewLine +
                             "USRE 37282, US 5988504, US 6034795, US 6262816, US 6295383, JP 2003219126," + Environment.NewLine +
                             "US 7190379, US 8659804, CN 200880132117.8, JP 5722784, US 8686336," + Environment.NewLine +
                             "CN 200980104048.4, JP 5572557, US 8675264, 2399382, JP 5215479," + Environment.NewLine +
                             "CN 200980157082.11, EPJP 5747083, EP 2622836, EP 2622838, US 9118785.";
        }

        private void OnGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.CalculateScale();
        }

        /// <summary>
        /// Fits a 460 by 460 design into the window using the smaller ratio, e.g. 920 by 690 gives
        /// min(2, 1.5) = 1.5.
        /// </summary>
        private void CalculateScale()
        {
            const double width = 460;
            const double height = 460;

            var y = this.ActualHeight / height;
            var x = Math.Min(this.ActualWidth / width, y);
            this.Scale = (double)OnCoerceScaleValue(AboutBoxWindow, x);
        }

        private static object OnCoerceScaleValue(DependencyObject o, object value)
        {
            // Only an AboutBox goes through instance coercion; any other object returns the value
            // unchanged.
            var control = o as AboutBox;
            if (control != null)
                return control.OnCoerceScaleValue((double)value);
            return value;
        }

        protected virtual double OnCoerceScaleValue(double value)
        {
            // NaN, e.g. from an unmeasured window, becomes 1.
            if (double.IsNaN(value))
                return 1.0f;

            // Zero, negative or tiny ratios are raised to 0.1 so content never collapses.
            value = Math.Max(0.1, value);
            return value;
        }

        public VelnoTiaProduct RegistryInfoProduct { get; set; }

        public bool AbortEmbeddedApplication { get; private set;
        }
    }
}
