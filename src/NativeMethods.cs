using System;
using System.Runtime.InteropServices;

namespace De.DorraRo {
    /// <summary>
    /// Native calls of the library.
    /// </summary>
    internal static class NativeMethods {
        /// <summary>
        /// Deletes a GDI object, such as the HBITMAP made by <c>Bitmap.GetHbitmap</c>.
        /// </summary>
        /// <param name="hObject"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }
}
