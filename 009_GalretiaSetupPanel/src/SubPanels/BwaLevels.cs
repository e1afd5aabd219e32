/*
 * Binds a panel of sliders and check boxes to a BwaLevelsViewModel in both directions. User edits
 * go through OnSliderValueChanged and OnCheckBoxCheckedChanged into the view model's values. The
 * view model's PropertyChanged events come back through OnViewModelPropertyChanged to set slider
 * ranges, check states, enabled state and visibility. EngineReady must run after construction: it
 * picks the settings source, initializes the view model, and only then attaches the slider and
 * check box handlers (the grayscale box is wired in the designer instead).
 */
using System;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Properties;
using ZedGraph;

namespace Galretia.SetupPanel.SubPanels
{
	public partial class BwaLevels : UserControl
	{
		public BwaLevelsViewModel ViewModel { get; } = new BwaLevelsViewModel();


		public BwaLevels()
		{
			InitializeComponent();
			ViewModel.PropertyChanged += OnViewModelPropertyChanged;

			// All seven sliders in a fixed order, exposed through the public Sliders property.
			Sliders = new SliderControl[] { sliderBrightness, sliderBrightness2012, sliderDespeckle, sliderHolefill, sliderGamma, sliderWhitePoint, sliderBlackPoint };
			ImageAdjustControl.InitializeGraphControl( graphHistogram );
			checkBoxGrayscale.Text = Resources.checkboxDetailsGrayScale;
			graphHistogram.Height = 150;
		}

		public SliderControl[] Sliders { get; private set; }
		public ZedGraphControl Histogram => graphHistogram;

		public void EngineReady( bool fileMode )
		{
			AdjustBaseSettings adjustBaseSettings;
			// fileMode true reads the file adjustment settings and false the scanner settings;
			// ScanOperations is passed to the view model in both cases.
			if( fileMode ) {
				adjustBaseSettings = BusinessEngine.Instance.FileOperations.AdjustmentSettings;
			}
			else {
				adjustBaseSettings = BusinessEngine.Instance.ScanOperations.ScannerSettings;
			}

			ViewModel.EngineInitialized( adjustBaseSettings, BusinessEngine.Instance.ScanOperations );

			// The slider and check box handlers are attached only here, after the view model has
			// received its settings.
			AddEventHandlers();

			{
				var margin = checkBoxAutoWhitePoint.Margin;
				// Moves each auto check box right by the X offset of its slider's track so the two
				// line up, e.g. a left margin of 3 plus a track X of 84 gives 87; checked throws
				// on overflow instead of wrapping.
				margin.Left = checked( margin.Left + sliderWhitePoint.GetSliderRectangle.X );
				checkBoxAutoWhitePoint.Margin = margin;
			}

			{
				var margin = checkBoxAutoBlackPoint.Margin;
				margin.Left = checked( margin.Left + sliderBlackPoint.GetSliderRectangle.X );
				checkBoxAutoBlackPoint.Margin = margin;
			}
		}

		private void AddEventHandlers()
		{
			sliderBrightness.ValueChanged += OnSliderValueChanged;
			// Only one brightness slider shows for the current method: Grayscale shows
			// sliderBrightness and Normal shows sliderBrightness2012.
			sliderBrightness.Visible = ViewModel.BWAMethod.Value == BwaMethodType.BWAGrayscale;

			sliderBrightness2012.ValueChanged += OnSliderValueChanged;
			sliderBrightness2012.Visible = ViewModel.BWAMethod.Value == BwaMethodType.BWANormal;

			sliderHolefill.ValueChanged += OnSliderValueChanged;
			sliderDespeckle.ValueChanged += OnSliderValueChanged;
			sliderGamma.ValueChanged += OnSliderValueChanged;
			sliderWhitePoint.ValueChanged += OnSliderValueChanged;
			sliderBlackPoint.ValueChanged += OnSliderValueChanged;

			checkBoxInvert.CheckedChanged += OnCheckBoxCheckedChanged;
			checkBoxAutoWhitePoint.CheckedChanged += OnCheckBoxCheckedChanged;
			checkBoxAutoBlackPoint.CheckedChanged += OnCheckBoxCheckedChanged;

			// Resetting the black or white point slider clears its auto box, and that change
			// reaches the view model through OnCheckBoxCheckedChanged.
			sliderBlackPoint.SliderReset = () => {
				checkBoxAutoBlackPoint.Checked = false;
			};

			sliderWhitePoint.SliderReset = () => {
				checkBoxAutoWhitePoint.Checked = false;
			};
		}

