/*
 * A BindingList of ImagePanelItem. It builds items from an object and a bounds rectangle and keeps
 * one BackColor and BorderStyle applied to every item. It raises RemovingOld for each item before
 * Remove, RemoveAt or Clear takes it out of the list.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

#endregion Using Directives


namespace IxroRo
{
    public class ImagePanelItemList : BindingList<ImagePanelItem>
    {
        private Color backColor = Color.White;
        private BorderStyle borderStyle;

        public delegate void RemovingOldEventHandler(object sender, RemovingOldEventArgs e);

        public event RemovingOldEventHandler RemovingOld;

        #region properties

        public Color BackColor
        {
            get
            {
                return backColor;
            }

            set
            {
                backColor = value;
                // Pushes the new value to every current item; items added later get it through
                // RefreshItem in Add.
                RefreshAllItems();
            }
        }

        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }

            set
            {
                borderStyle = value;
                RefreshAllItems();
            }
        }

        #endregion properties

        #region methods

        public ImagePanelItemList()
        {
        }

       public void Add(object obj, PointF location, SizeF actualSize)
        {
            this.Add(obj, new RectangleF(location, actualSize));
        }

       /// <summary>
       /// Wraps obj in a new item placed at bounds, styles it, and only then calls base.Add, which
       /// raises ListChanged with an already-styled item.
       /// </summary>
       public void Add(object obj, RectangleF bounds)
        {
            ImagePanelItem item = new ImagePanelItem();
            item.ActualLocation = bounds.Location;
            item.ActualSize = bounds.Size;
            item.PropertyObject = obj;
            RefreshItem(item);

            base.Add(item);
        }

        protected override void ClearItems()
        {
            // RemovingOld fires once per item while the items are still in the list, before
            // base.ClearItems empties it.
            foreach (ImagePanelItem item in this)
            {
                RemovingOldEventHandler handler = RemovingOld;
                if (handler != null)
                {
                    handler(this, new RemovingOldEventArgs(item));
                }
            }
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            // Copying the handler to a local keeps an unsubscribe between the check and the call
            // from causing a null call.
            RemovingOldEventHandler handler = RemovingOld;
            if (handler != null)
            {
                handler(this, new RemovingOldEventArgs(this[index]));
            }
            base.RemoveItem(index);
        }

        private void RefreshAllItems()
        {
            foreach (ImagePanelItem item in this)
            {
                RefreshItem(item);
            }
        }

        private void RefreshItem(ImagePanelItem item)
        {
            item.BackColor = backColor;
            item.BorderStyle = borderStyle;
        }

        #endregion methods
    }

    public class RemovingOldEventArgs : EventArgs
    {
        public RemovingOldEventArgs(object oldObject)
        {
            // OldObject is the ImagePanelItem leaving the list, not its PropertyObject.
            OldObject = oldObject;
        }

        public object OldObject;
    }
}
