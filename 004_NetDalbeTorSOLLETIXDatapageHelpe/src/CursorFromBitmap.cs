/*
 * Builds a WPF Cursor from a System.Drawing bitmap. The bitmap becomes a native icon handle owned
 * by this SafeHandle, CursorInteropHelper wraps that handle, and the icon is destroyed with
 * DestroyIcon when the handle is released.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Media;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class CursorFromBitmap : System.Runtime.InteropServices.SafeHandle
    {
        [DllImport("user32")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public static System.Windows.Input.Cursor CreateCursor(System.Drawing.Bitmap cursorBitmap)
        {
            CursorFromBitmap cfBitmap = new CursorFromBitmap(cursorBitmap);
            return System.Windows.Interop.CursorInteropHelper.Create(cfBitmap);
        }

        /// <summary>
        /// GetHicon creates a new native icon that must be freed. The value -1 marks "no handle",
        /// and ownsHandle true lets ReleaseHandle free the icon.
        /// </summary>
        protected CursorFromBitmap(System.Drawing.Bitmap cursorBitmap)
            : base(new IntPtr(-1), true)
        {
            handle = cursorBitmap.GetHicon();
        }


        protected override bool ReleaseHandle()
        {
            bool success = DestroyIcon(handle);
            handle = new IntPtr(-1);
            return success;
        }

        public override bool IsInvalid
        {
            get { return handle == new IntPtr(-1); }
        }
    }
}
