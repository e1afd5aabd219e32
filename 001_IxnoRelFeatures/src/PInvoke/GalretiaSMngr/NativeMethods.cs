using System;
using System.Text;
using System.Runtime.InteropServices;

namespace IxnoRel.Features.PInvoke.GalretiaSMngr
{
    /// <summary>
    /// Обертка над функциями GalretiaSMngr.dll:
    /// GalretiaSMngrReadRegisteredSerialNumber, GalretiaSMngrReadRegisteredProduct
    /// -- серийный номер и имя продукта;
    /// GalretiaSMngrIsCheck, GalretiaSMngrCheck, GalretiaSMngrRegisterSerialNumber, GalretiaSMngrRegisterProduct
    /// -- проверка введённых данных и регистрация продукта;
    /// GalretiaSMngrDaysRunning, GalretiaSMngrIsDaysRunningActive
    /// -- ограничение по дням.
    /// </summary>
    internal static class NativeMethods
    {
        #region Read
        /// <summary>
        /// Возвращает серийный номер зарегистрированного экземпляра.
        /// </summary>
        /// <param name="buffer">Буфер для данных.</param>
        /// <param name="length">Длина данных.</param>
        /// <param name="id">Идентификатор.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrReadRegisteredSerialNumber ([MarshalAs(UnmanagedType.LPWStr)]  StringBuilder buffer, ref UIntPtr length, int id);

        /// <summary>
        /// Возвращает название зарегистрированного продукта.
        /// </summary>
        /// <param name="buffer">Буфер для данных.</param>
        /// <param name="length">Длина данных.</param>
        /// <param name="id">Идентификатор.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrReadRegisteredProduct ([MarshalAs(UnmanagedType.LPWStr)]  StringBuilder buffer, ref UIntPtr length, int id);
        #endregion

        #region Check

        /// <summary>
        /// Проверка серийного номера.
        /// </summary>
        /// <param name="hwnd">Дескриптор главного окна приложения.</param>
        /// <param name="id">Идентификатор.</param>
        /// <param name="serial">Серийный номер.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrIsCheck(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPWStr)]  string serial);

        /// <summary>
        /// Проверка продукта.
        /// </summary>
        /// <param name="sProduct">Продукт.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrCheck([MarshalAs(UnmanagedType.LPWStr)]  string sProduct);
        #endregion

        #region Register

        /// <summary>
        /// Регистрация серийного номера.
        /// </summary>
        /// <param name="hwnd">Дескриптор главного окна приложения.</param>
        /// <param name="id">Идентификатор.</param>
        /// <param name="serial">Серийный номер.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrRegisterSerialNumber(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPWStr)]  string serial);

        /// <summary>
        /// Регистрация продукта.
        /// </summary>
        /// <param name="hwnd">Дескриптор главного окна приложения.</param>
        /// <param name="id">Идентификатор.</param>
        /// <param name="product">Имя продукта.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrRegisterProduct(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPWStr)]  string product);
        #endregion

        #region Util

        /// <summary>
        /// Ограничение по дням.
        /// </summary>
        /// <param name="hwnd">Дескриптор главного окна приложения.</param>
        /// <param name="id">Идентификатор.</param>
        /// <param name="product">Имя продукта.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrDaysRunning(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPWStr)]  string product);

        /// <summary>
        /// Проверка активности ограничения по дням.
        /// </summary>
        /// <param name="product">Продукт.</param>
        [DllImport("GalretiaSMngr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GalretiaSMngrIsDaysRunningActive([MarshalAs(UnmanagedType.LPWStr)]  string product);
        #endregion
    }
}