		private void OnViewModelPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			switch( e.PropertyName ) {
				case nameof( ViewModel.BWAMethod ): {
					bool bwa2012 = ViewModel.BWAMethod.Value == BwaMethodType.BWANormal;
					// Setting Checked raises CheckedChanged, so OnCheckBoxCheckedChanged writes a
					// method back to BWAMethod.
					checkBoxGrayscale.Checked = !bwa2012;

					sliderBrightness2012.Visible = bwa2012;
					sliderBrightness.Visible = !bwa2012;
				}
				break;
				case nameof( ViewModel.BWAdaptiveLevel ):
					Helpers.UpdateRanges( sliderBrightness, ViewModel.BWAdaptiveLevel );
					break;
				case nameof(ViewModel.BWAdaptiveLevel2012):
					Helpers.UpdateRanges( sliderBrightness2012, ViewModel.BWAdaptiveLevel2012 );
					break;
				case nameof( ViewModel.BWDespeckle ):
					Helpers.UpdateRanges( sliderDespeckle, ViewModel.BWDespeckle );
					break;
				case nameof( ViewModel.BWHolefilling ):
					Helpers.UpdateRanges( sliderHolefill, ViewModel.BWHolefilling );
					break;
				case nameof( ViewModel.Gamma ):
					Helpers.UpdateRanges( sliderGamma, ViewModel.Gamma );
					break;
				// These literal names differ from the members read (BwaWhitePoint and so on), so
				// they must match the names the view model actually raises.
				case "WhitePoint":
					Helpers.UpdateRanges( sliderWhitePoint, ViewModel.BwaWhitePoint );
					break;
				case "WhitePointAuto":
					checkBoxAutoWhitePoint.Checked = ViewModel.BwaWhitePointAuto.Value;
					// In auto mode the manual slider is disabled; clearing auto enables it again.
					sliderWhitePoint.SliderEnabled = !checkBoxAutoWhitePoint.Checked;
					break;
				case "BlackPoint":
					Helpers.UpdateRanges( sliderBlackPoint, ViewModel.BwaBlackPoint );
					break;
				case "BlackPointAuto":
					checkBoxAutoBlackPoint.Checked = ViewModel.BwaBlackPointAuto.Value;
					sliderBlackPoint.SliderEnabled = !checkBoxAutoBlackPoint.Checked;
					break;
				case nameof( ViewModel.BWInvert ):
					checkBoxInvert.Checked = ViewModel.BWInvert.Value;
					break;
			}
		}

		private void OnCheckBoxCheckedChanged( object sender, EventArgs eventArgs )
		{
			if( sender == checkBoxGrayscale ) {
				ViewModel.BWAMethod.Value = checkBoxGrayscale.Checked ? BwaMethodType.BWAGrayscale : BwaMethodType.BWANormal;
			}

			if( sender == checkBoxAutoWhitePoint ) {
				ViewModel.BwaWhitePointAuto.Value = checkBoxAutoWhitePoint.Checked;
			}

			if( sender == checkBoxAutoBlackPoint ) {
				ViewModel.BwaBlackPointAuto.Value = checkBoxAutoBlackPoint.Checked;
			}

			if( sender == checkBoxInvert ) {
				ViewModel.BWInvert.Value = checkBoxInvert.Checked;
			}
		}

		private void OnSliderValueChanged( object sender, EventArgs eventArgs )
		{
			// The cast relies on AddEventHandlers subscribing only sliders to this handler.
			var slider = (SliderControl) sender;

			if( slider == sliderBrightness ) {
				ViewModel.BWAdaptiveLevel.Value = slider.ValueInt;
			}

			if( slider == sliderBrightness2012 ) {
				ViewModel.BWAdaptiveLevel2012.Value = slider.ValueInt;
			}
			
			if( slider == sliderDespeckle ) {
				ViewModel.BWDespeckle.Value = slider.ValueInt;
			}

			if( slider == sliderHolefill ) {
				ViewModel.BWHolefilling.Value = slider.ValueInt;
			}

			if( slider == sliderGamma ) {
				// Gamma passes the fractional Value (shown with one decimal, F1), while every
				// other slider passes ValueInt.
				ViewModel.Gamma.Value = slider.Value;
			}

			if( slider == sliderWhitePoint ) {
				ViewModel.BwaWhitePoint.Value = slider.ValueInt;
			}

			if( slider == sliderBlackPoint ) {
				ViewModel.BwaBlackPoint.Value = slider.ValueInt;
			}
		}

		private void graphHistogram_Click( object sender, EventArgs e )
		{
			// Clicking the histogram collapses the header panel that holds it.
			flowPanelHistogram.Collapse();
		}
	}
}
