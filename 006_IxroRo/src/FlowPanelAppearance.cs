/*
 * Holds styling settings for a flow panel's header, body and expand button, with defaults set on
 * the fields. Every property setter except HeaderBackgroundImage's stores its value and then
 * raises PropertyChanged so listeners can restyle, but not while AppMode.InitalizingUI is set. A
 * copy constructor clones another instance's settings without raising any event. The component
 * owns a private container that it disposes with itself.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxroRo
{
	public class FlowPanelAppearance : Component
	{
		private IContainer components;

		/// <summary>
		/// Raised with empty EventArgs and no property name, so a handler cannot tell which setting
		/// changed.
		/// </summary>
		public event EventHandler PropertyChanged;
		
		public FlowPanelAppearance() : base()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Registers with the given container so that the container disposes it along with its
		/// other components.
		/// </summary>
		public FlowPanelAppearance(IContainer container) : base()
		{
			container.Add(this);
			InitializeComponent();
		}
		
		/// <summary>
		/// Assigns fields directly, so no PropertyChanged fires. The header background image is not
		/// copied and stays null, and a null argument throws NullReferenceException.
		/// </summary>
		public FlowPanelAppearance(FlowPanelAppearance appearance)
		{
			InitializeComponent();
			roundedRectRadius = appearance.RoundedRectRadius;
			headerHeight = appearance.HeaderHeight;
			panelCollapseTime = appearance.PanelExpandCollapseTime;
			showHeaderLineWhenExpanded= appearance.showHeaderLineWhenExpanded;
			expandButtonBorderColor = appearance.ExpandButtonBorderColor;
			expandButtonForeColor = appearance.ExpandButtonForeColor;
			expandButtonBackColor = appearance.expandButtonBackColor;
			headerColor = appearance.HeaderColor;
			panelColor = appearance.PanelColor;
			expandButtonSize = appearance.ExpandButtonSize;
			buttonAlignment = appearance.ButtonAlignment;
			borderColor = appearance.BorderColor;
			lineColor = appearance.LineColor;
			buttonMargin = appearance.ButtonMargin;
			headerMargin = appearance.HeaderMargin;
		}

		/// <summary>
		/// One value serves both expanding and collapsing and is exposed as
		/// PanelExpandCollapseTime.
		/// </summary>
		private int panelCollapseTime = 250;
		private int roundedRectRadius;
		private Image headerBackgroundImage;
		private int headerHeight = 20;
		private bool showHeaderLineWhenExpanded = true;
		private Color borderColor = GalretiaColors.OtherPanelColor;
		private Color lineColor = GalretiaColors.OtherPanelColor;
		private Color headerColor = GalretiaColors.OtherPanelColor;
		private Color panelColor = GalretiaColors.OtherPanelColor;
		/// <summary>
		/// Padding takes left, top, right, bottom: 3 on the left here, while buttonMargin below is
		/// 3 on top and 6 on the right.
		/// </summary>
		private Padding headerMargin = new Padding(3,0,0,0);
		private ExpandButtonSize expandButtonSize = ExpandButtonSize.Small;
		private Alignment buttonAlignment = Alignment.Right;
		private Color expandButtonBorderColor = GalretiaColors.OtherPanelColor;
		private Color expandButtonForeColor = Color.DarkBlue;
		private Color expandButtonBackColor = Color.LightGray;
		private Padding buttonMargin = new Padding(0,3,6,0);

		public Padding HeaderMargin
		{
			get { return headerMargin; }
			set { headerMargin = value; OnPropertyChanged(); }
		}
		
		public Image HeaderBackgroundImage
		{
			get { return headerBackgroundImage; }
			// Unlike the other setters, this one raises no PropertyChanged, so listeners are not
			// told of a new image.
			set { headerBackgroundImage = value; }
		}

		public bool ShowHeaderLineWhenExpanded
		{
			get { return showHeaderLineWhenExpanded;  }
			set { showHeaderLineWhenExpanded = value; OnPropertyChanged(); }
		}
		
		public Alignment ButtonAlignment
		{
			get { return buttonAlignment; }
			set { buttonAlignment = value; OnPropertyChanged(); }
		}

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; OnPropertyChanged(); }
		}
		
		public Color LineColor
		{
			get { return lineColor; }
			set { lineColor = value; OnPropertyChanged(); }
		}
		
		public Color HeaderColor
		{
			get { return headerColor; }
			set { headerColor = value; OnPropertyChanged(); }
		}
		
		public Color PanelColor
		{
			get { return panelColor;  }
			set { panelColor = value; OnPropertyChanged(); }
		}
		
		/// <summary>
		/// Shares expandButtonBorderColor with ExpandButtonBorderColor, so setting either changes
		/// both.
		/// </summary>
		public Color ButtonBorderColor
		{
			get { return expandButtonBorderColor; }
			set { expandButtonBorderColor = value; OnPropertyChanged(); }
		}
		
		public ExpandButtonSize ExpandButtonSize
		{
			get { return expandButtonSize; }
			set { expandButtonSize = value; OnPropertyChanged(); }
		}
		
		public Padding ButtonMargin
		{
			get { return buttonMargin; }
			set { buttonMargin = value; OnPropertyChanged(); }
		}
		
		public Color ExpandButtonForeColor
		{
			get { return expandButtonForeColor; }
			set { expandButtonForeColor = value; OnPropertyChanged(); }
		}
		
		public Color ExpandButtonBackColor
		{
			get { return expandButtonBackColor; }
			set { expandButtonBackColor = value; OnPropertyChanged(); }
		}
		
		public Color ExpandButtonBorderColor
		{
			get { return expandButtonBorderColor; }
			set { expandButtonBorderColor = value; OnPropertyChanged(); }
		}
		
		public int PanelExpandCollapseTime
		{
			get { return panelCollapseTime; }
			set { panelCollapseTime = value; OnPropertyChanged(); }
		}
		
		public int RoundedRectRadius
		{
			get { return roundedRectRadius; }
			set { roundedRectRadius = value; OnPropertyChanged(); }
		}
		
		public int HeaderHeight
		{
			get { return headerHeight; }
			set { headerHeight = value; OnPropertyChanged(); }
		}
		
		/// <summary>
		/// Changes made while the initialization flag is set are dropped here rather than queued.
		/// </summary>
		private void OnPropertyChanged()
		{
			if (AppMode.InitalizingUI) return;
			PropertyChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Disposes the container created in InitializeComponent only on explicit disposal, not
		/// from a finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}
	}
}
