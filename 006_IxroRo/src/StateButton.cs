using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Button with an image for the enabled and one for the disabled state, and an active state
	/// that marks the chosen button of a group with a frame.
	/// </summary>
	public class StateButton : ButtonSimple
	{
		private Image enabledImage;
		private Image disabledImage;
		private bool isActiveState;
		private bool imageSizeIsFixed = true;

		/// <summary>
		/// When false the image is scaled to the button's height less its padding, keeping its
		/// aspect ratio.
		/// </summary>
		[DefaultValue(true)]
		public bool ImageSizeIsFixed
		{
			get { return imageSizeIsFixed; }
			set
			{
				imageSizeIsFixed = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsActiveState
		{
			get { return isActiveState; }
			set
			{
				isActiveState = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The shown image follows Enabled from now on.
		/// </summary>
		public void SetImage(Image enabled, Image disabled)
		{
			enabledImage = enabled;
			disabledImage = disabled;
			UpdateImage();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			UpdateImage();
		}

		private void UpdateImage()
		{
			if (enabledImage == null && disabledImage == null)
				return;
			Image = Enabled ? enabledImage : (disabledImage ?? enabledImage);
		}

		private Image originalImage;
		private Image scaledImage;
		private Size scaledFor;

		/// <summary>
		/// Puts a copy of the image, scaled to the button's height less its padding, in place of
		/// the image that was set. An image set from outside is taken as the new original.
		/// </summary>
		private void ScaleImage()
		{
			if (Image == null)
				return;
			if (Image != scaledImage)
				originalImage = Image;
			else if (scaledFor == ClientSize)
				return;

			int height = Math.Max(1, ClientSize.Height - Padding.Vertical);
			int width = Math.Max(1, originalImage.Width * height / Math.Max(1, originalImage.Height));
			if (width > ClientSize.Width - Padding.Horizontal)
			{
				width = Math.Max(1, ClientSize.Width - Padding.Horizontal);
				height = Math.Max(1, originalImage.Height * width / Math.Max(1, originalImage.Width));
			}
			var bitmap = new Bitmap(width, height);
			using (var g = Graphics.FromImage(bitmap))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(originalImage, new Rectangle(0, 0, width, height));
			}
			scaledImage = bitmap;
			scaledFor = ClientSize;
			Image = scaledImage;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!imageSizeIsFixed)
				ScaleImage();
			base.OnPaint(e);

			if (isActiveState)
			{
				using (var pen = new Pen(GalretiaColors.PanelBlue, 2))
					e.Graphics.DrawRectangle(pen, 1, 1, Width - 2, Height - 2);
			}
		}
	}
}
