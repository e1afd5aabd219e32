using System;

namespace VelnoTia
{
    /// <summary>
    /// The installed products the program asks about, each read from the registry key it names.
    /// </summary>
    public static class VelnoTiaModule
    {
        private class Product : VelnoTiaProduct
        {
            public Product(string regPath, string defaultName, string defaultPath = null)
                : base(regPath, defaultName, defaultPath)
            {
            }
        }

        /// <summary>This program; its default path is the folder it runs from.</summary>
        public static VelnoTiaProduct Nextimage { get; } =
            new Product(@"SOFTWARE\Galretia\Nextimage", "Nextimage", AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>The scanner system software (WS.exe, ScannerSoftwareUpdater).</summary>
        public static VelnoTiaProduct WideSystem { get; } = new Product(@"SOFTWARE\Galretia\WideSystem", "WIDEsystem");

        /// <summary>The scanner test program (SCANtst6.exe).</summary>
        public static VelnoTiaProduct ScanTest { get; } = new Product(@"SOFTWARE\Galretia\ScanTest", "SCANtest");
    }
}
