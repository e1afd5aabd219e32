using System;
using Galretia.BusinessEngine.ColorWrapper;
using Galretia.BusinessEngine.TaskEngineWrapper;
using CTXIMAGEIOCOMPLib;
using CTXPROPERTYINTERFACESCOMPLib;

namespace Galretia.BusinessEngine
{
  /// <summary>
  /// Class maintains the items, assembled into a stitched image.
  /// </summary>
  /// 
  public class  ImageListItem
  {
    /// <summary>
    /// The file name of the source image.
    /// </summary>
    private readonly string filename;
    /// <summary>
    /// The width in pixels of the image.
    /// </summary>
    private readonly Int32 width;
    /// <summary>
    /// The height in pixels of the image.
    /// </summary>
    private readonly Int32 height;
    /// <summary>
    /// The resolution in dpi of the image.
    /// </summary>
    private readonly Int32 resolution;
    /// <summary>
    /// The color depth of the image.
    /// </summary>
    private readonly SCANMODE colorDepth;
    /// <summary>
    /// An offset into the destination image, expressed in pixels.
    /// Must be positive or zero.
    /// </summary>
    private Int32 offsetX;

    /// <summary>
    /// An offset into the destination image, expressed in pixels.
    /// Must be positive or zero.
    /// </summary>
    private Int32 offsetY;
    
    /// <summary>
    /// The reader object which is used while reading the properties of the image.
    /// </summary>
    private static IGalretiaProperties readerProperties = (IGalretiaProperties)new GalretiaImageReaderClass();

    public ImageListItem(string filename)
    {
      try
      {
        this.filename = filename;
        // The reader is static and shared, so setting the file name here changes what every later
        // get_Property call reads; the reads must follow this call.
        readerProperties.set_Property("IMG_IO_R_FileName", filename);
        width = (Int32)readerProperties.get_Property("IMG_IO_R_ImageWidth");
        height = (Int32)readerProperties.get_Property("IMG_IO_R_ImageLength");
        resolution = (Int32)readerProperties.get_Property("IMG_IO_R_Resolution");
        string img_itemColorDepth = (string)readerProperties.get_Property("IMG_IO_R_ColorDepth");

        if (img_itemColorDepth.Equals("Gray", StringComparison.OrdinalIgnoreCase))
        {
          colorDepth = SCANMODE.GRAYTONE;
        }
        else if (img_itemColorDepth.Equals("8bitIdx", StringComparison.OrdinalIgnoreCase))
        {
          colorDepth = SCANMODE.COLORINDEXED;
        }
        else if (img_itemColorDepth.Equals("Color", StringComparison.OrdinalIgnoreCase))
        {
          colorDepth = SCANMODE.COLOR24BIT;
        }
        else if (img_itemColorDepth.Equals("B/W", StringComparison.OrdinalIgnoreCase))
        {
          colorDepth = SCANMODE.BWTHRESHOLD;
        }
        else
        {
          // An unknown color depth string is logged and treated as 24-bit color rather than
          // rejected.
          Galretia.Log.GalretiaLog.Log.WriteLine(Galretia.Log.GalretiaLog.Log.Level.INFO_, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid color depth ({0})", img_itemColorDepth));
          colorDepth = SCANMODE.COLOR24BIT;
        }

      }
      catch (Exception e)
      {
        // On any failure the constructor still completes, and the size, resolution and color depth
        // fields not yet read keep their defaults (0 and the first enum value).
        Galretia.Log.GalretiaLog.Log.WriteLine(Galretia.Log.GalretiaLog.Log.Level.ERROR_, "Exception in ImageListItem(): " + e.ToString());
      }
      // Offsets always start at zero, even when reading the image failed.
      offsetX = 0;
      offsetY = 0;
    }

    /// <summary>
	/// filename attribute accessor.
	/// </summary>
	public string Filename
    {
      get { return filename; }
    }
    /// <summary>
    /// Width attribute accessor.
    /// </summary>
    public Int32 Width
    {
      get { return width; }
    }
    /// <summary>
    /// Height attribute accessor.
    /// </summary>
    public Int32 Height
    {
      get { return height; }
    }
    /// <summary>
    /// Resolution attribute accessor.
    /// </summary>
    public Int32 Resolution
    {
      get { return resolution; }
    }
    /// <summary>
    /// ColorDepth attribute accessor.
    /// </summary>
    public SCANMODE ColorDepth
    {
      get { return colorDepth; }
    }
    /// <summary>
    /// OffsetX attribute accessor.
    /// </summary>
    public Int32 OffsetX
    {
      get { return offsetX; }
      set { offsetX = value; }
    }
    /// <summary>
    /// OffsetY attribute accessor.
    /// </summary>
    public Int32 OffsetY
    {
      get { return offsetY; }
      set { offsetY = value; }
    }

  }
}
