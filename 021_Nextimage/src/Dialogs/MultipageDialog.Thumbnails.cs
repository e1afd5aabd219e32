/*
 * Shows each page of a multipage file as a thumbnail control that fills in as the pages'
 * thumbnails arrive. ThumbnailLoader asks the controller to load them and raises ShowThumbnail for
 * each non-null page that comes back while not cancelled, possibly from the loader thread. A
 * ThumbnailWrapper pairs that page info with its ThumbnailItem and pushes image and caption onto
 * it, moving the work to the UI thread first. ThumbnailItem draws the image, an error image or a
 * loading arc, plus the caption and a selection box, and reports a click as either a selection or
 * an open.
 */
namespace Nextimage.Dialogs {
    using IxnoRel.StateMachine.Multipage;
    using Nextimage.Properties;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public partial class MultipageDialog {
        /// <summary>
        /// Class that wraps all the different kinds of input needed for each item.
        /// </summary>
        private class ThumbnailWrapper {
            public ThumbnailWrapper(MultipagePageInfo pageInfo, ThumbnailItem item) {
                PageInfo = pageInfo;
                ThumbnailItem = item;
            }

            public MultipagePageInfo PageInfo { get; private set; }
            public ThumbnailItem ThumbnailItem { get; private set; }
            /// <summary>
            /// The wrapper's own selection state; the item only shows it after UpdateMeta copies it
            /// over.
            /// </summary>
            public bool IsSelected { get; set; }

            /// <summary>
            /// Debug text: current page 2 that was originally page 5 and is selected gives "2 (5)
            /// SELECTED".
            /// </summary>
            public override string ToString() {
                return String.Format("{0} ({1}){2}", PageInfo.CurrentPageNumber, PageInfo.OriginalPageNumber, IsSelected ? " SELECTED" : "");
            }

            /// <summary>
            /// Updates the image so that it reflects the page info. Called from the loader thread too,
            /// so the call is marshalled to the UI thread without waiting.
            /// </summary>
            public void UpdateImage() {
                // From a non-UI thread the same method is queued on the item's UI thread with
                // BeginInvoke and this call returns at once, so the code below only touches the
                // control on its own thread.
                if (ThumbnailItem.InvokeRequired) {
                    ThumbnailItem.BeginInvoke(new Action(UpdateImage));
                    return;
                }

                try {
                    // Loads at most once: the item stays "loading" until the page has a thumbnail
                    // path or a load error; missing files show the exclamation image.
                    if (ThumbnailItem.ShowLoading) {
                        // Nothing happens until the page has a thumbnail path or a load error, so
                        // an early call leaves the spinner and a later call does the load.
                        if (!String.IsNullOrEmpty(PageInfo.ThumbnailFilePath) || PageInfo.ThumbnailLoadError) {
                            // Cleared before loading, so later calls skip this block, and a load
                            // that throws still leaves the item out of the loading state with the
                            // error image.
                            ThumbnailItem.ShowLoading = false;
                            // An error without a path, or a path whose file is gone, shows the
                            // exclamation image instead of trying to load.
                            if (String.IsNullOrEmpty(PageInfo.ThumbnailFilePath) || !File.Exists(PageInfo.ThumbnailFilePath)) {
                                ThumbnailItem.ThumbnailError = Resources.Exclamation;
                            } else {
                                ThumbnailItem.ThumbnailImage = Image.FromFile(PageInfo.ThumbnailFilePath);
                            }
                        }
                    }
                } catch (Exception ex) {
                    // Any failure, such as an unreadable image file, ends in the error image and
                    // is logged rather than escaping to the UI thread.
                    ThumbnailItem.ThumbnailError = Resources.Exclamation;
                    CtxLog.Log.LogException(ex);
                }
            }

            /// <summary>
            /// Updates the meta data related to the page.
            /// </summary>
            public void UpdateMeta() {
                if (ThumbnailItem.InvokeRequired) {
                    ThumbnailItem.BeginInvoke(new Action(UpdateMeta));
                    return;
                }

                ThumbnailItem.IsSelected = IsSelected;
                // Deleted pages read "-"; others show the page caption resource followed by the
                // 1-based number, so CurrentPageNumber 0 shows 1.
                ThumbnailItem.ThumbnailText = PageInfo.IsDeleted ? "-" : Resources.MultipageDialog_Page + (PageInfo.CurrentPageNumber + 1);
            }
        }

        /// <summary>
        /// Loads the thumbnails through the multipage controller and reports each page that is done.
        /// </summary>
        private class ThumbnailLoader {
            private readonly MultipageController controller;
            /// <summary>
            /// Pages still expected: set in Start from the controller's page count and counted down
            /// in the callback.
            /// </summary>
            private int pagesLeft;

            public ThumbnailLoader(MultipageController controller) {
                this.controller = controller;
            }

            public event EventHandler<MultipagePageInfo> ShowThumbnail;

            /// <summary>Set when the dialog closes: results that arrive later are dropped.</summary>
            public bool Cancel { get; set; }

            /// <summary>
            /// Completed once cancelled, or once as many non-null pages have arrived as were
            /// counted, e.g. 3 pages after 3 callbacks; null results are never counted.
            /// </summary>
            public bool IsCompleted => Cancel || pagesLeft <= 0;

            public void Start() {
                pagesLeft = controller.GetPageInfos()?.Length ?? 0;
                // Each page result arrives through this callback; the decrement is atomic so
                // concurrent callbacks are each counted once.
                controller.StartLoadingThumbnails(pageInfo => {
                    // After Cancel, results are dropped without being counted or raising
                    // ShowThumbnail.
                    if (Cancel)
                        return;
                    if (pageInfo == null) {
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, "Thumbnail info was null, cannot display");
                        return;
                    }
                    System.Threading.Interlocked.Decrement(ref pagesLeft);
                    ShowThumbnail?.Invoke(this, pageInfo);
                });
            }
        }

