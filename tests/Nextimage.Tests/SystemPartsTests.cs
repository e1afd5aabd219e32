/*
 * Tests of OS and file system helpers: stored network logins, the browse tree, the external cloud
 * command tool and its upload queue, network adapters, system options, culture switching, file
 * name patterns, stored folders and file utilities. Each test works in its own GUID-named
 * temporary folder from NewFolder. Several tests change process-wide singletons and statics
 * (StoredConnections, UploadWorker, StoredFolderInfo, Command, SystemOptions, PathCounterTag), and
 * those that change a flag restore it in finally. WaitFor polls work that runs in the background.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using TELSALIA.Logic.IO.Cloud.BelmetorCloud;
using TELSALIA.Logic.IO.Cloud.UploadQueue;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.IO.FileSystem.Browse;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.OS.Setup;
using Xunit;

namespace Nextimage.Tests
{
    // 012 stored connections, 014 cloud tool and upload queue (through the contexcloud stand-in),
    // 015 network adapters and system options, 018 file system helpers and name patterns.
    [Collection("SystemParts")]
    public class SystemPartsTests
    {
        /// <summary>
        /// Creates and returns a new empty folder under the system temp path; the GUID keeps tests
        /// from seeing each other's files.
        /// </summary>
        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SystemPartsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Checks the condition before each timeout test and sleeps 100 ms between checks. It
        /// returns true as soon as the condition holds and false once more than seconds (30 by
        /// default) have passed, so a met condition always wins over the clock.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        // The cloud tool stand-in keeps its cloud in CONTEXCLOUD_ROOT; the program finds it under Qt.
        private static string UseCloud()
        {
            // Each call gives an empty cloud in a new folder. The variable is process-wide, so a
            // later call replaces it. The log goes into the cloud folder, and the root is returned
            // so tests can look at the uploaded files.
            string root = NewFolder();
            Environment.SetEnvironmentVariable("CONTEXCLOUD_ROOT", root);
            Command.OneExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Qt", "contexcloud.exe");
            Command.LogFile = Path.Combine(root, "cloud.log");
            return root;
        }

        // ---- 012 stored connections

        [Fact]
        public void StoredConnections_PermanentLoginIsSavedEncryptedAndReadBack()
        {
            string file = Path.Combine(NewFolder(), "StoredConnections.xml");
            var stored = new StoredConnectionInfo { Filename = file };
            // One permanent entry for a network share, with a user and password in clear form.
            stored.Permanent.Add(new ConnectionInfo { Path = @"\\server\scans", DecryptedUser = "scanuser", DecryptedPassword = "secret" });
            stored.Save();

            // The clear password must not appear in the saved file.
            Assert.DoesNotContain("secret", File.ReadAllText(file));
            // Setting Filename on the singleton loads that file.
            StoredConnections.Instance.Filename = file;
            Assert.Equal(new[] { @"\\server\scans" }, StoredConnections.Instance.Permanent);
            // Credentials are found regardless of the server name's case, and also for a deeper
            // path under the share with a trailing separator.
            Assert.True(StoredConnections.Instance.HasCredentials(@"\\SERVER\scans\2024\"));
            Assert.False(StoredConnections.Instance.HasCredentials(@"\\other\share"));
            // Reading the file again through Create decrypts the original password.
            Assert.Equal("secret", StoredConnectionInfo.Create(file).Permanent[0].DecryptedPassword);
        }

        [Fact]
        public void StoredConnections_UnreadableFileKeepsTheEntriesLoadedBefore()
        {
            string folder = NewFolder();
            string good = Path.Combine(folder, "good.xml");
            var stored = new StoredConnectionInfo { Filename = good };
            stored.Permanent.Add(new ConnectionInfo { Path = @"\\nas\in", DecryptedUser = "u", DecryptedPassword = "p" });
            stored.Save();
            StoredConnections.Instance.Filename = good;

            string broken = Path.Combine(folder, "broken.xml");
            File.WriteAllText(broken, "not xml");
            // Switching to a file that is not XML still changes Filename, but the entries loaded
            // from the good file are kept.
            StoredConnections.Instance.Filename = broken;

            Assert.Equal(broken, StoredConnections.Instance.Filename);
            Assert.Equal(new[] { @"\\nas\in" }, StoredConnections.Instance.Permanent);
        }

        [Fact]
        public void Browse_LocalFolderListsSubfoldersThenMatchingFiles()
        {
            string folder = NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "b"));
            Directory.CreateDirectory(Path.Combine(folder, "a"));
            // The uppercase extension has to match the lowercase filter, while the text file has
            // to be left out.
            File.WriteAllText(Path.Combine(folder, "scan.TIF"), "");
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
            var root = new RootNode(new BrowseSetup { ShowNetworkDrives = false, ExtensionFilter = "*.tif;*.pdf" });
            // Update returns a task that is not yet started; RunSynchronously runs it on this
            // thread.
            root.Update(-1).RunSynchronously();

            // From the drive that holds the folder, down one folder level at a time.
            BrowseNode node = root.LocalNode;
            node.Update(-1).RunSynchronously();
            // Of the local node's children, the one whose path is the longest prefix of the folder
            // is the drive that holds it.
            node = node.Children.Where(x => folder.StartsWith(x.FullPath)).OrderBy(x => x.FullPath.Length).Last();
            // The rest of the path is split into folder names; empty pieces, such as one left by a
            // leading separator, are skipped.
            foreach (string name in folder.Substring(node.FullPath.Length).Split(Path.DirectorySeparatorChar).Where(x => x != ""))
            {
                Assert.Equal(FileSystemResult.OK, Update(node));
                node = node.Children.Single(x => x.Name == name);
            }

            Assert.Equal(FileSystemResult.OK, Update(node));
            // Folders come first in name order (a before b, although b was made first), then the
            // matching file; notes.txt is filtered out.
            Assert.Equal(new[] { "a", "b", "scan.TIF" }, node.Children.Select(x => x.Name));
            Assert.IsType<FileNode>(node.Children[2]);
        }

        /// <summary>
        /// Runs a node's update on this thread and returns the task's result.
        /// </summary>
        private static FileSystemResult Update(BrowseNode node)
        {
            var update = node.Update(-1);
            update.RunSynchronously();
            return update.Result;
        }

        [Fact]
        public void DriveNode_TheTempFolderIsNoRemovableDrive()
        {
            // The drive root holding the temp folder must not count as removable.
            Assert.False(DriveNode.IsRemovableDrive(new DriveInfo(Path.GetPathRoot(Path.GetTempPath()))));
        }

        // ---- 014 cloud tool and upload queue

        [Fact]
        public void UploadQueue_FailedUploadWaitsForLoginThenLandsInTheCloudFolder()
        {
            string root = UseCloud();
            string folder = NewFolder();
            string page = Path.Combine(folder, "page 1.tif");
            File.WriteAllText(page, "image");
            // Logging out first makes the first upload attempt fail.
            Command.Logout(OneDestinationType.Dropbox, null);

            var worker = UploadWorker.Instance;
            try
            {
                worker.JobFile = Path.Combine(folder, "Queue.xml");
                // One job is queued for a cloud destination before the worker starts.
                worker.AddJob(OneDestinationType.Dropbox, page, true, null, 0, 0);
                worker.Start();

                // Not logged in: the tool refuses, and the worker waits for the user's choice.
                Assert.True(WaitFor(() => worker.InputNeeded));
                Assert.Equal(1, worker.JobCount);
                // The test logs in with the current job's destination and tenant, with no parent
                // window, then tells the worker to retry.
                Assert.Equal(ResultType.Success, Command.Login(IntPtr.Zero, worker.CurrentJob.Destination, worker.CurrentJob.Tenant));
                worker.UserSolution = UploadWorker.UserSolutionType.Retry;

                Assert.True(WaitFor(() => worker.JobCount == 0));
                // The upload arrives under the destination's folder in the cloud root with its
                // contents unchanged, and the source file is gone.
                Assert.Equal("image", File.ReadAllText(Path.Combine(root, "DROPBOX", "page 1.tif")));
                Assert.False(File.Exists(page));
            }
            finally
            {
                // The worker is stopped and the singleton dropped even when an assert fails, so a
                // later test gets a new worker.
                worker.Stop();
                UploadWorker.DisposeInstance();
            }
        }

        [Fact]
        public void UploadQueue_QueuedJobsSurviveARestart()
        {
            string file = Path.Combine(NewFolder(), "Queue.xml");
            UploadWorker.Instance.JobFile = file;
            // The job is only queued, not started, and then the singleton is disposed.
            UploadWorker.Instance.AddJob(OneDestinationType.Box, "/tmp/a.pdf", false, null, 0, 0);
            UploadWorker.DisposeInstance();

            // A new instance that reads the same job file finds the job again, so queued jobs are
            // stored in that file.
            UploadWorker.Instance.JobFile = file;
            Assert.Equal(1, UploadWorker.Instance.JobCount);
            UploadWorker.DisposeInstance();
        }

        [Fact]
        public void Command_PlmListsComeFromTheResultFileOnlyAfterLogin()
        {
            string root = UseCloud();
            // Folder names carry a name and a number: the workspace Parts with id 42 holds the
            // item Bolt with id 7, as the checks below read them.
            Directory.CreateDirectory(Path.Combine(root, "PLM", "acme", "Parts=42", "Bolt=7"));

            // Before login the list request fails with a token error and gives no list.
            var refused = Command.GetWorkspaces(OneDestinationType.AutodeskPlm360, "acme");
            Assert.Equal(ResultType.CannotRetrieveAuthenticationToken, refused.Item1);
            Assert.Null(refused.Item2);

            Assert.Equal(ResultType.Success, Command.LoginIfNecessary(IntPtr.Zero, OneDestinationType.AutodeskPlm360, "acme"));
            var workspaces = Command.GetWorkspaces(OneDestinationType.AutodeskPlm360, "acme");
            Assert.Equal(ResultType.Success, workspaces.Item1);
            Assert.Equal("Parts", workspaces.Item2.Single().Name);
            Assert.Equal(42, workspaces.Item2.Single().Id);
            // Items are listed by the workspace id taken from the folder name.
            var items = Command.GetItems(OneDestinationType.AutodeskPlm360, "acme", 42);
            Assert.Equal(7, items.Item2.Single().Id);

            Assert.Equal(ResultType.Success, Command.Logout(OneDestinationType.AutodeskPlm360, "acme"));
            // After logout the login check no longer succeeds.
            Assert.NotEqual(ResultType.Success, Command.CheckLogin(OneDestinationType.AutodeskPlm360, "acme"));
        }

        [Fact]
        public void Command_MissingToolIsReportedAsException()
        {
            // With no program at this path, starting the tool fails and is reported as a result
            // code rather than thrown.
            Command.OneExe = Path.Combine(NewFolder(), "missing.exe");
            Assert.Equal(ResultType.ExceptionWhileRunningProcess, Command.CheckLogin(OneDestinationType.Dropbox, null));
        }

        // ---- 015 network adapters and system options

        [Fact]
        public void NetworkSetup_ListsTheEthernetAdaptersOfThisMachine()
        {
            var adapters = NetworkSetup.GetAdapters();

            var ethernet = NetworkInterface.GetAllNetworkInterfaces().Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet).ToList();
            // The adapter list holds exactly the machine's Ethernet interfaces, each with an IP
            // address; an adapter is enabled exactly when some Ethernet interface is up.
            Assert.Equal(ethernet.Count, adapters.Count);
            Assert.All(adapters, x => Assert.NotNull(x.IPAddress));
            Assert.Equal(ethernet.Any(x => x.OperationalStatus == OperationalStatus.Up), adapters.Any(x => x.NetEnabled));
        }

        [Fact]
        public void AdapterInfo_DhcpAdaptersCompareByIndexOnly()
        {
            var a = new AdapterInfo { InterfaceIndex = 3, DHCP = true, IPAddress = "169.254.1.2" };
            var b = new AdapterInfo { InterfaceIndex = 3, DHCP = true, IPAddress = "10.0.0.5" };
            Assert.True(a.Identical(b));
            Assert.True(a.IsDirectNetwork);
            Assert.False(b.IsDirectNetwork);

            // Without DHCP the addresses count too, and the two adapters differ.
            a.DHCP = b.DHCP = false;
            Assert.False(a.Identical(b));
        }

        [Fact]
        public void SystemOptions_EmbeddedEditionIsOnlySimulatedOnThisSystem()
        {
            // This machine is no embedded OS, so the edition flag can only switch between
            // simulated embedded and desktop mode.
            Assert.False(SystemOptions.IsEmbeddedOS);
            bool edition = SystemOptions.IsEmbeddedEdition;
            try
            {
                SystemOptions.IsEmbeddedEdition = true;
                Assert.Equal(SystemOptions.ModeEnum.SimulateEmbedded, SystemOptions.Mode);
                SystemOptions.IsEmbeddedEdition = false;
                Assert.Equal(SystemOptions.ModeEnum.Desktop, SystemOptions.Mode);
            }
            finally
            {
                SystemOptions.IsEmbeddedEdition = edition;
            }
        }

        [Fact]
        public void Culture_AsNeutralWritesInvariantNumbersAndRestoresTheCulture()
        {
            var thread = Thread.CurrentThread;
            var culture = thread.CurrentCulture;
            try
            {
                // German formatting would write 1,5, so the dot shows that AsNeutral ran the code
                // under invariant numbers.
                thread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("1.5", Culture.AsNeutral(() => 1.5.ToString()));
                // An exception inside AsNeutral is passed through, and the German culture is back
                // afterwards.
                Assert.Throws<InvalidOperationException>(() => Culture.AsNeutral(() => { throw new InvalidOperationException(); }));
                Assert.Equal("de-DE", thread.CurrentCulture.Name);
            }
            finally
            {
                thread.CurrentCulture = culture;
            }
        }

        // ---- 018 file system helpers, stored folders and name patterns

        [Fact]
        public void PathTags_CounterContinuesAfterTheFilesInTheFolder()
        {
            string folder = NewFolder();
            // The highest existing number in the folder is 5, so the counter continues from there.
            File.WriteAllText(Path.Combine(folder, "scan005.tif"), "");
            bool batch = PathCounterTag.Batch;
            try
            {
                PathCounterTag.Batch = false;
                // The three-digit counter tag asks for three names: scan006, scan007 and scan008.
                var names = PathTags.FormatString(Path.Combine(folder, "scan<001>.tif"), 3);
                Assert.Equal(new[] { "scan006.tif", "scan007.tif", "scan008.tif" }, names.Select(Path.GetFileName));

                // In batch mode the numbers go on from the batch count, which the caller moves on.
                PathCounterTag.Batch = true;
                // In batch mode the folder is ignored: a batch count of 20 gives 021, and
                // FormatString leaves the count at 20.
                PathCounterTag.BatchCount = 20;
                Assert.Equal("scan021.tif", Path.GetFileName(PathTags.FormatString(Path.Combine(folder, "scan<001>.tif"), 2)[0]));
                Assert.Equal(20, PathCounterTag.BatchCount);
            }
            finally
            {
                PathCounterTag.Batch = batch;
            }
        }

        [Fact]
        public void PathTags_RejectsCountersOutsideTheFileName()
        {
            string folder = NewFolder();
            // A counter in a folder part is refused, as is a second counter in one name; a yyyy
            // tag in the folder with one counter in the name is accepted.
            Assert.False(PathTags.IsFormatValid(Path.Combine(folder, "<01>", "scan.tif")));
            Assert.False(PathTags.IsFormatValid(Path.Combine(folder, "a<01>b<02>.tif")));
            Assert.True(PathTags.IsFormatValid(Path.Combine(folder, "<yyyy>", "scan<01>.tif")));
            // Formatting the two-counter pattern throws instead of returning names.
            Assert.Throws<PathTagsException>(() => PathTags.FormatString(Path.Combine(folder, "a<01>b<02>.tif"), 1));
        }

        [Fact]
        public void StoredFolderInfo_FoldersAreStoredOnceAndReadBack()
        {
            string file = Path.Combine(NewFolder(), "Program Settings", "StoredFolders.xml");
            // The Program Settings subfolder does not exist yet; the instance is created over a
            // file path inside it.
            StoredFolderInfo.CreateInstance(file);
            StoredFolderInfo.Instance.Add(@"\\nas\scans", false);
            // The second add differs only by case and is kept as one entry that takes the network
            // flag, while the first spelling stays.
            StoredFolderInfo.Instance.Add(@"\\NAS\scans", true);
            StoredFolderInfo.Instance.Add("/home/scans", false);
            StoredFolderInfo.Instance.Remove("/home/scans");

            // Creating the instance again reads the file back, leaving one entry.
            StoredFolderInfo.CreateInstance(file);
            var folder = StoredFolderInfo.Instance.FolderInfo.Single();
            Assert.Equal(@"\\nas\scans", folder.Path);
            Assert.True(folder.StoredNetwork);
        }

        [Fact]
        public void FileUtility_CleanFolderEmptiesButKeepsTheFolder()
        {
            string folder = NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "a.tmp"), "");
            File.WriteAllText(Path.Combine(folder, "b.tmp"), "");

            // CleanFolder removes files and subfolders alike, returns true, and keeps the folder
            // itself.
            Assert.True(FileUtility.CleanFolder(folder));
            Assert.True(Directory.Exists(folder));
            Assert.Empty(Directory.GetFileSystemEntries(folder));
            // Moving a file that is not there returns false; a name with a null character is not a
            // legal file name.
            Assert.False(FileUtility.MoveFile(Path.Combine(folder, "missing"), Path.Combine(folder, "x"), true));
            Assert.False(FileUtility.IsLegalFileName(folder + Path.DirectorySeparatorChar + "a\0b.tif"));
        }
    }
}
