/*
 * Sends mail through Simple MAPI. Send writes each attachment into a native array of MapiFileDesc
 * records, points a MapiMessage at that array and calls MAPISendMail with the logon and dialog
 * flags, so the mail client shows its own window. The records and their block are destroyed and
 * freed in finally, whether the call succeeds, fails or throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalretiaLog;

namespace TELSALIA.Logic.IO.Email
{
    /// <summary>
    /// Hands a mail with attachments to the default mail client through Simple MAPI
    /// (MAPISendMail); the client's window lets the user address and send it.
    /// </summary>
    public static class MAPI
    {
        /// <summary>
        /// A null Attachments list is treated by Send as no attachments.
        /// </summary>
        public class Setup
        {
            public List<string> Attachments { get; set; }
            public string Subject { get; set; }
            public string Body { get; set; }
        }

        /// <summary>
        /// MAPI_LOGON_UI lets the provider prompt for a logon, and MAPI_DIALOG shows the compose
        /// window; Send passes both together.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int SUCCESS_SUCCESS = 0;
        private const int MAPI_USER_ABORT = 1;

        /// <summary>
        /// Declared as a class so the marshaller passes it by reference to MAPISendMail; the fields
        /// follow the native field order and strings are marshalled as ANSI.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            /// <summary>
            /// Position -1 asks the client not to place the attachment inside the body text.
            /// </summary>
            public int position = -1;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Returns false when no mail client took the mail (no MAPI on this system, or its error);
        /// the user closing the client's window counts as handled.
        /// </summary>
        public static bool Send(Setup setup)
        {
            var files = setup.Attachments ?? new List<string>();
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            // One block holds all the records back to back; for example, three files take 3 × size
            // bytes. With no attachments nothing is allocated and the message's files pointer
            // stays IntPtr.Zero.
            IntPtr buffer = files.Count > 0 ? Marshal.AllocHGlobal(size * files.Count) : IntPtr.Zero;
            try
            {
                for (int i = 0; i < files.Count; i++)
                {
                    var desc = new MapiFileDesc { path = files[i], name = System.IO.Path.GetFileName(files[i]) };
                    // false: the block comes fresh from AllocHGlobal, so there is no old content
                    // to free before writing.
                    Marshal.StructureToPtr(desc, new IntPtr(buffer.ToInt64() + i * size), false);
                }
                var message = new MapiMessage { subject = setup.Subject, noteText = setup.Body, fileCount = files.Count, files = buffer };
                // The session and window handles are zero, so MAPI opens a temporary session and
                // the dialog has no owner window.
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                if (result != SUCCESS_SUCCESS && result != MAPI_USER_ABORT)
                    Log.WriteLine(Log.Level.Error, "MAPISendMail failed: " + result);
                return result == SUCCESS_SUCCESS || result == MAPI_USER_ABORT;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                Log.WriteLine(Log.Level.Error, "No MAPI mail client: " + ex.Message);
                return false;
            }
            finally
            {
                // Frees the strings that StructureToPtr marshalled into each record, before the
                // block itself is released.
                for (int i = 0; i < files.Count; i++)
                    Marshal.DestroyStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(MapiFileDesc));
                if (buffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
