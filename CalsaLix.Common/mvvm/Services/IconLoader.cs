/*
 * Asks shell32 for the icon Windows shows for a path, converts the returned icon handle to a
 * frozen WPF bitmap and then frees the handle. The size argument only chooses between the small
 * and the large icon flag.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// Reads a file's icon from the Windows shell.
    /// </summary>
    [Export(typeof(IIconLoader))]
    public class IconLoader : IIconLoader
    {
        private const uint SHGFI_ICON = 0x000000100;
        private const uint SHGFI_LARGEICON = 0x000000000;
        private const uint SHGFI_SMALLICON = 0x000000001;

        /// <summary>
        /// Sequential layout and the Unicode charset match the SHGetFileInfo declaration, whose
        /// buffer size is passed as Marshal.SizeOf of this struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public ImageSource LoadIcon(string fullPath, IconSize size)
        {
            var info = new SHFILEINFO();
            uint flags = SHGFI_ICON | (size == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON);
            SHGetFileInfo(fullPath, 0, ref info, (uint)Marshal.SizeOf(info), flags);

            // A zero handle means the shell gave no icon, and the method returns null.
            if (info.hIcon == IntPtr.Zero)
            {
                return null;
            }

            try
            {
                BitmapSource icon = Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                icon.Freeze();
                return icon;
            }
            finally
            {
                // The handle is destroyed in finally, so it is released even if the conversion or
                // Freeze throws; freezing lets other threads use the bitmap.
                DestroyIcon(info.hIcon);
            }
        }
    }
}
