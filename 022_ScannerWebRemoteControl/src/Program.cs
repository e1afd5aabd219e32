/*
 * Starts the remote-control web server. It refuses to run a second instance, loads and validates
 * the hosting config from the application-data folder, sets the UI culture from it, then builds
 * and runs a Kestrel host on the configured URL. Main runs these steps in that order, because
 * SelectLanguage and the host URL both read the static HostingConfig, so it must be loaded first.
 * A failure before the host starts prints a message and returns without serving anything.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Newtonsoft.Json;
using Serilog;

namespace ScannerWebRemoteControl {
    public static class Program {
        static Mutex runningMutex;
        public static HostingConfig HostingConfig { get; private set; }

        public static void Main(string[] args) {
            if (!StartRunningMutex()) {
                Console.WriteLine("ScannerWebServer instance already running!");
                return;
            }

            if (!InitializeHostingConfig()) {
                Console.WriteLine("Invalid configuration");
                return;
            }

            SelectLanguage();
            // The host listens only on this one URL.
            string[] urls = { HostingConfig.WebSiteUrl };
            BuildWebHost(args, urls).Run();
        }

        static bool StartRunningMutex() {
            // The Global prefix makes the mutex name machine-wide. notRunning is true only when
            // this call created the mutex. The static field keeps it referenced for the life of
            // the process. On Windows the mutex allows Everyone FullControl (MutexAcl); elsewhere
            // no access rules exist.
            bool notRunning;
            if (OperatingSystem.IsWindows()) {
                var mutexSecurity = new MutexSecurity();
                var rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                               MutexRights.FullControl,
                                               AccessControlType.Allow);
                mutexSecurity.AddAccessRule(rule);
                runningMutex = MutexAcl.Create(false, "Global\\ScannerWebServer", out notRunning, mutexSecurity);
            } else {
                runningMutex = new Mutex(false, "Global\\ScannerWebServer", out notRunning);
            }
            return notRunning;
        }

        static bool InitializeHostingConfig() {
            HostingConfig = new HostingConfig();
            String filename = Path.Combine(Defines.AppDataPath, "hostingConfig.json");
            // A missing file returns false, leaving a default HostingConfig whose null address
            // would be invalid anyway.
            if (!File.Exists(filename)) {
                return false;
            }

            string json = File.ReadAllText(filename);
            // Properties absent from the JSON keep their initializer defaults, port 8080 and
            // en-US.
            HostingConfig = JsonConvert.DeserializeObject<HostingConfig>(json);
            return HostingConfig.IsValidConfig;
        }

        static void SelectLanguage() {
            // A culture name that .NET does not recognize throws CultureNotFoundException here,
            // before the host starts.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(HostingConfig.Language);
        }

        public static IWebHost BuildWebHost(string[] args, string[] urls) {
            // The content root is the current working directory, so pages and static files resolve
            // relative to where the process was launched.
            return WebHost.CreateDefaultBuilder(args)
                          .UseKestrel()
                          .UseContentRoot(Directory.GetCurrentDirectory())
                          .UseStartup<Startup>()
                          .UseUrls(urls)
                          .Build();
        }
    }
}
