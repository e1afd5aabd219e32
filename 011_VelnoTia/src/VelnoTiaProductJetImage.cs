/*
 * Describes the JETimage product, with names read from its registry key and built-in LITE and PRO
 * names as fallbacks. The getters call ReadProductInfoIfNecessary before returning a field, so the
 * base class's read comes first.
 */
using Microsoft.Win32;

namespace VelnoTia
{
    public class VelnoTiaProductJetImage : VelnoTiaProduct
    {
        private const string _sDefaultProductName = "JETimage";
        private string _sNameLite;
        private string _sNamePro;

        internal VelnoTiaProductJetImage() :
            base(@"SOFTWARE\Galretia\Ji", _sDefaultProductName)
        {
            _sNameLite = "JETimage LITE";
            _sNamePro = "JETimage PRO";
        }

        protected override void ReadProductInfo(RegistryKey regKey)
        {
            base.ReadProductInfo(regKey);
            // The current field is passed as GetValue's default, so if NameLITE is missing the
            // constructor's name is kept.
            _sNameLite = (string)regKey.GetValue("NameLITE", _sNameLite);
            _sNamePro = (string)regKey.GetValue("NamePRO", _sNamePro);

        }

        public string NameLite
        {
            get { ReadProductInfoIfNecessary(); return _sNameLite; }
        }

        public string NamePro
        {
            get { ReadProductInfoIfNecessary(); return _sNamePro; }
        }
    }
}
