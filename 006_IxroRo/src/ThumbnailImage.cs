/*
 * Paints an image scaled to fit the display area, keeping its aspect ratio and centring it along
 * the slack axis. When LoadError is set, it paints ErrorImage at its native size, centred,
 * instead. Each setter invalidates the control so the next paint shows the change. Dispose
 * releases both stored images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
	public class ThumbnailImage : UserControl
	{
		private Image image;
		private Image errorImage;
		private bool loadError;

		public ThumbnailImage()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The control disposes any images it still holds, so an image handed to Image or
				// ErrorImage must not be disposed or shared elsewhere.
				if (image != null)
				{
					image.Dispose();
					image = null;
				}
				if (errorImage != null)
				{
					errorImage.Dispose();
					errorImage = null;
				}
			}
			base.Dispose(disposing);
		}

		public Image Image
		{
			get { return this.image; }
			set
			{
				this.image = value;
				this.Invalidate();
			}
		}

		public Image ErrorImage
		{
			get { return this.errorImage; }
			set
			{
				this.errorImage = value;
				this.Invalidate();
			}
		}

		public bool LoadError
		{
			get { return this.loadError; }
			set
			{
				this.loadError = value;
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = this.DisplayRectangle;
			using (Brush brush = new SolidBrush(this.BackColor))
			{
				e.Graphics.FillRectangle(brush, this.DisplayRectangle);
			}

			// The error state wins over Image. If ErrorImage is null, only the background is
			// shown.
			if (this.LoadError)
			{
				if (this.ErrorImage != null)
				{
					// The error image is centred without scaling. If it is larger than the area,
					// the offsets go negative and it is clipped equally on both sides.
					int x = (rect.Width - this.ErrorImage.Width) / 2;
					int y = (rect.Height - this.ErrorImage.Height) / 2;
					rect = new Rectangle(x + rect.X, y + rect.Y, this.ErrorImage.Width, this.ErrorImage.Height);
					e.Graphics.DrawImage(this.ErrorImage, rect);
				}
				return;
			}

			if (this.Image != null)
			{
				int x = rect.X;
				int y = rect.Y;
				int width, height;
				// The aspect ratios decide which side limits the fit. For a 200x100 image in a
				// 100x100 area, 2 > 1, so the image fills the width at 100 x 50 and y moves down
				// by 25.
				if ((float)this.Image.Width / (float)this.Image.Height >
					(float)rect.Width / (float)rect.Height)
				{
					width = rect.Width;
					height = Convert.ToInt32((float)this.Image.Height/(float)this.Image.Width * rect.Width);
					y += (rect.Height - height) / 2;
				}
				else
				{
					width = Convert.ToInt32((float)this.Image.Width / (float)this.Image.Height * rect.Height);
					height = rect.Height;
					x += (rect.Width - width) / 2;
				}
				// Math.Max keeps each side at least 1 px when rounding a very thin image gives 0.
				rect = new Rectangle(x, y, Math.Max(width, 1), Math.Max(height, 1));
				e.Graphics.DrawImage(this.Image, rect);
			}
		}
	}
}
