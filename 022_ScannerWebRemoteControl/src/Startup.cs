/*
 * Configures the web application. It sets up file logging, opens the named pipe to the Nextimage
 * program with its command factory, and registers session, MVC with Razor Pages under /src/Pages,
 * and the SQLite settings context. The pipe and factory are created once and registered as
 * singletons, so every request shares the same pipe. Configure then migrates and seeds the
 * settings database before any request is served. It also orders the middleware so scan thumbnails
 * are filtered before they are served from the data folder.
 */
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;
using ScannerWebRemoteControl.Utilities;
using Serilog;
using Serilog.Events;
using INextimage.Pipes;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace ScannerWebRemoteControl {
    public class Startup {
        InterProcessPipe nextImagePipe;
        PipeCommandFactory commandFactory;

        public Startup(IConfiguration configuration) {
            // The file rolls at 1 MB and two files are kept. The Warning minimum level drops lower
            // events before the file sink sees them.
            string fname = Path.Combine(Defines.NextimageDataPath, "RemoteServer.log");
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Warning()
                .WriteTo.File(fname, restrictedToMinimumLevel: LogEventLevel.Verbose,
                              outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                              fileSizeLimitBytes: 1048576,
                              rollOnFileSizeLimit: true, shared: false, retainedFileCountLimit: 2)
                .CreateLogger();

            Log.Logger.Warning("--- Startup ---");
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services) {

            // One instance is handed both to the factory and to the container, so injected code
            // and factory-built commands use the same pipe.
            nextImagePipe = new InterProcessPipe("Nextimage");

            commandFactory = new PipeCommandFactory { Pipe = nextImagePipe };

            services.AddDistributedMemoryCache();
            services.AddSession(options => {
                // After one minute without requests the session data is gone, and SessionData.Load
                // falls back to its defaults.
                options.IdleTimeout = TimeSpan.FromMinutes(1);
                options.Cookie.HttpOnly = true;
                // IsEssential lets the session cookie be set even when cookie consent has not been
                // given.
                options.Cookie.IsEssential = true;
            });
            // Endpoint routing is off because UseMvcWithDefaultRoute in Configure does not work
            // with it enabled.
            services.AddMvc(options => options.EnableEndpointRouting = false)
                    .AddRazorPagesOptions(options => options.RootDirectory = "/src/Pages");
            // The migrations come from an older EF Core; their snapshot is taken as it stands.
            services.AddDbContext<SettingsContext>(options => options.UseSqlite(Defines.SqliteConn)
                    .ConfigureWarnings(w => w.Ignore(RelationalEventId.PendingModelChangesWarning)));
            services.AddSingleton<InterProcessPipe>(nextImagePipe);
            services.AddSingleton<PipeCommandFactory>(commandFactory);
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public static void Configure(IApplicationBuilder app, IHostingEnvironment env, ILoggerFactory loggerFactory) {
            loggerFactory.AddSerilog();
            // The settings store is created or brought up to date, with its one settings row.
            Directory.CreateDirectory(Defines.AppDataPath);
            using (var scope = app.ApplicationServices.CreateScope()) {
                var db = scope.ServiceProvider.GetRequiredService<SettingsContext>();
                // Migrate relies on the directory created above, since SQLite creates the database
                // file but not its folder.
                db.Database.Migrate();
                // A default row is added only when none exists, so saved settings survive
                // restarts.
                if (db.CurrentSettings() == null) {
                    db.Settings.Add(new Settings());
                    db.SaveChanges();
                }
            }
            if (env.IsDevelopment()) {
                app.UseDeveloperExceptionPage();
                app.UseHttpStatusCodeExceptionMiddleware();
            } else {
                app.UseHttpStatusCodeExceptionMiddleware();
                // Outside development, exceptions other than status-code ones are sent to the
                // /Error page.
                app.UseExceptionHandler("/Error");
            }

            // Files under wwwroot are served here, ahead of the thumbnail filter below.
            app.UseStaticFiles();
            app.Use(async (context, next) => {
                // Under /images/scans, only file names containing .thumb. (any case) pass. For
                // example, /images/scans/s1/p1.thumb.jpg continues, while /images/scans/s1/p1.jpg
                // gets a 404.
                if (context.Request.Path.StartsWithSegments(new Microsoft.AspNetCore.Http.PathString(ThumbnailHelper.RequestPath))) {
                    string name = Path.GetFileName(context.Request.Path.Value ?? string.Empty);
                    if (name.IndexOf(ThumbnailHelper.NameMarker, StringComparison.OrdinalIgnoreCase) < 0) {
                        context.Response.StatusCode = StatusCodes.Status404NotFound;
                        return;
                    }
                }
                await next();
            });
            // Maps /images/scans onto the whole Nextimage data folder, and only the filter above
            // narrows what can be fetched.
            app.UseStaticFiles(new StaticFileOptions {
                FileProvider = new PhysicalFileProvider(ThumbnailHelper.FilePath),
                RequestPath = new Microsoft.AspNetCore.Http.PathString(ThumbnailHelper.RequestPath)
            });
            // Session is registered before MVC so that pages can load and save SessionData.
            app.UseSession();
            app.UseMvcWithDefaultRoute();
        }
    }
}
