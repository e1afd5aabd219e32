/*
 * Shows the properties of one input file in a collapsible panel: folder, name, file type, image
 * type, resolution and size, all in read-only boxes, with a header line built from folder and
 * name. The values come from the view model. EngineInitialized gives it the engine and subscribes
 * to its PropertyChanged, InitializeControls copies the current values once, and later changes
 * reach the matching box through viewModel_PropertyChanged.
 */
using IxroRo;
using IxnoRel.StateMachine;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galretia.SetupPanel
{
    public partial class InputFileControl : UserControl
    {
        /// <summary>
        /// The control creates and owns its view model; it has no engine until EngineInitialized is
        /// called.
        /// </summary>
        private readonly InputFileViewModel viewModel = new InputFileViewModel();

        public InputFileControl()
        {
            InitializeComponent();

            // Painting everything in WM_PAINT to a double buffer, and redrawing fully on resize,
            // limits flicker while the panel expands, collapses or resizes.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            // These events are ok being hardcoded
            FileNameHeaderTextBox.Click += FileNameHeaderTextBox_Click;
            PropertiesFlowPanel.SizeChanged += PropertiesFlowPanel_SizeChanged;

            Localize();
        }

        public void EngineInitialized(BusinessEngine engine)
        {
            viewModel.InitializeEngine(engine);
            // The handler is attached only after the engine is set, so changes raised during setup
            // are not seen here. Calling this twice attaches the handler twice.
            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        /// <summary>
        /// Shows the file properties that the view model read before the handler was attached.
        /// </summary>
        public void InitializeControls()
        {
            FolderTextBox.Text = viewModel.FolderName.Value;
            FileNameTextBox.Text = viewModel.FileName.Value;
            FileTypeTextBox.Text = viewModel.FileType.Value;
            ImageTypeTextBox.Text = viewModel.ImageType.Value;
            ResolutionTextBox.Text = viewModel.Resolution.Value;
            SizeTextBox.Text = viewModel.Size.Value;
            UpdateFileNameHeader();
        }

        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Enabled":
                    // Setting Enabled on the whole user control also enables or disables every
                    // child box.
                    Enabled = viewModel.Enabled.Value;
                    break;

                case "FileNameHeader":
                    UpdateFileNameHeader();
                    break;

                case "FolderName":
                    FolderTextBox.Text = viewModel.FolderName.Value;
                    // The header joins folder and name, so it is rebuilt whenever either changes.
                    UpdateFileNameHeader();
                    break;

                case "FileName":
                    FileNameTextBox.Text = viewModel.FileName.Value;
                    UpdateFileNameHeader();
                    break;

                case "FileType":
                    FileTypeTextBox.Text = viewModel.FileType.Value;
                    UpdateFileNameHeader();
                    break;

                case "ImageType":
                    ImageTypeTextBox.Text = viewModel.ImageType.Value;
                    break;

                case "Resolution":
                    ResolutionTextBox.Text = viewModel.Resolution.Value;
                    break;

                case "Size":
                    SizeTextBox.Text = viewModel.Size.Value;
                    break;

                // Property names not listed here are ignored.
                default:
                    break;
            }
        }

        private void PropertiesFlowPanel_SizeChanged(object sender, EventArgs e)
        {
            // Each resize of the panel asks the view model to refresh the file properties, passing
            // the panel as the sender.
            viewModel.UpdateFileProperties(sender, false);
        }


        private void FileNameHeaderTextBox_Click(object sender, EventArgs e)
        {
            // Clicking the header text toggles the panel between expanded and collapsed.
            PropertiesFlowPanel.PanelStateSwap();
        }

        private void Localize()
        {
        }

        private void UpdateFileNameHeader()
        {
            // The header text box is passed along with folder and name, so the result can depend
            // on the box it is shown in.
            FileNameHeaderTextBox.Text = Helpers.CompressedFileNameString(viewModel.FolderName.Value,
                viewModel.FileName.Value, FileNameHeaderTextBox);
        }
    }
}
