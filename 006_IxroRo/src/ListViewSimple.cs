/*
 * List view with double buffering, full painting in WM_PAINT and transparent back colors turned
 * on, and with a component container that is disposed together with it.
 */
using System.ComponentModel;
using System.Windows.Forms;

#pragma warning disable 1591

namespace IxroRo
{
    public class ListViewSimple : ListView
    {
        private IContainer components;

        public ListViewSimple()
        {
            InitializeComponent();
            
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Only creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
