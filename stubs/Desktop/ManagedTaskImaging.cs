// Stand-in for the maker's imaging engine behind TELSALIA.Logic.TaskWrapper.ManagedTask (see
// ManagedTask.cs): reads and writes page images, applies scale, resolution and colour depth,
// and computes the detections from the pixels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Encoder = System.Drawing.Imaging.Encoder;
using System.Threading.Tasks;
using Galretia.Errors;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Memory;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace TELSALIA.Logic.TaskWrapper
{
    public partial class ManagedTask
    {
        #region Reading

        /// <summary>
        /// One page of an image file, or the image of a PDF this engine wrote.
        /// </summary>
        private static Bitmap LoadPage(string file, int page)
        {
            byte[] data = System.IO.File.ReadAllBytes(file);
            if (IsPdf(data))
            {
                using (var stream = new MemoryStream(PdfJpeg(data)))
                using (var jpeg = Image.FromStream(stream))
                {
                    return ToRgb(jpeg);
                }
            }
            using (var stream = new MemoryStream(data))
            using (var image = Image.FromStream(stream))
            {
                int frames = image.GetFrameCount(FrameDimension.Page);
                image.SelectActiveFrame(FrameDimension.Page, Math.Max(0, Math.Min(page, frames - 1)));
                return ToRgb(image);
            }
        }

        private static bool IsPdf(byte[] data)
        {
            return data.Length > 4 && Encoding.ASCII.GetString(data, 0, 4) == "%PDF";
        }

        /// <summary>
        /// The JPEG stream of the first DCT-encoded image of a PDF.
        /// </summary>
        private static byte[] PdfJpeg(byte[] data)
        {
            string text = Encoding.GetEncoding(28591).GetString(data);
            int filter = text.IndexOf("/DCTDecode", StringComparison.Ordinal);
            int start = filter < 0 ? -1 : text.IndexOf("stream", filter, StringComparison.Ordinal);
            if (start < 0)
            {
                throw new NotSupportedException("PDF without a JPEG image");
            }
            start += "stream".Length;
            while (text[start] == '\r' || text[start] == '\n')
            {
                start++;
            }
            int end = text.IndexOf("endstream", start, StringComparison.Ordinal);
            return data.Skip(start).Take(end - start).ToArray();
        }

        private static Bitmap ToRgb(Image image)
        {
            var bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(Resolution(image.HorizontalResolution), Resolution(image.VerticalResolution));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            return bitmap;
        }

        private static FileDocumentInfo ReadDocumentInfo(string file)
        {
            byte[] data = System.IO.File.ReadAllBytes(file);
            if (IsPdf(data))
            {
                using (Bitmap page = LoadPage(file, 0))
                {
                    return new FileDocumentInfo
                    {
                        format = FileFormatType.FILETYPE_PDF,
                        pageCount = 1,
                        pages = new[] { PageInfo(page) }
                    };
                }
            }
            using (var stream = new MemoryStream(data))
            using (var image = Image.FromStream(stream))
            {
                int frames = image.GetFrameCount(FrameDimension.Page);
                var pages = new FilePageInfo[frames];
                for (int i = 0; i < frames; i++)
                {
                    image.SelectActiveFrame(FrameDimension.Page, i);
                    pages[i] = PageInfo(image);
                }
                return new FileDocumentInfo { format = FormatOf(image.RawFormat), pageCount = frames, pages = pages };
            }
        }

        private static FilePageInfo PageInfo(Image image)
        {
            ColorDepthType depth;
            switch (image.PixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    depth = ColorDepthType.COLORDEPTH_BLACKANDWHITE;
                    break;
                case PixelFormat.Format8bppIndexed:
                    depth = image.Palette.Entries.All(c => c.R == c.G && c.G == c.B)
                        ? ColorDepthType.COLORDEPTH_GRAY8
                        : ColorDepthType.COLORDEPTH_COLORINDEXED8;
                    break;
                case PixelFormat.Format16bppGrayScale:
                    depth = ColorDepthType.COLORDEPTH_GRAY16;
                    break;
                case PixelFormat.Format48bppRgb:
                    depth = ColorDepthType.COLORDEPTH_COLOR48;
                    break;
                default:
                    depth = ColorDepthType.COLORDEPTH_COLOR24;
                    break;
            }
            return new FilePageInfo
            {
                width = image.Width,
                length = image.Height,
                resolution = (int)Math.Round(image.HorizontalResolution),
                colorDepth = depth
            };
        }

        private static FileFormatType FormatOf(ImageFormat format)
        {
            if (format.Equals(ImageFormat.Jpeg)) return FileFormatType.FILETYPE_JPEG;
            if (format.Equals(ImageFormat.Png)) return FileFormatType.FILETYPE_PNG;
            if (format.Equals(ImageFormat.Bmp)) return FileFormatType.FILETYPE_BMP;
            return FileFormatType.FILETYPE_TIFF;
        }

        /// <summary>
        /// The image held in memory mirrored and turned as asked, then the requested part of it
        /// (the area is given in the turned image's coordinates), scaled as asked.
        /// </summary>
        private static Bitmap ReadMemory(Bitmap source, MemoryReaderOptions options)
        {
            Bitmap page;
            using (Bitmap turned = Turn(source, (((int)Math.Round(options.RotateInDegrees / 90.0)) % 4 + 4) % 4, options.horizontalFlip))
            {
                Rectangle area = Rectangle.Round(options.Area);
                area.Intersect(new Rectangle(0, 0, turned.Width, turned.Height));
                if (area.Width <= 0 || area.Height <= 0)
                {
                    area = new Rectangle(0, 0, turned.Width, turned.Height);
                }
                page = Crop(turned, area);
            }
            if (options.scale > 0 && Math.Abs(options.scale - 1.0) > 1e-6)
            {
                Bitmap scaled = Resize(page, options.scale, options.scale);
                page.Dispose();
                page = scaled;
            }
            return page;
        }

        #endregion

        #region Pixels

        /// <summary>
        /// Draws the area of the source into a new colour page of the given pixel size.
        /// </summary>
        private static Bitmap Render(Bitmap source, RectangleF area, int width, int height)
        {
            var page = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(source, new RectangleF(0, 0, width, height), area, GraphicsUnit.Pixel);
            }
            return page;
        }

        /// <summary>
        /// The first pages of the files side by side, left to right, at the first one's resolution.
        /// </summary>
        private static Bitmap Join(IEnumerable<string> files)
        {
            List<Bitmap> parts = files.Select(x => LoadPage(x, 0)).ToList();
            try
            {
                // No file gives a page of no pixels, which the Bitmap refuses (ArgumentException).
                var page = new Bitmap(parts.Sum(x => x.Width), parts.Select(x => x.Height).DefaultIfEmpty().Max(), PixelFormat.Format24bppRgb);
                page.SetResolution(Resolution(parts[0].HorizontalResolution), Resolution(parts[0].VerticalResolution));
                using (Graphics g = Graphics.FromImage(page))
                {
                    int left = 0;
                    foreach (Bitmap part in parts)
                    {
                        g.DrawImage(part, left, 0, part.Width, part.Height);
                        left += part.Width;
                    }
                }
                return page;
            }
            finally
            {
                parts.ForEach(x => x.Dispose());
            }
        }

        private static Bitmap Crop(Bitmap source, Rectangle area)
        {
            Bitmap page = Render(source, area, area.Width, area.Height);
            page.SetResolution(Resolution(source.HorizontalResolution), Resolution(source.VerticalResolution));
            return page;
        }

        /// <summary>
        /// Scales by the factors; the resolution scales with the pixels, so the size on paper stays.
        /// </summary>
        private static Bitmap Resize(Bitmap source, double factorX, double factorY)
        {
            int width = Math.Max(1, (int)Math.Round(source.Width * factorX));
            int height = Math.Max(1, (int)Math.Round(source.Height * factorY));
            Bitmap page = Render(source, new RectangleF(0, 0, source.Width, source.Height), width, height);
            page.SetResolution((float)(Resolution(source.HorizontalResolution) * factorX), (float)(Resolution(source.VerticalResolution) * factorY));
            return page;
        }

        /// <summary>
        /// A copy mirrored left to right if asked, then turned clockwise by the quarter turns,
        /// moving the pixels one by one.
        /// </summary>
        private static Bitmap Turn(Bitmap source, int quarters, bool mirror)
        {
            int width = source.Width, height = source.Height;
            bool swap = quarters % 2 == 1;
            var page = new Bitmap(swap ? height : width, swap ? width : height, PixelFormat.Format24bppRgb);
            float dpiX = Resolution(source.HorizontalResolution), dpiY = Resolution(source.VerticalResolution);
            page.SetResolution(swap ? dpiY : dpiX, swap ? dpiX : dpiY);
            byte[] from = Pixels(source, out int fromStride);
            byte[] to = Pixels(page, out int toStride);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int mx = mirror ? width - 1 - x : x;
                    int tx = quarters == 0 ? mx : quarters == 1 ? height - 1 - y : quarters == 2 ? width - 1 - mx : y;
                    int ty = quarters == 0 ? y : quarters == 1 ? mx : quarters == 2 ? height - 1 - y : width - 1 - mx;
                    int f = y * fromStride + x * 3, t = ty * toStride + tx * 3;
                    to[t] = from[f];
                    to[t + 1] = from[f + 1];
                    to[t + 2] = from[f + 2];
                }
            }
            SetPixels(page, to);
            return page;
        }

        /// <summary>
        /// Images that record no resolution count as 96 dpi.
        /// </summary>
        private static float Resolution(float recorded)
        {
            return recorded > 0 ? recorded : 96;
        }

        private static byte[] Pixels(Bitmap image, out int stride)
        {
            BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                stride = data.Stride;
                var bytes = new byte[stride * image.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                return bytes;
            }
            finally
            {
                image.UnlockBits(data);
            }
        }

        private static void SetPixels(Bitmap image, byte[] bytes)
        {
            BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
            }
            finally
            {
                image.UnlockBits(data);
            }
        }

        private static int Luminance(byte[] bgr, int i)
        {
            return (bgr[i + 2] * 299 + bgr[i + 1] * 587 + bgr[i] * 114) / 1000;
        }

        /// <summary>
        /// Turns the pixels grey, or black and white at the threshold, in place.
        /// </summary>
        private static void ApplyColorDepth(Bitmap image, ColorDepthType depth, int threshold)
        {
            if (depth != ColorDepthType.COLORDEPTH_GRAY8 && depth != ColorDepthType.COLORDEPTH_GRAY16 && depth != ColorDepthType.COLORDEPTH_BLACKANDWHITE)
            {
                return;
            }
            byte[] bgr = Pixels(image, out int stride);
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0, i = y * stride; x < image.Width; x++, i += 3)
                {
                    int value = Luminance(bgr, i);
                    if (depth == ColorDepthType.COLORDEPTH_BLACKANDWHITE)
                    {
                        value = value >= threshold ? 255 : 0;
                    }
                    bgr[i] = bgr[i + 1] = bgr[i + 2] = (byte)value;
                }
            }
            SetPixels(image, bgr);
        }

        private static Bitmap ApplyFilters(Bitmap page, FilterCollectionOptions filters)
        {
            var result = new Bitmap(page);
            result.SetResolution(Resolution(page.HorizontalResolution), Resolution(page.VerticalResolution));
            FilterScaleOptions scale = filters.scaleOptions;
            if (scale.factorX > 0 && scale.factorY > 0 && (Math.Abs(scale.factorX - 1) > 1e-6 || Math.Abs(scale.factorY - 1) > 1e-6))
            {
                Bitmap scaled = Resize(result, scale.factorX, scale.factorY);
                result.Dispose();
                result = scaled;
            }
            FilterScaleToSizeOptions toSize = filters.scaleToSizeOptions;
            if (toSize.maxWidth > 0 && toSize.maxLength > 0 && (result.Width > toSize.maxWidth || result.Height > toSize.maxLength))
            {
                double factor = Math.Min((double)toSize.maxWidth / result.Width, (double)toSize.maxLength / result.Height);
                Bitmap scaled = Resize(result, factor, factor);
                result.Dispose();
                result = scaled;
            }
            if (filters.mirrorOptions.mirror)
            {
                Bitmap mirrored = Turn(result, 0, true);
                result.Dispose();
                result = mirrored;
            }
            FilterColorDepthOptions depth = filters.colorDepthOptions;
            int threshold = depth.bwThresholdOptions.threshold == 0 ? 128 : depth.bwThresholdOptions.threshold;
            ApplyColorDepth(result, depth.colorDepth, threshold);
            return result;
        }

        #endregion

        #region Writing

        private GalretiaResult WriteFile(AutoWriterOptions options, Bitmap page, bool append)
        {
            string path = options.baseOptions.outputPath;
            if (string.IsNullOrEmpty(path))
            {
                return Error(EngineError.FileError);
            }
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(folder);
                switch (options.fileFormat)
                {
                    case FileFormatType.FILETYPE_TIFF:
                    case FileFormatType.Tiff6Ifd:
                        WriteTiff(path, page, options.tifOptions.compression, append && System.IO.File.Exists(path));
                        break;
                    case FileFormatType.FILETYPE_JPEG:
                        WriteJpeg(path, page, options.jpgOptions.quality);
                        break;
                    case FileFormatType.FILETYPE_PNG:
                    case FileFormatType.FILETYPE_BMP:
                        using (var stream = System.IO.File.Create(path))
                        {
                            page.Save(stream, options.fileFormat == FileFormatType.FILETYPE_PNG ? ImageFormat.Png : ImageFormat.Bmp);
                        }
                        break;
                    case FileFormatType.FILETYPE_PDF:
                        WritePdf(path, page, options.pdfOptions.jpgOptions.quality);
                        break;
                    default:
                        return Error(EngineError.FormatNotSupported);
                }
                return GalretiaResult.OK;
            }
            // Mono raises the imaging library's generic error as a plain Exception.
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException || e is ExternalException || e.GetType() == typeof(Exception))
            {
                return Error(EngineError.FileError);
            }
        }

        private static ImageCodecInfo Codec(ImageFormat format)
        {
            return ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == format.Guid);
        }

        /// <summary>
        /// Appending rewrites the file with its earlier pages first. A page alone goes through
        /// System.Drawing; several pages are written as one uncompressed RGB TIFF with an IFD a
        /// page, as the Mono imaging library cannot add frames.
        /// </summary>
        private static void WriteTiff(string path, Bitmap page, TiffCompressionType compression, bool append)
        {
            if (!append)
            {
                var parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(Encoder.Compression,
                    (long)(compression == TiffCompressionType.Uncompressed ? EncoderValue.CompressionNone : EncoderValue.CompressionLZW));
                using (var stream = System.IO.File.Create(path))
                {
                    page.Save(stream, Codec(ImageFormat.Tiff), parameters);
                }
                return;
            }
            var pages = new List<Bitmap>();
            try
            {
                using (var stream = new MemoryStream(System.IO.File.ReadAllBytes(path)))
                using (var existing = Image.FromStream(stream))
                {
                    int frames = existing.GetFrameCount(FrameDimension.Page);
                    for (int i = 0; i < frames; i++)
                    {
                        existing.SelectActiveFrame(FrameDimension.Page, i);
                        pages.Add(ToRgb(existing));
                    }
                }
                pages.Add(new Bitmap(page));
                WriteRgbTiff(path, pages, Resolution(page.HorizontalResolution));
            }
            finally
            {
                pages.ForEach(x => x.Dispose());
            }
        }

        private static void WriteRgbTiff(string path, List<Bitmap> pages, float dpi)
        {
            using (var writer = new BinaryWriter(System.IO.File.Create(path)))
            {
                writer.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
                long nextIfdPointer = writer.BaseStream.Position;
                writer.Write(0u);
                foreach (Bitmap page in pages)
                {
                    byte[] bgr = Pixels(page, out int stride);
                    uint stripOffset = (uint)writer.BaseStream.Position;
                    int rowBytes = page.Width * 3;
                    var row = new byte[rowBytes];
                    for (int y = 0; y < page.Height; y++)
                    {
                        for (int x = 0; x < rowBytes; x += 3)
                        {
                            row[x] = bgr[y * stride + x + 2];
                            row[x + 1] = bgr[y * stride + x + 1];
                            row[x + 2] = bgr[y * stride + x];
                        }
                        writer.Write(row);
                    }
                    uint extra = (uint)writer.BaseStream.Position;
                    writer.Write(new ushort[] { 8, 8, 8 }.SelectMany(BitConverter.GetBytes).ToArray());
                    writer.Write((uint)Math.Round(dpi));
                    writer.Write(1u);
                    if (writer.BaseStream.Position % 2 == 1)
                    {
                        writer.Write((byte)0);
                    }
                    uint ifd = (uint)writer.BaseStream.Position;
                    writer.BaseStream.Position = nextIfdPointer;
                    writer.Write(ifd);
                    writer.BaseStream.Position = ifd;
                    var entries = new[]
                    {
                        (256, 4, 1u, (uint)page.Width), (257, 4, 1u, (uint)page.Height), (258, 3, 3u, extra),
                        (259, 3, 1u, 1u), (262, 3, 1u, 2u), (273, 4, 1u, stripOffset), (277, 3, 1u, 3u),
                        (278, 4, 1u, (uint)page.Height), (279, 4, 1u, (uint)(rowBytes * page.Height)),
                        (282, 5, 1u, extra + 6), (283, 5, 1u, extra + 6), (296, 3, 1u, 2u)
                    };
                    writer.Write((ushort)entries.Length);
                    foreach (var (tag, type, count, value) in entries)
                    {
                        writer.Write((ushort)tag);
                        writer.Write((ushort)type);
                        writer.Write(count);
                        writer.Write(value);
                    }
                    nextIfdPointer = writer.BaseStream.Position;
                    writer.Write(0u);
                }
            }
        }

        private static void WriteJpeg(string path, Bitmap page, int quality)
        {
            using (var stream = System.IO.File.Create(path))
            {
                WriteJpeg(stream, page, quality);
            }
        }

        private static void WriteJpeg(Stream stream, Bitmap page, int quality)
        {
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)(quality <= 0 || quality > 100 ? 85 : quality));
            page.Save(stream, Codec(ImageFormat.Jpeg), parameters);
        }

        /// <summary>
        /// One page holding the image as a JPEG, sized from the image's resolution.
        /// </summary>
        private static void WritePdf(string path, Bitmap page, int quality)
        {
            byte[] jpeg;
            using (var stream = new MemoryStream())
            {
                WriteJpeg(stream, page, quality);
                jpeg = stream.ToArray();
            }
            double dpiX = page.HorizontalResolution > 0 ? page.HorizontalResolution : 72;
            double dpiY = page.VerticalResolution > 0 ? page.VerticalResolution : 72;
            string w = (page.Width * 72.0 / dpiX).ToString("0.##", CultureInfo.InvariantCulture);
            string h = (page.Height * 72.0 / dpiY).ToString("0.##", CultureInfo.InvariantCulture);
            string content = $"q {w} 0 0 {h} 0 0 cm /Im0 Do Q";
            Encoding latin = Encoding.GetEncoding(28591);
            var offsets = new List<long>();
            using (var pdf = System.IO.File.Create(path))
            {
                void Write(string text)
                {
                    byte[] bytes = latin.GetBytes(text);
                    pdf.Write(bytes, 0, bytes.Length);
                }
                Write("%PDF-1.4\n");
                offsets.Add(pdf.Position);
                Write("1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n");
                offsets.Add(pdf.Position);
                Write("2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj\n");
                offsets.Add(pdf.Position);
                Write($"3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 {w} {h}] /Resources << /XObject << /Im0 4 0 R >> >> /Contents 5 0 R >> endobj\n");
                offsets.Add(pdf.Position);
                Write($"4 0 obj << /Type /XObject /Subtype /Image /Width {page.Width} /Height {page.Height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {jpeg.Length} >>\nstream\n");
                pdf.Write(jpeg, 0, jpeg.Length);
                Write("\nendstream endobj\n");
                offsets.Add(pdf.Position);
                Write($"5 0 obj << /Length {content.Length} >>\nstream\n{content}\nendstream endobj\n");
                long xref = pdf.Position;
                Write($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                {
                    Write($"{offset:D10} 00000 n \n");
                }
                Write($"trailer << /Size {offsets.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            }
        }

        private GalretiaResult WriteThumbnail(ThumbnailOptions options, Bitmap page)
        {
            double factor = 1.0;
            if (options.maxWidth > 0 && options.maxLength > 0)
            {
                factor = Math.Min(1.0, Math.Min((double)options.maxWidth / page.Width, (double)options.maxLength / page.Height));
            }
            using (Bitmap thumbnail = Resize(page, factor, factor))
            {
                return WriteFile(options.file, thumbnail, false);
            }
        }

        #endregion

        #region Detections

        /// <summary>
        /// Runs a detection on the page the options read; for a scan that is the scanned image
        /// held in memory (the area the options name).
        /// </summary>
        private Task<Tuple<GalretiaResult, T>> Detect<T>(TransferOptions options, Func<Bitmap, T> detect)
        {
            return Task.Run(() =>
            {
                if (IsScannerSource(options) && memory != null)
                {
                    options.sourceOptions.source = TransferSourceType.Memory;
                }
                GalretiaResult result;
                List<Bitmap> pages = ReadSource(options, cancelSource.Token, out result);
                if (result != GalretiaResult.OK)
                {
                    return Tuple.Create(result, default(T));
                }
                try
                {
                    return Tuple.Create(GalretiaResult.OK, detect(pages[0]));
                }
                finally
                {
                    pages.ForEach(x => x.Dispose());
                }
            });
        }

        private static int[] Histogram(Bitmap image)
        {
            var histogram = new int[256];
            byte[] bgr = Pixels(image, out int stride);
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0, i = y * stride; x < image.Width; x++, i += 3)
                {
                    histogram[Luminance(bgr, i)]++;
                }
            }
            return histogram;
        }

        /// <summary>
        /// The grey level below which the given share of the pixels lies.
        /// </summary>
        private static byte Percentile(int[] histogram, double share)
        {
            long total = histogram.Sum(x => (long)x);
            long sum = 0;
            for (int level = 0; level < 256; level++)
            {
                sum += histogram[level];
                if (sum >= total * share)
                {
                    return (byte)level;
                }
            }
            return 255;
        }

        public Task<Tuple<GalretiaResult, int[]>> DetectHistogram(TransferOptions options)
        {
            return Detect(options, Histogram);
        }

        public Task<Tuple<GalretiaResult, byte>> PickBlackPoint(TransferOptions options)
        {
            return Detect(options, image => Percentile(Histogram(image), 0.0));
        }

        public Task<Tuple<GalretiaResult, byte>> PickWhitePoint(TransferOptions options)
        {
            return Detect(options, image => Percentile(Histogram(image), 1.0));
        }

        public Task<Tuple<GalretiaResult, byte, byte>> DetectBWPoint(TransferOptions options)
        {
            return Detect(options, image => Histogram(image)).ContinueWith(x =>
                Tuple.Create(x.Result.Item1, x.Result.Item2 == null ? (byte)0 : Percentile(x.Result.Item2, 0.01), x.Result.Item2 == null ? (byte)255 : Percentile(x.Result.Item2, 0.99)));
        }

        public Task<Tuple<GalretiaResult, byte, byte>> DetectBWLevel(TransferOptions options)
        {
            return Detect(options, image => Histogram(image)).ContinueWith(x =>
                Tuple.Create(x.Result.Item1, x.Result.Item2 == null ? (byte)0 : Percentile(x.Result.Item2, 0.05), x.Result.Item2 == null ? (byte)255 : Percentile(x.Result.Item2, 0.95)));
        }

        /// <summary>
        /// Gammas that bring the average of each channel to the average grey.
        /// </summary>
        public Task<Tuple<GalretiaResult, double, double, double>> PickGrayBalance(TransferOptions options)
        {
            return Detect(options, image =>
            {
                byte[] bgr = Pixels(image, out int stride);
                var sums = new double[3];
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0, i = y * stride; x < image.Width; x++, i += 3)
                    {
                        sums[0] += bgr[i + 2];
                        sums[1] += bgr[i + 1];
                        sums[2] += bgr[i];
                    }
                }
                double grey = sums.Average();
                return sums.Select(s => s > 0 ? grey / s : 1.0).ToArray();
            }).ContinueWith(x => x.Result.Item2 == null
                ? Tuple.Create(x.Result.Item1, 1.0, 1.0, 1.0)
                : Tuple.Create(x.Result.Item1, x.Result.Item2[0], x.Result.Item2[1], x.Result.Item2[2]));
        }

        /// <summary>
        /// The most frequent colours, each channel rounded to 32 levels.
        /// </summary>
        public Task<Tuple<GalretiaResult, RGBQUAD[]>> DetectPalette(TransferOptions options, int size)
        {
            return Detect(options, image =>
            {
                byte[] bgr = Pixels(image, out int stride);
                var counts = new Dictionary<int, int>();
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0, i = y * stride; x < image.Width; x++, i += 3)
                    {
                        int key = ((bgr[i + 2] >> 3) << 10) | ((bgr[i + 1] >> 3) << 5) | (bgr[i] >> 3);
                        counts.TryGetValue(key, out int count);
                        counts[key] = count + 1;
                    }
                }
                return counts.OrderByDescending(x => x.Value).Take(size).Select(x => new RGBQUAD
                {
                    rgbRed = (byte)(((x.Key >> 10) & 31) * 255 / 31),
                    rgbGreen = (byte)(((x.Key >> 5) & 31) * 255 / 31),
                    rgbBlue = (byte)((x.Key & 31) * 255 / 31)
                }).ToArray();
            });
        }

        /// <summary>
        /// The skew of the original's left edge in degrees, from the first dark pixel of the rows.
        /// </summary>
        public Task<Tuple<GalretiaResult, double>> DetectAlignment(TransferOptions options)
        {
            return Detect(options, image =>
            {
                byte[] bgr = Pixels(image, out int stride);
                int threshold = Percentile(Histogram(image), 0.5) / 2;
                var points = new List<Point>();
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0, i = y * stride; x < image.Width; x++, i += 3)
                    {
                        if (Luminance(bgr, i) <= threshold)
                        {
                            points.Add(new Point(x, y));
                            break;
                        }
                    }
                }
                if (points.Count < 2)
                {
                    return 0.0;
                }
                double meanX = points.Average(p => p.X), meanY = points.Average(p => p.Y);
                double sxy = points.Sum(p => (p.X - meanX) * (p.Y - meanY));
                double syy = points.Sum(p => (p.Y - meanY) * (p.Y - meanY));
                return syy > 0 ? Math.Atan(sxy / syy) * 180 / Math.PI : 0.0;
            });
        }

        /// <summary>
        /// The box around the pixels that differ from the border colour of the memory image.
        /// </summary>
        public Task<Tuple<GalretiaResult, FilterSizeDetectResult>> DetectSize()
        {
            return Task.Run(() =>
            {
                lock (stateLock)
                {
                    if (memory == null)
                    {
                        return Tuple.Create(Error(EngineError.NoImageInMemory), new FilterSizeDetectResult());
                    }
                    byte[] bgr = Pixels(memory, out int stride);
                    int width = memory.Width, height = memory.Height;
                    var border = new List<int>();
                    for (int x = 0; x < width; x++)
                    {
                        border.Add(Luminance(bgr, x * 3));
                        border.Add(Luminance(bgr, (height - 1) * stride + x * 3));
                    }
                    border.Sort();
                    int background = border[border.Count / 2];
                    var result = new FilterSizeDetectResult
                    {
                        left = width, top = height, right = 0, bottom = 0,
                        dpiX = (int)Math.Round(memory.HorizontalResolution),
                        dpiY = (int)Math.Round(memory.VerticalResolution)
                    };
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0, i = y * stride; x < width; x++, i += 3)
                        {
                            if (Math.Abs(Luminance(bgr, i) - background) > 32)
                            {
                                result.left = Math.Min(result.left, x);
                                result.right = Math.Max(result.right, x + 1);
                                result.top = Math.Min(result.top, y);
                                result.bottom = Math.Max(result.bottom, y + 1);
                            }
                        }
                    }
                    result.hasResult = result.right > result.left;
                    if (!result.hasResult)
                    {
                        result.left = result.top = 0;
                    }
                    return Tuple.Create(GalretiaResult.OK, result);
                }
            });
        }

        #endregion

        #region ICC

        /// <summary>
        /// The description tag of an ICC profile ('desc' of version 2, 'mluc' of version 4).
        /// </summary>
        public Task<Tuple<GalretiaResult, string>> GetIccDescription(string file, int bufLen)
        {
            return Task.Run(() =>
            {
                try
                {
                    byte[] data = System.IO.File.ReadAllBytes(file);
                    uint Read32(int at) => (uint)(data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]);
                    uint tags = Read32(128);
                    for (int t = 0; t < tags; t++)
                    {
                        int entry = 132 + t * 12;
                        if (Encoding.ASCII.GetString(data, entry, 4) != "desc")
                        {
                            continue;
                        }
                        int offset = (int)Read32(entry + 4);
                        string type = Encoding.ASCII.GetString(data, offset, 4);
                        string text = type == "mluc"
                            ? Encoding.BigEndianUnicode.GetString(data, offset + (int)Read32(offset + 20), (int)Read32(offset + 16))
                            : Encoding.ASCII.GetString(data, offset + 12, (int)Read32(offset + 8)).TrimEnd('\0');
                        return Tuple.Create(GalretiaResult.OK, text.Length > bufLen ? text.Substring(0, bufLen) : text);
                    }
                    return Tuple.Create(GalretiaResult.OK, Path.GetFileNameWithoutExtension(file));
                }
                catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException || e is IndexOutOfRangeException)
                {
                    return Tuple.Create(Error(EngineError.FileError), "");
                }
            });
        }

        #endregion
    }
}
