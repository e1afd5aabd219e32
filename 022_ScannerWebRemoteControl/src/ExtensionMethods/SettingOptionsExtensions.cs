/*
 * Builds the display model for one setting tile. Fill picks a per-type filler from a static table,
 * and the filler writes the Title and Text lines from the stored Settings. Fill then adds the
 * setting's icon and pin image. The media-related fillers also ask
 * MediaSource.GetCurrentMediaSource, through the pipe command factory, for the source's live
 * state, so their text can differ from what Settings holds. Fillers that turn stored values into
 * words use StringMapperUtility, built from pairs of the value's ToString form and its localized
 * resource text. A setting type with no table entry ends the request with HTTP 400.
 */
using System;
using System.Collections.Generic;
using LanneVan;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;
using ScannerWebRemoteControl.Middleware;
using static LanneVan.StringMapperUtility;
using Resource = ScannerWebRemoteControl.Properties.Resource;

namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class SettingOptionsExtensions
    {
        #region Options

        /// <summary>
        /// Dispatch table for Fill, with one entry per supported SettingType; a type that is in the
        /// enum but not here is rejected by Fill. Every filler takes the same three parameters so
        /// it fits the Action signature, even where it ignores the factory or the settings.
        /// </summary>
        static readonly Dictionary<SettingType, Action<SettingOptions, PipeCommandFactory, Settings>>
            fillers = new Dictionary<SettingType, Action<SettingOptions, PipeCommandFactory, Settings>>
            {
                {SettingType.Original, FillOriginal},
                {SettingType.Preset, FillPreset},
                {SettingType.InputSize, FillInputSize},
                {SettingType.Resolution, FillResolution},
                {SettingType.Destination, FillDestination},
                {SettingType.Printer, FillPrinter},
                {SettingType.Quality, FillQuality},
                {SettingType.MediaSource, FillMediaSource},
                {SettingType.Media, FillMedia},
                {SettingType.Copies, FillCopies},
                {SettingType.PrintPreview, FillPrintPreview},
                {SettingType.PositionAfterScan, FillPositionAfterScan},
                {SettingType.SoftHandling, FillSoftHandling},
                {SettingType.CLC, FillClc},
            };

        /// <summary>
        /// Steps run in a fixed order: the filler sets Title and Text, then Image comes from the
        /// type and PinImage from the type and unpin, overwriting anything the filler set there.
        /// </summary>
        public static void Fill(this SettingOptions model, PipeCommandFactory factory, Settings settings, SettingType settingType, bool unpin = false)
        {
            // The guard turns an unknown type into an HttpStatusCodeException with status 400 that
            // names the type, instead of the dictionary's KeyNotFoundException.
            if (!fillers.ContainsKey(settingType))
            {
                throw new HttpStatusCodeException(400, new ArgumentException($"({settingType}) not handled"));
            }

            fillers[settingType](model, factory, settings);

            model.Image = ImagePath.IconLink(settingType);

            FillPin(model, settingType, unpin);
        }

        /// <summary>
        /// Original and Destination, the two multi-line summary tiles, get no pin image. Every
        /// other type gets Pin.svg when unpin is true and UnPin.svg when it is false.
        /// </summary>
        internal static void FillPin(this SettingOptions model, SettingType settingType, bool unpin)
        {
            if (settingType == SettingType.Original || settingType == SettingType.Destination)
            {
                model.PinImage = null;
                return;
            }

            model.PinImage = ImagePath.IconLink(unpin ? "Pin.svg" : "UnPin.svg");
        }

        /// <summary>
        /// Summarizes the input side in five lines: the preset name as stored, then the labelled
        /// size, the resolution with its dpi suffix, soft handling as on or off text, and the
        /// position after scan through AsText.
        /// </summary>
        internal static void FillOriginal(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.OriginalTitle;
            model.Text = new List<string>
            {
                settings.Preset,
                string.Format(Resource.SizeLabel, settings.InputSize),
                string.Format(Resource.ResolutionLabel, $"{settings.Resolution} {Resource.dpi}"),
                string.Format(Resource.SoftHandlingLabel, settings.SoftHandling ? Resource.SoftHandlingOnText : Resource.SoftHandlingOffText),
                string.Format(Resource.PositionAfterScanLabel, settings.PositionAfterScan.AsText())
            };
        }

        private static void FillPreset(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.PresetTitle;
            model.Text = new List<string>
            {
                settings.Preset
            };
        }

        private static void FillInputSize(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.InputSizeTitle;
            model.Text = new List<string>
            {
                settings.InputSize
            };
        }

        /// <summary>
        /// The resolution is followed by a space and the localized dpi unit, so a stored 600
        /// becomes "600 " plus Resource.dpi.
        /// </summary>
        private static void FillResolution(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.ResolutionTitle;
            model.Text = new List<string>
            {
                $"{settings.Resolution} {Resource.dpi}"
            };
        }

        /// <summary>
        /// Summarizes the output side: printer, media source, media, quality, copies and color
        /// management, each one except the printer wrapped in its label format.
        /// </summary>
        internal static void FillDestination(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.DestinationTitle;

            List<string> text = new List<string>
            {
                settings.Printer
            };

            // An empty or null stored MediaSource is shown as the default source text.
            string mediaSource = Resource.MediaSourceDefault;
            if (!string.IsNullOrEmpty(settings.MediaSource))
            {
                mediaSource = settings.MediaSource;
            }

            text.Add(string.Format(Resource.MediaSourceLabel, mediaSource));

            // This is a live query through the factory; its Auto flag decides whether the media
            // line comes from the source or from Settings.
            MediaSource currentMediaSource = MediaSource.GetCurrentMediaSource(factory, settings);

            // When the source is automatic and reports a media name, that name is shown; otherwise
            // the stored Media is shown, or the default text if none is stored.
            if (currentMediaSource.Auto && !string.IsNullOrEmpty(currentMediaSource.Media))
            {
                text.Add(string.Format(Resource.MediaLabel, currentMediaSource.Media));
            }
            else
            {
                string media = Resource.MediaDefault;
                if (!string.IsNullOrEmpty(settings.Media))
                {
                    media = settings.Media;
                }
                text.Add(string.Format(Resource.MediaLabel, media));
            }

            text.Add(string.Format(Resource.QualityLabel, settings.Quality));
            text.Add(string.Format(Resource.CopiesLabel, settings.Copies));
            // A true CLC flag shows the use text and a false one the none text, the same pair that
            // FillClc maps.
            text.Add(string.Format(Resource.ColorManagementLabel, settings.CLC ? Resource.ClcUse : Resource.ClcNone));

            model.Text = text;
        }

        private static void FillPrinter(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.PrinterTitle;
            model.Text = new List<string>
            {
                settings.Printer
            };
        }

        private static void FillQuality(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.QualityTitle;
            model.Text = new List<string>
            {
                settings.Quality
            };
        }

        private static void FillCopies(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.CopiesTitle;
            model.Text = new List<string>
            {
                settings.Copies.ToString()
            };
        }

        /// <summary>
        /// The first line is the source name, stored or default. Media and width lines follow only
        /// for a non-automatic source and only when they are non-empty, so an automatic source
        /// yields a single line.
        /// </summary>
        internal static void FillMediaSource(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.MediaSourceTitle;

            MediaSource currentMediaSource = MediaSource.GetCurrentMediaSource(factory, settings);

            List<string> text = new List<string>();

            text.Add(!string.IsNullOrEmpty(settings.MediaSource) ? settings.MediaSource : Resource.MediaSourceDefault);

            if (!currentMediaSource.Auto)
            {
                if (!string.IsNullOrEmpty(currentMediaSource.Media))
                {
                    text.Add(string.Format(Resource.MediaLabel, currentMediaSource.Media));
                }

                if (!string.IsNullOrEmpty(currentMediaSource.Width))
                {
                    text.Add(string.Format(Resource.WidthLabel, currentMediaSource.Width));
                }
            }

            model.Text = text;
        }

        /// <summary>
        /// An automatic source shows the media it reports, taken as is; otherwise the stored Media
        /// or the default text is shown. The width line is added whenever the source reports one,
        /// automatic or not, unlike in FillMediaSource.
        /// </summary>
        internal static void FillMedia(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.MediaTitle;

            MediaSource currentMediaSource = MediaSource.GetCurrentMediaSource(factory, settings);

            List<string> text = new List<string>();

            if (currentMediaSource.Auto)
            {
                text.Add(currentMediaSource.Media);
            }
            else
            {
                text.Add(string.IsNullOrEmpty(settings.Media) ? Resource.MediaDefault : settings.Media);
            }

            if (!string.IsNullOrEmpty(currentMediaSource.Width))
            {
                text.Add(string.Format(Resource.WidthLabel, currentMediaSource.Width));
            }

            model.Text = text;
        }

        /// <summary>
        /// Shows the raw ToString of PrintPreview, with no localized mapping.
        /// </summary>
        private static void FillPrintPreview(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.PrintPreviewTitle;
            model.Text = new List<string>
            {
                settings.PrintPreview.ToString()
            };
        }

        /// <summary>
        /// Maps the stored move type's enum name to localized text. The keys come from
        /// OriginalMoveType.ToString, so they match settings.PositionAfterScan.ToString() exactly.
        /// </summary>
        internal static void FillPositionAfterScan(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            List<Tuple<string, string>> tuples = new List<Tuple<string, string>>
            {
                new Tuple<string, string>(OriginalMoveType.EJECTBACK.ToString(), Resource.PositionAfterScanEjectBack),
                new Tuple<string, string>(OriginalMoveType.EJECTFRONT.ToString(), Resource.PositionAfterScanEjectFront),
                // The stored default, shown as AsText shows it.
                new Tuple<string, string>(OriginalMoveType.STRAIGHT.ToString(), Resource.PositionAfterScanEjectBack)
            };

            StringMapperUtility stringMapper = new StringMapperUtility(tuples);
            model.Title = Resource.PositionAfterScanTitle;
            model.Text = stringMapper.LocalizeText(new List<string> {settings.PositionAfterScan.ToString()});
        }

        /// <summary>
        /// The keys are the bool.ToString results "False" and "True", the same form that
        /// settings.SoftHandling.ToString() produces, so the lookup matches identical strings.
        /// </summary>
        internal static void FillSoftHandling(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            model.Title = Resource.SoftHandlingTitle;
            List<Tuple<string, string>> tuples = new List<Tuple<string, string>>
            {
                new Tuple<string, string>(false.ToString(), Resource.SoftHandlingOffText),
                new Tuple<string, string>(true.ToString(), Resource.SoftHandlingOnText)
            };

            StringMapperUtility stringMapper = new StringMapperUtility(tuples);

            model.Text = stringMapper.LocalizeText(new List<string> { settings.SoftHandling.ToString() });
        }

        /// <summary>
        /// Follows the same pattern as FillSoftHandling, mapping the CLC flag to the none or use
        /// text.
        /// </summary>
        private static void FillClc(SettingOptions model, PipeCommandFactory factory, Settings settings)
        {
            List<Tuple<string, string>> tuples = new List<Tuple<string, string>>
            {
                new Tuple<string, string>(false.ToString(), Resource.ClcNone),
                new Tuple<string, string>(true.ToString(), Resource.ClcUse)
            };

            StringMapperUtility stringMapper = new StringMapperUtility(tuples);
            model.Title = Resource.ClcUseTitle;
            model.Text = stringMapper.LocalizeText(new List<string> { settings.CLC.ToString() });
        }


        #endregion
    }
}
