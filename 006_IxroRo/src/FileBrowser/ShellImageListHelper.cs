using System;
using System.Windows.Forms;
using IxroRo.PInvoke.User32;

namespace IxroRo.FileBrowser
{
    /// <summary>
    /// Hands the shell's system image list to a tree view or list view, so their items can use the
    /// shell icon indices that ShellImageList returns.
    /// </summary>
    public static class ShellImageListHelper
    {
        private const int TVM_SETIMAGELIST = 0x1100 + 9;
        private const int TVSIL_NORMAL = 0;
        private const int TVSIL_STATE = 2;
        private const int LVM_SETIMAGELIST = 0x1000 + 3;
        private const int LVSIL_NORMAL = 0;
        private const int LVSIL_SMALL = 1;

        public static void SetTreeViewImageList(TreeView treeView, ShellImageList imageList, bool forStateImages)
        {
            NativeMethods.SendMessage(treeView.Handle, TVM_SETIMAGELIST,
                new IntPtr(forStateImages ? TVSIL_STATE : TVSIL_NORMAL), imageList.Handle);
        }

        public static void SetListViewImageList(ListView listView, ShellImageList imageList, bool forLargeIcons)
        {
            NativeMethods.SendMessage(listView.Handle, LVM_SETIMAGELIST,
                new IntPtr(forLargeIcons ? LVSIL_NORMAL : LVSIL_SMALL), imageList.Handle);
        }
    }
}
