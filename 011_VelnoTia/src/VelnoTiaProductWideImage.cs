/*
 * Describes the WIDEimage product, reading its LITE, PRO and TWAIN client names from its own
 * registry key and falling back to built-in names. Each getter first calls
 * ReadProductInfoIfNecessary, so the base class's read runs before any name is returned.
 */
using GalretiaLog;
using Microsoft.Win32;

namespace VelnoTia
{
    public class VelnoTiaProductWideImage : VelnoTiaProduct
    {
        private const string _sDefaultProductName = "WIDEimage";
        private string _sNameLite;
        private string _sNamePro;
        private string _sTwainClientName;

        internal VelnoTiaProductWideImage() :
            base(@"SOFTWARE\Galretia\Cis", _sDefaultProductName)
        {
            _sNameLite = "WIDEimage LITE";
            _sNamePro = "WIDEimage PRO";
            _sTwainClientName = "WIDEimage TWAIN";
        }

        protected override void ReadProductInfo(RegistryKey regKey)
        {
            // The base values are read first. Each GetValue below passes the current field as its
            // default, so an absent value leaves the constructor's name in place.
            base.ReadProductInfo(regKey);
            _sNameLite = (string)regKey.GetValue("NameLITE", _sNameLite);
            _sNamePro = (string)regKey.GetValue("NamePRO", _sNamePro);
            _sTwainClientName = (string)regKey.GetValue("TWAINclientName", _sTwainClientName);
        }

        public string NameLite
        {
            get { ReadProductInfoIfNecessary(); return _sNameLite; }
        }

        public string NamePro
        {
            get { ReadProductInfoIfNecessary(); return _sNamePro; }
        }

        public string TwainClientName
        {
            get { ReadProductInfoIfNecessary(); return _sTwainClientName; }
        }
    }
}
