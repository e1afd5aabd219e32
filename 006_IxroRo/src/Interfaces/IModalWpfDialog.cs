using System;

namespace IxroRo.Interfaces
{
    /// <summary>
    /// A dialog window that opens modal over a WinForms owner given by its window handle.
    /// </summary>
    public interface IModalWpfDialog
    {
        bool? ShowDialog(IntPtr ownerHandle);
    }
}
