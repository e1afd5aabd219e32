/*
 * XML-serializable types for pages of commands and batches of pages, plus one XmlCommand subclass
 * per known command. Each subclass only fixes its Name and Recipient in its parameterless
 * constructor, so a new instance is a ready command header with no parameters. XmlPage lists every
 * subclass in XmlInclude attributes so XmlSerializer accepts these derived types where an
 * XmlCommand is expected. A new command class must be added there too, or serializing a page that
 * contains it fails.
 */
namespace IxnoRel.TaskEngine
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Xml;

    [XmlRoot(ElementName = "XmlPage")]
    [XmlInclude(typeof(XmlAdReportV3))]
    [XmlInclude(typeof(XmlCmdApplyProfileEmp))]
    [XmlInclude(typeof(XmlCmdClearAdImage))]
    [XmlInclude(typeof(XmlCmdControl))]
    [XmlInclude(typeof(XmlCmdDeskewSet))]
    [XmlInclude(typeof(XmlCmdFileName))]
    [XmlInclude(typeof(XmlCmdImageBuf2DM))]
    [XmlInclude(typeof(XmlCmdImageSender))]
    [XmlInclude(typeof(XmlCmdImgStore))]
    [XmlInclude(typeof(XmlCmdScanSize))]
    [XmlInclude(typeof(XmlCmdScanSize2))]
    [XmlInclude(typeof(XmlCmdSend))]
    [XmlInclude(typeof(XmlCmdSend2))]
    [XmlInclude(typeof(XmlCmdSend3))]
    [XmlInclude(typeof(XmlCmdToneMap))]
    [Serializable]
    public class XmlPage
    {
        /// <summary>
        /// Page and position default to 0 and Commands stays null, so no Commands element is
        /// written.
        /// </summary>
        public XmlPage() : this(0, 0, null)
        {
        }

        public XmlPage(int page, int pos, List<XmlCommand> commands)
        {
            Page = page;
            Pos = pos;
            // A null list leaves Commands null instead of wrapping an empty list; a non-null list
            // is wrapped in XmlCommands.
            if (commands == null)
                Commands = null;

            else
            {
                Commands = new XmlCommands { Commands = commands };
            }
        }

        [XmlAttribute(AttributeName = "page")]
        public int Page { get; set; }

        [XmlAttribute(AttributeName = "pos")]
        public int Pos { get; set; }

        public XmlCommands Commands { get; set; }
    }

    /// <summary>
    /// Top-level element for a batch of pages; ID is written as the id attribute and is 0 unless
    /// set.
    /// </summary>
    [XmlRoot(ElementName = "XmlPagesBatch")]
    [Serializable]
    public class XmlPagesBatch
    {
        public XmlPagesBatch()
        {
            Pages = null;
        }

        public XmlPagesBatch(List<XmlPage> pages)
        {
            Pages = pages;
        }

        [XmlAttribute(AttributeName = "id")]
        public int ID { get; set; }

        public List<XmlPage> Pages { get; set; }
    }

    /// <summary>
    /// XmlRoot names such as CalculationAnalyzeData apply only when an instance is itself the root
    /// object being serialized, not when it appears inside a page.
    /// </summary>
    [XmlRoot(ElementName = "CalculationAnalyzeData")]
    [Serializable]
    public class XmlAdReportV3 : XmlCommand
    {
        /// <summary>
        /// Deserialization runs this constructor first and then replaces Name and Recipient with
        /// any attributes found in the XML; the same holds for each command class below.
        /// </summary>
        public XmlAdReportV3()
            : base("XmlAdReportV3", "AnalyzeHistDeNoise")
        {
        }
    }

    [XmlRoot(ElementName = "ExpandAb")]
    [Serializable]
    public class XmlCmdApplyProfileEmp : XmlCommand
    {
        public XmlCmdApplyProfileEmp()
            : base("XmlCmdApplyProfileEmp", "ImageEnhance")
        {
        }
    }

    [XmlRoot(ElementName = "RemoveColor")]
    [Serializable]
    public class XmlCmdClearAdImage : XmlCommand
    {
        public XmlCmdClearAdImage()
            : base("XmlCmdClearAdImage", "ImageEnhance")
        {
        }
    }

    [XmlRoot(ElementName = "XmlCmdImageSender")]
    [Serializable]
    public class XmlCmdImageSender : XmlCommand
    {
        public XmlCmdImageSender()
            : base("XmlCmdImageSender", "MamanApp")
        {
        }
    }

    [XmlRoot(ElementName = "XmlCmdDeskewSet")]
    [Serializable]
    public class XmlCmdDeskewSet : XmlCommand
    {
        public XmlCmdDeskewSet()
            : base("XmlCmdDeskewSet", "Deskew")
        {
        }
    }

    /// <summary>
    /// Four command classes address LogicFileFilter and differ only in Name and root element.
    /// </summary>
    [XmlRoot(ElementName = "FileName")]
    [Serializable]
    public class XmlCmdFileName : XmlCommand
    {
        public XmlCmdFileName()
            : base("XmlCmdFileName", "LogicFileFilter")
        {
        }
    }

    [XmlRoot(ElementName = "XmlCmdImageBuf2DM")]
    [Serializable]
    public class XmlCmdImageBuf2DM : XmlCommand
    {
        public XmlCmdImageBuf2DM()
            : base("XmlCmdImageBuf2DM", "Report")
        {
        }
    }

    [XmlRoot(ElementName = "XmlCmdImgStore")]
    [Serializable]
    public class XmlCmdImgStore : XmlCommand
    {
        public XmlCmdImgStore()
            : base("XmlCmdImgStore", "LogicFileFilter")
        {
        }
    }

    [XmlRoot(ElementName = "ScanSize")]
    [Serializable]
    public class XmlCmdScanSize : XmlCommand
    {
        public XmlCmdScanSize()
            : base("XmlCmdScanSize", "LogicFileFilter")
        {
        }
    }

    [XmlRoot(ElementName = "ScanSize2")]
    [Serializable]
    public class XmlCmdScanSize2 : XmlCommand
    {
        public XmlCmdScanSize2()
            : base("XmlCmdScanSize2", "LogicFileFilter")
        {
        }
    }

    [XmlRoot(ElementName = "XmlCmdSend")]
    [Serializable]
    public class XmlCmdSend : XmlCommand
    {
        public XmlCmdSend()
            : base("XmlCmdSend", "MamanApp")
        {
        }
    }

    [XmlRoot(ElementName = "XmlCmdSend2")]
    [Serializable]
    public class XmlCmdSend2 : XmlCommand
    {
        public XmlCmdSend2()
            : base("XmlCmdSend2", "MamanApp")
        {
        }
    }

    [XmlRoot(ElementName = "XmlCmdSend3")]
    [Serializable]
    public class XmlCmdSend3 : XmlCommand
    {
        public XmlCmdSend3()
            : base("XmlCmdSend3", "MamanApp")
        {
        }
    }

    [XmlRoot(ElementName = "SetToneMap")]
    [Serializable]
    public class XmlCmdToneMap : XmlCommand
    {
        public XmlCmdToneMap()
            : base("XmlCmdToneMap", "ImageEnhance")
        {
        }
    }

    /// <summary>
    /// The only command class here addressed to ScannerManager.
    /// </summary>
    [XmlRoot(ElementName = "XmlCmdControl")]
    [Serializable]
    public class XmlCmdControl : XmlCommand
    {
        public XmlCmdControl()
            : base("XmlCmdControl", "ScannerManager")
        {
        }
    }
}
