// Stand-in for the cloud command-line tool ("contexcloud.exe") that part 014 starts. The real tool
// logs in to Dropbox, Google Drive, OneDrive, Box or Autodesk PLM 360 and uploads files; this one
// keeps everything in a local folder: the folder named by CONTEXCLOUD_ROOT, else "cloud" beside the exe.
//   <root>\logins.txt                      one "TYPE tenant" line per login
//   <root>\<TYPE>\                         uploads for DROPBOX, GOOGLE, MICROSOFT, BOX
//   <root>\PLM\<tenant>\<Name>=<Id>\<Name>=<Id>\   PLM workspaces, their items and the uploads in them
// It takes the "key=value" arguments 014 writes and exits with the codes 014 reads (7 = success).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ContexCloud
{
    public static class Program
    {
        private const int Success = 7;
        private const int NotEnoughArguments = 101;
        private const int CannotRetrieveAuthenticationToken = 102;
        private const int TypeArgumentNotValid = 103;
        private const int FunctionArgumentNotValid = 104;
        private const int FunctionNotAvailableForThisType = 108;
        private const int CannotRetrieveItemsWithoutSpecifyingWorkspace = 109;
        private const int CannotUploadToPlmWithoutSpecifyingWorkspace = 110;
        private const int CannotUploadToPlmWithoutSpecifyingItem = 111;
        private const int NoUploadFileSpecified = 112;
        private const int NoTenantSpecified = 113;
        private const int CouldNotRemoveAuthentication = 114;
        private const int CannotOpenUploadFile = 801;
        private const int CannotUploadFile = 802;
        private const int NoWorkspaceAvailable = 1010;
        private const int CouldNotOpenResultFileForWriting = 1011;
        private const int CannotUploadToThatPlmWorkspace = 10000;

        private static readonly string[] types = { "DROPBOX", "GOOGLE", "MICROSOFT", "BOX", "PLM" };

        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var arg in args)
            {
                int split = arg.IndexOf('=');
                if (split > 0)
                    options[arg.Substring(0, split)] = arg.Substring(split + 1).Trim('"');
            }

            int result = Run(options);

            string logFile;
            if (options.TryGetValue("logfile", out logFile) && logFile != "")
                File.AppendAllText(logFile, string.Format("{0:s} {1} -> {2}{3}", DateTime.Now, string.Join(" ", args), result, Environment.NewLine));

            return result;
        }

        private static int Run(Dictionary<string, string> options)
        {
            string function, type;
            if (!options.TryGetValue("function", out function) || !options.TryGetValue("type", out type))
                return NotEnoughArguments;
            if (!types.Contains(type))
                return TypeArgumentNotValid;

            string tenant = Get(options, "plmtenant");
            bool plm = type == "PLM";
            if (plm && tenant == "")
                return NoTenantSpecified;

            string root = Environment.GetEnvironmentVariable("CONTEXCLOUD_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud");
            Directory.CreateDirectory(root);

            string loginFile = Path.Combine(root, "logins.txt");
            var logins = File.Exists(loginFile) ? File.ReadAllLines(loginFile).ToList() : new List<string>();
            string login = type + " " + tenant;

            switch (function)
            {
                case "AUTHENTICATE":
                    if (!logins.Contains(login))
                        File.AppendAllText(loginFile, login + Environment.NewLine);
                    return Success;

                case "CHECKAUTHENTICATION":
                    return logins.Contains(login) ? Success : CannotRetrieveAuthenticationToken;

                case "REMOVEAUTHENTICATION":
                    if (!logins.Remove(login))
                        return CouldNotRemoveAuthentication;
                    File.WriteAllLines(loginFile, logins);
                    return Success;

                case "UPLOAD":
                    return Upload(options, root, plm ? Path.Combine(root, type, tenant) : Path.Combine(root, type), plm, logins.Contains(login));

                case "PLMWORKSPACES":
                case "PLMITEMS":
                    if (!plm)
                        return FunctionNotAvailableForThisType;
                    if (!logins.Contains(login))
                        return CannotRetrieveAuthenticationToken;
                    return List(options, Path.Combine(root, type, tenant), function == "PLMITEMS");

                default:
                    return FunctionArgumentNotValid;
            }
        }

        private static int Upload(Dictionary<string, string> options, string root, string folder, bool plm, bool loggedIn)
        {
            string file = Get(options, "uploadfile");
            if (file == "")
                return NoUploadFileSpecified;

            if (plm)
            {
                string workspace = Get(options, "upload2plmworkspace"), item = Get(options, "upload2plmitem");
                if (workspace == "")
                    return CannotUploadToPlmWithoutSpecifyingWorkspace;
                if (item == "")
                    return CannotUploadToPlmWithoutSpecifyingItem;
                folder = FindEntry(folder, workspace);
                if (folder != null)
                    folder = FindEntry(folder, item);
                if (folder == null)
                    return CannotUploadToThatPlmWorkspace;
            }

            if (!loggedIn)
                return CannotRetrieveAuthenticationToken;
            if (!File.Exists(file))
                return CannotOpenUploadFile;

            try
            {
                Directory.CreateDirectory(folder);
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
                return Success;
            }
            catch (Exception)
            {
                return CannotUploadFile;
            }
        }

        private static int List(Dictionary<string, string> options, string folder, bool items)
        {
            if (items)
            {
                string workspace = Get(options, "search4itemsinplmworkspace");
                if (workspace == "")
                    return CannotRetrieveItemsWithoutSpecifyingWorkspace;
                folder = FindEntry(folder, workspace);
                if (folder == null)
                    return CannotUploadToThatPlmWorkspace;
            }
            else if (!Directory.Exists(folder) || Directory.GetDirectories(folder).Length == 0)
                return NoWorkspaceAvailable;

            var lines = Directory.Exists(folder) ? Directory.GetDirectories(folder).Select(Path.GetFileName).ToList() : new List<string>();
            try
            {
                File.WriteAllLines(Get(options, "resultfile"), lines);
                return Success;
            }
            catch (Exception)
            {
                return CouldNotOpenResultFileForWriting;
            }
        }

        /// <summary>The sub folder "Name=Id" of a workspace or item with the given id, or null.</summary>
        private static string FindEntry(string folder, string id)
        {
            if (!Directory.Exists(folder))
                return null;
            return Directory.GetDirectories(folder).FirstOrDefault(x => x.EndsWith("=" + id));
        }

        private static string Get(Dictionary<string, string> options, string key)
        {
            string value;
            return options.TryGetValue(key, out value) ? value : "";
        }
    }
}
