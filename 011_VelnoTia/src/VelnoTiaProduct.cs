using System;
using GalretiaLog;
using Microsoft.Win32;

namespace VelnoTia
{
    /// <summary>
    /// Installed product info read once, on first use, from the product's key under HKEY_LOCAL_MACHINE.
    /// Where the key or a value is absent the defaults stay: the default name, brand "Belmetor",
    /// version "0.0.0", build "0", OEM Cet, and a null path unless the product is this program.
    /// </summary>
    public class VelnoTiaProduct
    {
        public enum OemId
        {
            Cet,
            Overseas,
            Tng,
            Tng2Oc
        }

        private const string _sDefaultBrand = "Belmetor";
        private readonly object _lock = new object();
        private readonly string _sRegPath;
        private bool _bRead;
        private bool _bExists;
        private string _sProduct;
        private string _sName;
        private string _sBrand = _sDefaultBrand;
        private string _sPath;
        private string _sVersion = "0.0.0";
        private string _sInstallBuild = "0";
        private OemId _oem = OemId.Cet;

        protected VelnoTiaProduct(string regPath, string defaultName)
            : this(regPath, defaultName, null)
        {
        }

        protected VelnoTiaProduct(string regPath, string defaultName, string defaultPath)
        {
            _sRegPath = regPath;
            _sProduct = defaultName;
            _sName = defaultName;
            _sPath = defaultPath;
        }

        /// <summary>Reads the key the first time any value is asked for.</summary>
        protected void ReadProductInfoIfNecessary()
        {
            lock (_lock)
            {
                if (_bRead) return;
                _bRead = true;
                try
                {
                    using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(_sRegPath))
                    {
                        if (regKey == null) return;
                        _bExists = true;
                        ReadProductInfo(regKey);
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLine(Log.Level.Error, "Reading product info from " + _sRegPath + " failed: " + e.Message);
                }
            }
        }

        /// <summary>Each value falls back to the current one, so only values present replace the defaults.</summary>
        protected virtual void ReadProductInfo(RegistryKey regKey)
        {
            _sProduct = Convert.ToString(regKey.GetValue("Product", _sProduct));
            _sName = Convert.ToString(regKey.GetValue("Name", _sProduct));
            _sBrand = Convert.ToString(regKey.GetValue("Brand", _sBrand));
            _sPath = (string)regKey.GetValue("Path", _sPath);
            _sVersion = Convert.ToString(regKey.GetValue("Version", _sVersion));
            _sInstallBuild = Convert.ToString(regKey.GetValue("InstallBuild", _sInstallBuild));
            if (Enum.TryParse(Convert.ToString(regKey.GetValue("Oem", _oem)), true, out OemId oem))
                _oem = oem;
        }

        /// <summary>True when the product's registry key exists.</summary>
        public bool ProductExists
        {
            get { ReadProductInfoIfNecessary(); return _bExists; }
        }

        public string Product
        {
            get { ReadProductInfoIfNecessary(); return _sProduct; }
        }

        public string Name
        {
            get { ReadProductInfoIfNecessary(); return _sName; }
        }

        public string Brand
        {
            get { ReadProductInfoIfNecessary(); return _sBrand; }
        }

        /// <summary>Install folder; null when neither the key nor the default names one.</summary>
        public string Path
        {
            get { ReadProductInfoIfNecessary(); return _sPath; }
        }

        public string Version
        {
            get { ReadProductInfoIfNecessary(); return _sVersion; }
        }

        public string InstallBuild
        {
            get { ReadProductInfoIfNecessary(); return _sInstallBuild; }
        }

        public OemId Oem
        {
            get { ReadProductInfoIfNecessary(); return _oem; }
        }
    }
}
