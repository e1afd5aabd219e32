/*
 * A double-buffered TableLayoutPanel that skips its own layout passes while AppMode.InitalizingUI
 * is set. Requests arriving then are simply dropped here, not queued.
 */
using System.Windows.Forms;

namespace IxroRo {
    public class TableLayoutPanelSimple : TableLayoutPanel {
        public TableLayoutPanelSimple() {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void OnLayout(LayoutEventArgs levent) {
            if (AppMode.InitalizingUI) return;
            base.OnLayout(levent);
        }
    }
}
