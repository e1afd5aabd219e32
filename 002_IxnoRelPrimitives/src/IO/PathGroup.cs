/*
 * Holds a user, an admin and a predefined folder path. When the paths are set, each non-empty
 * folder is created and PathsChanged is raised. A failure creating the user folder propagates. A
 * failure creating the admin or predefined folder is swallowed unless the process runs as
 * administrator, in which case it is rethrown before PathsChanged.
 */
using System;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;

namespace IxnoRel.Primitives.IO
{
    /// <summary>
    /// This class is supposed to be a helper to abstract handling system  
    /// and administrator paths and holds the according varables where needed. 
    /// </summary>
    public class PathGroup
    {
        /// <summary>
        /// This is a public delegate field rather than an event, so outside code can assign or
        /// invoke it. It is raised with this group as sender and null args.
        /// </summary>
        public EventHandler PathsChanged;

        public string User { get; private set; }

        public string Admin { get; private set; }

        public string Predefined { get; private set; }

        public static PathGroup Create(string user, string admin, string predefined)
        {
            var ret = new PathGroup();
            ret.PathsSet(user, admin, predefined);
            return ret;
        }

        public void PathsSet(string user, string admin, string predefined)
        {
            User = user;
            Admin = admin;
            Predefined = predefined;

            if (!string.IsNullOrEmpty(user))
                FileUtility.CreateFolder(user, true);

            try
            {
                if (!string.IsNullOrEmpty(admin))
                    FileUtility.CreateFolder(admin, true);

                if (!string.IsNullOrEmpty(predefined))
                    FileUtility.CreateFolder(predefined, true);
            }
            catch
            {
                if (SystemOptions.IsAdministrator.Value)
                    throw;
            }
            PathsChanged?.Invoke(this, null);
        }
    }
}