        /// <summary>
        /// One page of the multipage file: its thumbnail (or a loading spinner or error image) and
        /// its caption. A click on the corner box selects the page, a click elsewhere opens it.
        /// </summary>
        private class ThumbnailItem : Control {
            /// <summary>
            /// Side in pixels of the selection box drawn in the top right corner.
            /// </summary>
            private const int BoxSize = 20;
            private Image thumbnailImage;
            private Image thumbnailError;
            private bool showLoading;
            private bool isSelected;
            private double loadingProgress;
            private string thumbnailText = string.Empty;

            public ThumbnailItem() {
                // User painting with double buffering avoids flicker, and ResizeRedraw repaints
                // the whole control on resize because the layout in OnPaint depends on the size.
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            }

            public event EventHandler ThumbnailClicked;
            public event EventHandler Selected;

            public Color SelectedBackColor { get; set; }
            public Color NotSelectedBackColor { get; set; }

            /// <summary>
            /// The item owns the thumbnail image: setting a new one disposes the previous one, so a
            /// caller must not keep using an image after replacing it.
            /// </summary>
            public Image ThumbnailImage { get => thumbnailImage; set { thumbnailImage?.Dispose(); thumbnailImage = value; Invalidate(); } }
            /// <summary>
            /// Unlike ThumbnailImage, the error image is not disposed by the item; every setter
            /// invalidates so the change gets repainted.
            /// </summary>
            public Image ThumbnailError { get => thumbnailError; set { thumbnailError = value; Invalidate(); } }
            public bool ShowLoading { get => showLoading; set { showLoading = value; Invalidate(); } }
            public bool IsSelected { get => isSelected; set { isSelected = value; Invalidate(); } }
            public double LoadingProgress { get => loadingProgress; set { loadingProgress = value; Invalidate(); } }
            public string ThumbnailText { get => thumbnailText; set { thumbnailText = value ?? string.Empty; Invalidate(); } }

            /// <summary>
            /// 4 px in from the top and right edges; on a 120 px wide item the box spans x 96 to
            /// 116.
            /// </summary>
            private Rectangle SelectBox => new Rectangle(Width - BoxSize - 4, 4, BoxSize, BoxSize);

            protected override void OnMouseClick(MouseEventArgs e) {
                base.OnMouseClick(e);
                // A click inside the box selects the page; anywhere else it is reported as a
                // thumbnail click.
                if (SelectBox.Contains(e.Location))
                    Selected?.Invoke(this, EventArgs.Empty);
                else
                    ThumbnailClicked?.Invoke(this, EventArgs.Empty);
            }

            protected override void OnPaint(PaintEventArgs e) {
                var g = e.Graphics;
                g.Clear(IsSelected ? SelectedBackColor : NotSelectedBackColor);
                // A strip at the bottom holds the caption; the image area is the rest, inset by 4
                // px on each side.
                var textHeight = Font.Height + 4;
                var imageArea = new Rectangle(4, 4, Width - 8, Height - textHeight - 8);
                // A loaded thumbnail takes priority over the error image; the loading arc is drawn
                // only when neither is set.
                var image = ThumbnailImage ?? ThumbnailError;
                if (image != null && imageArea.Width > 0 && imageArea.Height > 0) {
                    // Scales to fit while keeping the aspect ratio, then centres: a 200x100 image
                    // in a 100x80 area gets scale 0.5, is drawn 100x50 and moved down by 15.
                    var scale = Math.Min((float)imageArea.Width / image.Width, (float)imageArea.Height / image.Height);
                    var size = new Size((int)(image.Width * scale), (int)(image.Height * scale));
                    g.DrawImage(image, new Rectangle(imageArea.X + (imageArea.Width - size.Width) / 2, imageArea.Y + (imageArea.Height - size.Height) / 2, size.Width, size.Height));
                } else if (ShowLoading) {
                    // The arc's diameter is a third of the smaller side of the image area; it
                    // sweeps 270 degrees starting at LoadingProgress turns, so 0.25 starts at 90
                    // degrees.
                    var d = Math.Min(imageArea.Width, imageArea.Height) / 3;
                    using (var pen = new Pen(ForeColor, 4))
                        g.DrawArc(pen, imageArea.X + (imageArea.Width - d) / 2, imageArea.Y + (imageArea.Height - d) / 2, d, d, (float)(LoadingProgress * 360), 270);
                }
                TextRenderer.DrawText(g, ThumbnailText, Font, new Rectangle(0, Height - textHeight, Width, textHeight), ForeColor);
                // The checkbox is drawn last so it stays visible over a thumbnail that reaches the
                // corner.
                ControlPaint.DrawCheckBox(g, SelectBox, IsSelected ? ButtonState.Checked : ButtonState.Normal);
            }

            protected override void Dispose(bool disposing) {
                // Only the thumbnail image is disposed, matching the ownership taken in its
                // setter.
                if (disposing)
                    thumbnailImage?.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
