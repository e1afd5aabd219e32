/*
 * Holds the address, port and UI culture name the web server uses, as read from JSON, and checks
 * whether they form a usable HTTP URL.
 */
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Serilog;
using INextimage.Pipes;
using ScannerWebRemoteControl.Utilities;
using ScannerWebRemoteControl.ExtensionMethods;

namespace ScannerWebRemoteControl {
    public class HostingConfig {
        public string IPAddress { get; set; }
        public int Port { get; set; } = 8080;
        public string Language { get; set; } = "en-US";

        private string HttpAddress => "http://" + IPAddress + ":";
        public string WebSiteUrl => HttpAddress + Port.ToString();
        public bool IsValidConfig {
            get {
                // A null or malformed IPAddress fails TryParse, so a config without a valid
                // address is invalid.
                bool isValidAddress = System.Net.IPAddress.TryParse(IPAddress, out _);
                // Only ports 1024 through 65534 pass: 8080 is valid, while 80 and 65535 are
                // rejected.
                bool isValidPort = Port > 1023 && Port < 65535;
                return isValidAddress && isValidPort;
            }
        }
    }
}
