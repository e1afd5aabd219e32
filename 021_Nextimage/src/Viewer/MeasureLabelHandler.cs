/*
 * Fills two WinForms labels with the current measure-line readout. labelLabel holds the length and
 * angle captions and textLabel holds the values. Update reads pixel measurements from
 * ViewerWrapper, converts the length to the active unit and formats both lines. Clear writes the
 * same layout with zero values. The static AdjustSize sizes the pair once from a widest-case
 * sample text, so the labels keep their size as the values change.
 */
using IxnoRel.Primitives;
using IxnoRel.Settings.ExtensionMethods;
using IxnoRel.StateMachine;
using Nextimage.Helpers;
using Nextimage.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nextimage.Viewer
{
    public class MeasureLabelHandler
    {
        private readonly ViewerWrapper viewer;
        /// <summary>
        /// Also serves as the backdrop of the readout: AdjustSize stretches it so it lies behind
        /// textLabel.
        /// </summary>
        private readonly Label labelLabel;
        private readonly Label textLabel;

        private const char degreeChar = '°';
        private const char deltaChar = 'Δ';

        /// <summary>
        /// Adds three decimals to the formatted length; the setter re-renders the readout at once.
        /// </summary>
        private bool usePreciseMeasurement;

        public MeasureLabelHandler(ViewerWrapper viewer, Label labelLabel, Label textLabel)
        {
            this.viewer = viewer;
            this.labelLabel = labelLabel;
            this.textLabel = textLabel;
            // Starts hidden, and because the Visible setter calls Clear, the labels already hold
            // the zero-value layout.
            Visible = false;
        }

        public bool UsePreciseMeasurement
        {
            get => usePreciseMeasurement;
            set
            {
                usePreciseMeasurement = value;
                Update();
            }
        }

        public bool Visible
        {
            get => labelLabel.Visible;
            set
            {
                // Layout is suspended on both labels so the visibility, text and z-order changes
                // apply together.
                SuspendLayout();
                labelLabel.Visible = value;
                textLabel.Visible = value;
                Clear();
                // textLabel is brought forward last so it stays above labelLabel, which lies
                // underneath it.
                labelLabel.BringToFront();
                textLabel.BringToFront();
                ResumeLayout();
            }
        }

        private void SuspendLayout()
        {
            labelLabel.SuspendLayout();
            textLabel.SuspendLayout();
        }

        private void ResumeLayout()
        {
            labelLabel.ResumeLayout();
            textLabel.ResumeLayout();
        }

        /// <summary>
        /// Sets the size of the texts to the maximum text width.
        /// </summary>
        public static void AdjustSize(Label labelLabel, Label textLabel)
        {
            // Sizing from a worst-case text means later Update calls never need to resize or move
            // the labels.
            var (maxLabel, maxText) = GetMaxTexts();
            var labelSize = TextRenderer.MeasureText(maxLabel, labelLabel.Font);
            var textSize = TextRenderer.MeasureText(maxText, textLabel.Font);

            // textLabel starts 10 px right of the widest caption and 1 px lower. For example,
            // labelLabel at (5,5) with a caption width of 60 puts textLabel at (75,6).
            textLabel.Location = new Point(labelLabel.Location.X + labelSize.Width + 10, labelLabel.Location.Y + 1);
            textLabel.Width = textSize.Width + 10;

            // Widens labelLabel until its right edge reaches textLabel's right edge, making one
            // box behind both texts.
            labelLabel.Width = textLabel.Right - labelLabel.Left + 1;

            // A text height of 30 makes labelLabel 40 high and textLabel 38, leaving a 1 px margin
            // above and below textLabel inside labelLabel.
            labelLabel.Height = textSize.Height + 10;
            textLabel.Height = labelLabel.Height - 2;
        }

        public void Update()
        {
            // The unit set follows the File flag of the GUI state, the same choice ViewerWrapper
            // makes for its frames.
            var currentUnit = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ? GalretiaUnits.File : GalretiaUnits.ScanEdit;

            var result = viewer.GetMeasurements();
            // Length arrives in pixels and is converted to the current display unit, while width
            // and height stay in pixels.
            var (label, text) = GetTexts(new Size(result.Width, result.Height), currentUnit.ConvertToCurrent(result.Length, unitType.pixels), result.AngleInDegrees, result.AngleChangeInDegrees);
            labelLabel.Text = label;
            textLabel.Text = text;
        }

        private void Clear()
        {
            // Passing a zero delta yields no delta text, so the cleared readout shows only length,
            // pixel size and angle.
            var (label, text) = GetTexts(new Size(0, 0), 0, 0, 0);
            labelLabel.Text = label;
            textLabel.Text = text;
        }

        private static Tuple<string, string> GetMaxTexts()
        {
            var label = $"{Resources.Length}:\n{Resources.Angle}:"; // Must be longest of the two labels
            var text = $"{999.99999} {unitType.inch.Text()} ({99999} x {99999} {Resources.Pixels})\n{(-180):F1}{degreeChar} ({deltaChar} {(-180):F1}{degreeChar})"; // Pay attention to which is longest (Pixels has an additional s) and widest (Capital I or lower case W?)
            return Tuple.Create(label, text);
        }

        private Tuple<string, string> GetTexts(Size pixels, double lengthInCurrentUnit, double angle, double angleDelta)
        {
            var label = $"{Resources.Length}:{Environment.NewLine}{Resources.Angle}:";
            var text = $"{GetSizeText(pixels, lengthInCurrentUnit)}{Environment.NewLine}{GetAngleText(angle, angleDelta)}";
            return Tuple.Create(label, text);
        }

        private string GetSizeText(Size pixels, double lengthInCurrentUnit) => $"{GetLengthText(lengthInCurrentUnit)} {GalretiaUnits.CurrentUnits.Text()} ({pixels.Width} x {pixels.Height} {Resources.Pixels})";

        private string GetLengthText(double lengthInCurrentUnit)
        {
            var decimals = 0;
            switch (GalretiaUnits.CurrentUnits)
            {
                case unitType.cm:
                    decimals += 1;
                    break;
                case unitType.inch:
                    decimals += 2;
                    break;
            }
            if (UsePreciseMeasurement)
                decimals += 3;
            // cm gets 1 decimal, inch 2 and any other unit 0, and precise mode adds 3. With inch
            // and precise mode on, the format is "F5", so 12.3456789 prints as 12.34568.
            return lengthInCurrentUnit.ToString("F" + decimals.ToString());
        }

        private string GetAngleText(double angle, double angleDelta) => $"{angle:F1}{degreeChar} {GetAngleDeltaText(angleDelta)}";

        private string GetAngleDeltaText(double angleDelta)
        {
            // A delta smaller than 0.000001 in magnitude counts as none and returns an empty
            // string, leaving only the angle and a trailing space.
            if (Math.Abs(angleDelta) < 0.000001)
                return "";
            // For example, a delta of -2.46 prints as "(Δ -2.5°)".
            return $"({deltaChar} {angleDelta:F1}{degreeChar})";
        }
    }
}
