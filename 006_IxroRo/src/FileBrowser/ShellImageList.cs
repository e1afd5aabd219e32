/*
 * Wraps the system image list for one icon size and maps shell names to icon indexes in it. The
 * constructor requests both a COM interface and a raw handle for the same size. Handle exposes
 * that raw handle. IconIndex asks SHGetFileInfo for an index: names starting with "::" go through
 * the desktop folder's parser, and any other name is passed as a path. Dispose and the finalizer
 * share Dispose(bool).
 */
using System;
using System.Runtime.InteropServices;

namespace IxroRo.FileBrowser
{
	public class ShellImageList : IDisposable
	{
		private IxroRo.FileBrowser.Win32API.IImageList iImageList;
		private bool disposed = false;
		private IntPtr hIml = System.IntPtr.Zero;
		private ShellImageListSize imageListSize = ShellImageListSize.SmallIcons;
		
		// Constructor
		public ShellImageList(ShellImageListSize size)
		{
			imageListSize = size;
			Guid id = new Guid("46EB5926-582E-4017-9FDF-E8998DAA0950");
			// Both calls use the same size and interface id, so iImageList and hIml describe the
			// list of the caller's chosen size.
			Win32API.SHGetImageList((int)size, ref id, ref iImageList);
			Win32API.SHGetImageListHandle((int)size, ref id, ref hIml);
		}

		// Implementation of IDisposable interface
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		// Main dispose routine
		public virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				// The COM object is released only on an explicit Dispose; the finalizer path, with
				// disposing false, leaves it untouched.
				if (disposing)
				{
					if (iImageList != null)
					{
						Marshal.ReleaseComObject(iImageList);
					}
					iImageList = null;
				}
			}
			// Because the flag is set even when nothing was released, any later call does nothing.
			disposed = true;
		}

		// Destructor
		~ShellImageList()
		{
			Dispose(false);
		}

		// Get the handle of the ImageList
		public IntPtr Handle
		{
			get
			{
				return hIml;
			}
		}

		// Get the index of an icon in the ImageList
		public int IconIndex(string fileName)
		{
			IntPtr hImgSml;
			Win32API.SHFILEINFO shinfo = new Win32API.SHFILEINFO();
			UInt32 cbFileInfo = (UInt32)Marshal.SizeOf(shinfo.GetType());

			// A "::" name is a shell parsing name rather than a path. It is turned into a PIDL and
			// passed with SHGFI_PIDL.
			if(fileName.StartsWith("::"))
			{
				// Special ShellObject (e.g. My Computer)
				IntPtr pDesktopFolder;
				Win32API.SHGetDesktopFolder(out pDesktopFolder);
				IxroRo.FileBrowser.IShellFolder iShellF = (IxroRo.FileBrowser.IShellFolder)Marshal.GetTypedObjectForIUnknown(pDesktopFolder,typeof(IxroRo.FileBrowser.IShellFolder));
				IntPtr lpPIDLEAT = IntPtr.Zero;
				uint pchEaten = 0; // number of characters processed
				uint pdwAttributes = 0; // attributes result
				iShellF.ParseDisplayName(System.IntPtr.Zero, System.IntPtr.Zero ,fileName, ref pchEaten, out lpPIDLEAT, ref pdwAttributes);    
				Win32API.SHGetFileInfoConstants infoFlags =  Win32API.SHGetFileInfoConstants.SHGFI_SYSICONINDEX | Win32API.SHGetFileInfoConstants.SHGFI_PIDL;
				hImgSml = Win32API.SHGetFileInfo(lpPIDLEAT, 0,out shinfo,cbFileInfo, (uint)infoFlags);
				// The PIDL returned by ParseDisplayName is task-allocator memory, so it is freed
				// here once SHGetFileInfo has read it.
				Marshal.FreeCoTaskMem(lpPIDLEAT);
			}
			else
			{
				// Normal ShellObject
				Win32API.SHGetFileInfoConstants infoFlags =  Win32API.SHGetFileInfoConstants.SHGFI_SYSICONINDEX;
				int iAttribute = 0;
				// Only the path branch adds SHGFI_SMALLICON; the "::" branch never does.
				if(imageListSize == ShellImageListSize.SmallIcons)
				{
					infoFlags = infoFlags | Win32API.SHGetFileInfoConstants.SHGFI_SMALLICON;
				}
				 hImgSml = Win32API.SHGetFileInfo(fileName, iAttribute, out shinfo, cbFileInfo, (uint) infoFlags);
			}

			// A zero return from SHGetFileInfo is treated as failure, and index 0, the list's
			// first image, is used instead of shinfo.iIcon.
			if(hImgSml.Equals(System.IntPtr.Zero))
			{
				return 0;
			}
			else
			{
				return shinfo.iIcon;
			}
		}
	}
}
