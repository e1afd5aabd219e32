// Stand-in for the Interop.Shell32 assembly that Visual Studio generates from shell32.dll's type
// library ("Microsoft Shell Controls and Automation"). It reaches the same Windows COM object
// (Shell.Application) through late-bound IDispatch calls by member name, with only the members the
// file browser calls. Windows only: on other systems creating a Shell throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Shell32
{
    internal static class ComCall
    {
        public static object Get(object target, string name)
        {
            return target.GetType().InvokeMember(name, BindingFlags.GetProperty, null, target, null);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, target, args);
        }
    }

    public class Shell
    {
        private readonly object shell;

        public Shell()
        {
            Type type = Type.GetTypeFromProgID("Shell.Application", true);
            shell = Activator.CreateInstance(type);
        }

        /// <summary>
        /// vDir is a path or a special-folder number; null when the shell knows no such folder.
        /// </summary>
        public Folder NameSpace(object vDir)
        {
            // Enum values are passed as their number, as the shell expects.
            if (vDir is Enum) vDir = Convert.ToInt32(vDir);
            return Folder.Wrap(ComCall.Call(shell, "NameSpace", vDir));
        }
    }

    public class Folder
    {
        private readonly object folder;

        private Folder(object folder)
        {
            this.folder = folder;
        }

        internal static Folder Wrap(object folder)
        {
            return folder == null ? null : new Folder(folder);
        }

        public string Title => (string)ComCall.Get(folder, "Title");

        public Folder ParentFolder => Wrap(ComCall.Get(folder, "ParentFolder"));

        public FolderItems Items()
        {
            return new FolderItems(ComCall.Call(folder, "Items"));
        }
    }

    public class FolderItems : IEnumerable<FolderItem>
    {
        private readonly object items;

        internal FolderItems(object items)
        {
            this.items = items;
        }

        public int Count => Convert.ToInt32(ComCall.Get(items, "Count"));

        public FolderItem Item(int index)
        {
            return new FolderItem(ComCall.Call(items, "Item", index));
        }

        public IEnumerator<FolderItem> GetEnumerator()
        {
            int count = Count;
            for (int i = 0; i < count; i++)
                yield return Item(i);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class FolderItem
    {
        private readonly object item;

        internal FolderItem(object item)
        {
            this.item = item;
        }

        public string Name => (string)ComCall.Get(item, "Name");

        public string Path => (string)ComCall.Get(item, "Path");

        public bool IsFolder => (bool)ComCall.Get(item, "IsFolder");

        public bool IsFileSystem => (bool)ComCall.Get(item, "IsFileSystem");

        /// <summary>
        /// The folder this item stands for, as a Folder.
        /// </summary>
        public object GetFolder => Folder.Wrap(ComCall.Get(item, "GetFolder"));
    }
}
