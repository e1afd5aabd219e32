/*
 * Exercises the library's touch controls and its status reporting through xUnit facts. Each fact
 * builds real forms and controls, sets values, and asserts clamping, change-event counts, layout
 * arithmetic or the reported status. Tests that switch on the static AppMode.TouchMode reset it in
 * a finally block. The shared "Controls" collection keeps xUnit from running these facts in
 * parallel with each other. Modal message boxes are driven by a Windows Forms Timer whose Tick
 * runs inside the dialog's message loop; it inspects the box, then clicks a button or closes it so
 * that ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxroRo.Interfaces;
using Xunit;
using IxroMessageBox = IxroRo.MessageBox.MessageBox;

namespace Nextimage.Tests
{
    // 006 control library: numeric entry, slider, drop-down box, section panel, remote status and
    // the message box, driven as the setup panel and the main form drive them. The controls need a
    // display (xvfb under Mono).
    [Collection("Controls")]
    public class ControlsTests
    {
        /// <summary>
        /// Subclass that exposes the protected OnValidating, so a test can run the
        /// commit-on-validation path without moving the focus.
        /// </summary>
        private class ValidatingNumericUpDown : IxroRo.NumericUpDown
        {
            /// <summary>
            /// A fresh CancelEventArgs starts with Cancel false, so nothing cancels the validation.
            /// </summary>
            public void Validate() => OnValidating(new CancelEventArgs());
        }

        [Fact]
        public void NumericUpDown_ClampsAndCommitsAStepPastTheMaximumOnce()
        {
            // Touch mode is switched on before the box is constructed. It is static, so the
            // finally block turns it off again for the facts that follow.
            AppMode.TouchMode = true;
            try
            {
                // With an increment of 5, one step up from 98 gives 103, which is past the maximum
                // of 100.
                using (var box = new ValidatingNumericUpDown { Minimum = 0, Maximum = 100, Increment = 5 })
                {
                    box.Font = new Font(FontFamily.GenericSansSerif, 12);
                    // 120 is above the maximum, and the assertion expects the value to be held at
                    // 100.
                    box.Value = 120;
                    Assert.Equal(100, box.Value);
                    // This value is set before the handler is attached, so it is not counted as a
                    // change.
                    box.Value = 98;

                    int changed = 0;
                    box.ValueChanged += (s, e) => changed++;
                    // The step writes the text; the value is clamped and reported once when the box
                    // is validated.
                    box.UpButton();
                    // Trace: the step writes 103, validation clamps it to 100, and ValueChanged is
                    // expected exactly once.
                    box.Validate();

                    Assert.Equal(100, box.Value);
                    Assert.Equal(1, changed);
                }
            }
            finally
            {
                AppMode.TouchMode = false;
            }
        }

        [Fact]
        public void NumericUpDown_TypedTextThatIsNoNumberKeepsTheValue()
        {
            AppMode.TouchMode = true;
            try
            {
                using (var box = new ValidatingNumericUpDown { Minimum = -10, Maximum = 10 })
                {
                    box.Font = new Font(FontFamily.GenericSansSerif, 12);
                    box.Value = 7;
                    // Text that does not parse as a number; after validation the previous value of
                    // 7 is expected to remain.
                    box.Text = "abc";
                    box.Validate();
                    Assert.Equal(7, box.Value);
                }
            }
            finally
            {
                AppMode.TouchMode = false;
            }
        }

        [Fact]
        public void Slider_TypedValueIsClampedAndCommittedOnValidation()
        {
            using (var form = new Form())
            using (var slider = new SliderControl { Minimum = 0, Maximum = 10, NumericFormat = "F1" })
            {
                // The slider sits on a shown form so that form.ValidateChildren reaches it.
                form.Controls.Add(slider);
                form.Show();
                // 12 is above the maximum of 10, and the slider is expected to report 10.
                slider.Value = 12;
                Assert.Equal(10, slider.Value);

                int changed = 0;
                slider.ValueChanged += (s, e) => changed++;
                // Typed text of -3 is below the minimum of 0. It is expected to be clamped to 0
                // and committed with a single ValueChanged when the children are validated.
                slider.ValueText = "-3";
                form.ValidateChildren();

                Assert.Equal(0, slider.Value);
                Assert.Equal(1, changed);
            }
        }

        [Fact]
        public void Slider_OnScreenSliderKeyboardSetsTheValueThroughTheKeyboardSingleton()
        {
            using (var form = new Form())
            using (var slider = new SliderControl { Minimum = 0, Maximum = 50, NumericFormat = "F0" })
            {
                // The keyboard closes when the slider loses the focus, so the focus is elsewhere.
                form.Controls.Add(new TextBox());
                form.Controls.Add(slider);
                form.Show();
                int changed = 0;
                slider.ValueChanged += (s, e) => changed++;

                // Opens the shared keyboard in its slider mode, bound to this slider.
                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Slider, slider);
                try
                {
                    Assert.True(KeyboardSingleton.TypeOf(KeyboardType.Slider));
                    // Sends 80.0 through the singleton; the slider's maximum of 50 gives an
                    // expected 50 with one change event.
                    KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, 80.0);
                    Assert.Equal(50, slider.Value);
                    Assert.Equal(1, changed);
                }
                finally
                {
                    // Closing in finally keeps a failed assertion from leaving the singleton open
                    // for later facts.
                    KeyboardSingleton.CloseKeyboard();
                }

                Assert.False(KeyboardSingleton.TypeOf(KeyboardType.Slider));
                // With no keyboard open, requests go nowhere.
                KeyboardSingleton.NotifyBackgroundWorker(AsyncEnum.SliderControl, 10.0);
                // The request made after closing leaves the value at 50.
                Assert.Equal(50, slider.Value);
            }
        }

        [Fact]
        public void Slider_TheImageAdjustPanelTitlesItsWhitePointSlider()
        {
            // The setup panel is built without a form. Find with true searches nested children,
            // and Single fails unless exactly one control has that name.
            using (var panel = new Galretia.SetupPanel.ImageAdjustControl())
            {
                // The slider draws its Text as the title, and sizes the title column by it.
                var slider = (SliderControl)panel.Controls.Find("WhitePointSlider", true).Single();
                Assert.Equal("White point", slider.Text);
            }
        }

        [Fact]
        public void ComboBox_SelectsItemsByIndexAndTextAndSkipsSeparators()
        {
            using (var combo = new IxroRo.ComboBox { Width = 200, Height = 24 })
            {
                // Three items take indexes 0 to 2, and the separator takes index 3.
                combo.MenuItemsAddRange(new[] { "A4", "A5", "Letter" });
                combo.MenuItemsAddSeparator();

                combo.SelectedIndex = 1;
                Assert.Equal("A5", combo.Text);
                Assert.Equal("A5", combo.SelectedString);
                // Selecting by index also sets the Selected flag of the matching menu item.
                Assert.True(combo.MenuItemsGetByIndex(1).Selected);

                // The separator cannot be selected: the previous item stays.
                combo.SelectedIndex = 3;
                Assert.Equal("A5", combo.SelectedString);

                // Selecting by string moves the index to 2 and clears the Selected flag of the
                // previously chosen item.
                combo.SelectedString = "Letter";
                Assert.Equal(2, combo.SelectedIndex);
                Assert.False(combo.MenuItemsGetByIndex(1).Selected);

                // A string that is not in the list gives index -1 and empty text.
                combo.SelectedString = "Legal";
                Assert.Equal(-1, combo.SelectedIndex);
                Assert.Equal("", combo.Text);
            }
        }

        [Fact]
        public void DropDownList_LowOnTheScreenEndsAtTheLaunchersTop()
        {
            // The working area excludes the taskbar, so the test's positions are relative to the
            // usable screen.
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // A launcher 30 high whose bottom is 10 above the bottom of the screen.
            var below = new Rectangle(area.Left + 50, area.Bottom - 10, 0, 0);
            using (var list = new DropDownListForm())
            {
                list.Initialize(new[] { new MenuItemAdapter("A4"), new MenuItemAdapter("A5") }, 100, 30, below, HorizontalAlignment.Center, Screen.PrimaryScreen, false);

                // The list's bottom edge is expected at below.Y - 30. For example, if the working
                // area ends at 1040, below.Y is 1030 and the list ends at 1000.
                Assert.Equal(below.Y - 30, list.Top + list.FormSize.Height);
            }
        }

        [Fact]
        public void FlowHeaderPanel_ExpandsToItsStackedContentAndCollapsesToTheHeader()
        {
            using (var panel = new FlowHeaderPanel { Width = 200 })
            {
                ((ISupportInitialize)panel).BeginInit();
                // The content is added between BeginInit and EndInit, in the same way
                // designer-generated code initializes the panel.
                panel.PanelMain.Controls.Add(new Panel { Height = 30, Margin = new Padding(0) });
                panel.PanelMain.Controls.Add(new Panel { Height = 40, Margin = new Padding(0) });
                ((ISupportInitialize)panel).EndInit();

                int expanded = 0, collapsed = 0;
                panel.Expanded += (s, e) => expanded++;
                panel.Collapsed += (s, e) => collapsed++;

                // A new panel starts collapsed, and its main panel is disabled so the hidden
                // content takes no input.
                Assert.True(panel.IsCollapsed);
                Assert.False(panel.PanelMain.Enabled);

                // InstantExpand reaches the expanded state without animating, so the layout can be
                // asserted at once.
                panel.InstantExpand();
                // The content is stacked top-down inside the main panel's padding of 1.
                Control first = panel.PanelMain.Controls[0], second = panel.PanelMain.Controls[1];
                Assert.Equal(first.Bottom, second.Top);
                // 1 + 30 + 40 + 1 = 72: the two child heights plus the padding above and below.
                Assert.Equal(1 + 30 + 40 + 1, panel.PanelMain.Height);
                // Children are stretched to the main panel's width less 1 of padding on each side.
                Assert.Equal(panel.PanelMain.Width - 2, first.Width);
                Assert.True(panel.IsExpanded);
                Assert.True(panel.PanelMain.Enabled);
                // The panel's height is the main panel plus the header less 1. With a header 24
                // high this gives 72 + 24 - 1 = 95.
                Assert.Equal(panel.PanelMain.Height + panel.PanelHeader.Height - 1, panel.Height);

                panel.InstantCollapse();
                Assert.True(panel.IsCollapsed);
                Assert.False(panel.PanelMain.Enabled);
                Assert.Equal(panel.PanelHeader.Height, panel.Height);
                // The expand and the collapse each raised their event exactly once.
                Assert.Equal(1, expanded);
                Assert.Equal(1, collapsed);
            }
        }

        [Fact]
        public void FlowHeaderPanel_ACollapseDuringExpandingReversesTheAnimation()
        {
            using (var panel = new FlowHeaderPanel { Width = 200 })
            {
                panel.PanelMain.Controls.Add(new Panel { Height = 60 });
                // Expand starts an animation, so the panel reports IsExpanding right away and
                // enables its content at the start.
                panel.Expand();
                Assert.True(panel.IsExpanding);
                Assert.True(panel.PanelMain.Enabled);

                // Collapse called while expanding is expected to turn the same animation around
                // into collapsing.
                panel.Collapse();
                Assert.True(panel.IsCollapsing);

                // Header-only panels never change state.
                panel.InstantCollapse();
                panel.HeaderOnly = true;
                panel.Expand();
                Assert.True(panel.IsCollapsed);
            }
        }

        [Fact]
        public void WrapPanel_TheNextRowStartsBelowTheTallestChildOfTheRowBefore()
        {
            using (var panel = new WrapPanel { Width = 100 })
            {
                // In a width of 100 the first two children sit at x 1 and 41; a third would end at
                // 121, so it wraps to the next row.
                panel.Controls.Add(new Panel { Size = new Size(40, 30), Margin = new Padding(0) });
                panel.Controls.Add(new Panel { Size = new Size(40, 10), Margin = new Padding(0) });
                var wrapped = new Panel { Size = new Size(40, 10), Margin = new Padding(0) };
                panel.Controls.Add(wrapped);

                // The new row starts at y 1 + 30 = 31, below the 30-high first child and not the
                // 10-high second one.
                Assert.Equal(new Point(1, 31), wrapped.Location);
                // 1 + 30 + 10 + 1 = 42: the height of both rows plus the padding above and below.
                Assert.Equal(1 + 30 + 10 + 1, panel.Height);
            }
        }

        /// <summary>
        /// This form type is registered as not blocking remote scanning, so showing it leaves the
        /// status unchanged.
        /// </summary>
        private class MainForm : Form
        {
        }

        /// <summary>
        /// Marked with AvoidStatusMessage; the test expects showing it to leave the current status
        /// untouched.
        /// </summary>
        [AvoidStatusMessage]
        private class QuietForm : Form
        {
        }

        [Fact]
        public void StatusController_ReportsAnOpenDialogAsBlockingUnlessItsTypeIsExempt()
        {
            var controller = new StatusController();
            controller.AddTypeThatDoesNotBlockRemoteScanning(typeof(MainForm));
            using (var mainForm = new MainForm { Text = "Main" })
            using (var quiet = new QuietForm())
            using (var dialog = new Form { Text = "Options" })
            {
                mainForm.Show();
                // With only the exempt main form open, the controller reports Ok.
                Assert.Equal(StatusType.Ok, controller.GetStatus().Status);

                var scanning = new StatusMessage(StatusType.Hourglass, "Scanning");
                controller.EnterStatus(scanning);
                quiet.Show();
                // Assert.Same checks reference identity: the message entered earlier is still
                // current while the marked form is shown.
                Assert.Same(scanning, controller.GetStatus());
                quiet.Close();

                dialog.Show();
                StatusMessage status = controller.GetStatus();
                // Any other open form is reported as an Info status whose description is the
                // resource format filled with the form's Text.
                Assert.Equal(StatusType.Info, status.Status);
                Assert.Equal(string.Format(IxroRo.Properties.Resources.DialogShownStatusMessage, "Options"), status.Description);

                dialog.Close();
                // Once the dialog closes, the earlier scanning message is reported again.
                Assert.Same(scanning, controller.GetStatus());
            }
        }

        [Fact]
        public void StatusController_LeavingAStatusDropsAutoDiscardMessages()
        {
            var controller = new StatusController();
            var warning = new StatusMessage(StatusType.Warning, "Paper jam");
            // Only this message is marked autoErase.
            var info = new StatusMessage(StatusType.Info, "Saved", "Info", autoErase: true);
            var busy = new StatusMessage(StatusType.Hourglass, "Busy");

            controller.EnterStatus(warning);
            controller.EnterStatus(info);
            controller.EnterStatus(busy);
            Assert.Same(busy, controller.GetStatus());

            // Leaving the busy message also drops the auto-erase info message, so the warning
            // entered first becomes current again.
            controller.LeaveStatus(busy);
            Assert.Same(warning, controller.GetStatus());
        }

        [Fact]
        public void MessageBox_ReturnsTheButtonPressedAndIsReportedWhileShown()
        {
            var controller = new StatusController();
            string[] captions = null;
            StatusMessage shownStatus = null;
            // A Windows Forms Timer ticks on the UI thread, so its handler runs inside the modal
            // loop that ShowDialog starts below.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var box = IxroMessageBox.ShownMessageBox;
                // The handler polls until the box is actually shown.
                if (box == null) return;
                // The timer is stopped before the click, so no further tick acts on the closing
                // box.
                timer.Stop();
                captions = box.GetButtonsInfo().ToArray();
                shownStatus = controller.GetStatus();
                // The No button is found by its localized caption and pressed, which ends the
                // modal loop.
                box.GetLogicalChildCollection<Button>().Single(b => b.Text == IxroRo.Properties.Resources.No).PerformClick();
            };
            timer.Start();

            // The call blocks until the timer handler presses No.
            DialogResult result = IxroMessageBox.ShowDialog(null, "Overwrite the file?", "Save", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            timer.Dispose();

            Assert.Equal(DialogResult.No, result);
            Assert.Equal(new[] { IxroRo.Properties.Resources.Yes, IxroRo.Properties.Resources.No }, captions);
            // While the box is shown, the controller is expected to report the Warning icon, the
            // text and the caption as the status.
            Assert.Equal(StatusType.Warning, shownStatus.Status);
            Assert.Equal("Overwrite the file?", shownStatus.Description);
            Assert.Equal("Save", shownStatus.Title);
            // After ShowDialog returns, no box is recorded as shown.
            Assert.Null(IxroMessageBox.ShownMessageBox);
        }

        [Fact]
        public void MessageBox_RelabelledButtonKeepsItsResultAndClosingCountsAsCancel()
        {
            using (var box = new IxroMessageBox(false) { Description = "Unsaved image", Title = "Batch", Buttons = MessageBoxButtons.OKCancel })
            {
                box.SetStatus(MessageBoxIcon.None);
                // Only the caption of button 0 changes; the assertion at the end expects the
                // button to keep its OK result.
                box.SetButtonText(0, "Ignore");
                Assert.Equal(new[] { "Ignore", IxroRo.Properties.Resources.DialogCancel }, box.GetButtonsInfo());

                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    box.GetLogicalChildCollection<Button>().First(b => b.Text == "Ignore").PerformClick();
                };
                timer.Start();
                // The box is shown modally with no owner window; the timer presses the relabelled
                // button.
                box.ShowDialog(IntPtr.Zero);
                timer.Dispose();
                Assert.Equal(DialogResult.OK, box.Result);
            }

            using (var box = new IxroMessageBox(false) { Description = "Retry?", Buttons = MessageBoxButtons.RetryCancel })
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    // Closing the box without pressing any button is expected to give a Cancel
                    // result.
                    box.Close();
                };
                timer.Start();
                box.ShowDialog(IntPtr.Zero);
                timer.Dispose();
                Assert.Equal(DialogResult.Cancel, box.Result);
            }
        }

        [Fact]
        public void Slider_DisposingItsAppearanceLeavesTheSharedFontUsable()
        {
            // A panel's sliders share one appearance, owned by the panel's components; the font the
            // sliders take from their window outlives the panel.
            using (var font = new Font(FontFamily.GenericSansSerif, 11))
            using (var form = new Form())
            {
                // The appearance is created outside the form's components, so the test itself
                // disposes it after the font has been assigned.
                var appearance = new SliderControlAppearance();
                form.Controls.Add(new SliderControl { Appearance = appearance });
                form.Show();
                form.Font = font;
                appearance.Dispose();

                // The font is expected to stay usable after the appearance is disposed, because
                // the form, not the appearance, owns it.
                Assert.True(font.GetHeight() > 0);
            }
        }

        [Fact]
        public void StatusController_ReportsTheOnlyOpenDialogAsBlocking()
        {
            // No exempt types are registered, so every shown form counts as blocking.
            var controller = new StatusController();
            using (var dialog = new Form { Text = "Options" })
            {
                dialog.Show();
                StatusMessage status = controller.GetStatus();
                Assert.Equal(StatusType.Info, status.Status);
                Assert.Equal(string.Format(IxroRo.Properties.Resources.DialogShownStatusMessage, "Options"), status.Description);
            }
        }
    }
}
