/*
 * Stores thumbnails as a collection: Images.Add wraps an image and title in a new Thumbnail and
 * passes it to the inherited Add, while ThumbnailEventArgs carries a single thumbnail index to
 * event handlers.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace IxroRo
{
	/// <summary>
    /// Class that holds a collection of thumbnail images
	/// </summary>
    public class Images : CollectionImpl<Thumbnail>
	{
        public Image Add(Image image, string title)
        {
            Thumbnail newThumbnail = new Thumbnail(title);
			newThumbnail.Image = image;
			Add(newThumbnail);
			// Returns the image it was given, not the new Thumbnail, so callers get no reference
			// to the wrapper.
			return image;
		}
    }

    public class Thumbnail
    {
        private Image image;
        private string title;
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        public Thumbnail( string title )
        {
            this.title = title;
        }
    }

    public class ThumbnailEventArgs : EventArgs
    {
        private int index;
        public int Index { get { return index; } }
        public ThumbnailEventArgs(int index)
        {
            this.index = index;
        }
    }

}
