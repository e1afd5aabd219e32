/*
 * Bundles the layout, color, font and image settings for a slider control into one designer
 * component. Every public setter stores its value and raises PropertyChanged through one helper,
 * which stays silent while AppMode.InitalizingUI is set, so setup during UI initialization
 * produces no notifications. No setter compares old and new values, so assigning an unchanged
 * value still notifies. Dispose releases the font and both slider button images held at that
 * moment.
 */
using IxroRo.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    public partial class SliderControlAppearance : Component
    {
        private int numericTextBoxWidth = 25;
        /// <summary>
        /// Both button images start from the same resource image.
        /// </summary>
        private Image sliderButton = Resources.SliderButtonImage;
        private Image sliderButton2 = Resources.SliderButtonImage;

        /// <summary>
        /// Padding arguments run left, top, right, bottom, so the title gets only a 5-unit gap on
        /// its right.
        /// </summary>
        private Padding titleMargin = new Padding(0, 0, 5, 0);
        /// <summary>
        /// 10 on the left, 3 above and below, none on the right.
        /// </summary>
        private Padding numericTextBoxMargin = new Padding(10, 3, 0, 3);
        private Padding sliderMargin = new Padding(3);
        private Padding dropDownMenuMargin = new Padding(3);
        private bool showTickMarks = true;
        private bool showFocusRect = true;
        private bool showDropDownMenu = true;
        private bool showTextBox = true;
        private string menuItemResetText = Resources.Reset;
        private Color ticsMarkColor = GalretiaColors.BackColorFrame;
        private Color textBoxColor = GalretiaColors.BackColorFrame;
        private Color textColor = Color.White;
        private Color sliderUpperBorderColor = GalretiaColors.BackColorFrame;
        private Color sliderBackgroundColor = SystemColors.ControlLight;
        private Color sliderLowerBorderColor = GalretiaColors.BackColorFrame;
        /// <summary>
        /// 8.25 point regular Tahoma with character set 0.
        /// </summary>
        private Font numericTextFont = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point,((byte)(0)));
        public SliderControlAppearance()
        {
            InitializeComponent();
        }

        public SliderControlAppearance(IContainer container)
        {
            // Adding to the container lets the container dispose this component along with its
            // other components.
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Fonts and images assigned through the setters are disposed here, so callers hand
        /// ownership of them to this component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                numericTextFont?.Dispose();
                sliderButton?.Dispose();
                sliderButton2?.Dispose();
            }

            base.Dispose(disposing);
        }
        public event EventHandler PropertyChanged;

        /// <summary>
        /// The notification is dropped, not deferred, so a listener sees nothing for changes made
        /// during initialization and must read the values once it ends.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (AppMode.InitalizingUI)
                return;

            // Subscribers get no hint of which property changed and have to re-read the ones they
            // use.
            PropertyChanged?.Invoke(this, new EventArgs());
        }

        public int NumericTextBoxWidth
        {
            get => numericTextBoxWidth;
            set
            {
                numericTextBoxWidth = value;
                OnPropertyChanged();
            }
        }

        public Image SliderButton
        {
            get => sliderButton;
            set
            {
                // As with the font, only the image held when Dispose runs is released.
                sliderButton = value;
                OnPropertyChanged();
            }
        }

        public Image SliderButton2
        {
            get=> sliderButton2;
            set
            {
                sliderButton2 = value;
                OnPropertyChanged();
            }
        }

        public Padding TitleMargin
        {
            get => titleMargin;
            set
            {
                titleMargin = value;
                OnPropertyChanged();
            }
        }

        public Padding DropDownMenuMargin
        {
            get => dropDownMenuMargin;
            set
            {
                dropDownMenuMargin = value;
                OnPropertyChanged();
            }
        }

        public Padding NumericTextBoxMargin
        {
            get => numericTextBoxMargin;
            set
            {
                numericTextBoxMargin = value;
                OnPropertyChanged();
            }
        }

        public Padding SliderMargin
        {
            get => sliderMargin;
            set
            {
                sliderMargin = value;
                OnPropertyChanged();
            }
        }
        public bool ShowTickMarks
        {
            get => showTickMarks;
            set
            {
                showTickMarks = value;
                OnPropertyChanged();
            }
        }

        public bool ShowFocusRect
        {
            get => showFocusRect;
            set
            {
                showFocusRect = value;
                OnPropertyChanged();
            }
        }

        public Color TicsMarkColor
        {
            get => ticsMarkColor;
            set
            {
                ticsMarkColor = value;
                OnPropertyChanged();
            }
        }

        public Font NumericTextFont
        {
            get => numericTextFont;
            set
            {
                // The replaced font is not released here; only the font held when Dispose runs is.
                numericTextFont = value;
                OnPropertyChanged();
            }
        }

        public bool ShowTextBox
        {
            get => showTextBox;
            set
            {
                showTextBox = value;
                OnPropertyChanged();
            }
        }

        public Color TextBoxColor
        {
            get => textBoxColor;
            set
            {
                textBoxColor = value;
                OnPropertyChanged();
            }
        }

        public Color SliderBackgroundColor
        {
            get => sliderBackgroundColor;
            set
            {
                sliderBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Color SliderUpperBorderColor
        {
            get => sliderUpperBorderColor;
            set
            {
                sliderUpperBorderColor = value;
                OnPropertyChanged();
            }
        }

        public Color SliderLowerBorderColor
        {
            get => sliderLowerBorderColor;
            set
            {
                sliderLowerBorderColor = value;
                OnPropertyChanged();
            }

        }

        public bool ShowDropDownMenu
        {
            get => showDropDownMenu;
            set
            {
                showDropDownMenu = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Localizable lets the designer store this text per culture in resources.
        /// </summary>
        [Localizable(true)]
        public string MenuItemResetText
        {
            get => menuItemResetText;
            set
            {
                menuItemResetText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to white, while the other colors start from the shared frame color or system
        /// colors.
        /// </summary>
        public Color TextColor
        {
            get => textColor;
            set
            {
                textColor = value;
                OnPropertyChanged();
            }
        }
    }


}
