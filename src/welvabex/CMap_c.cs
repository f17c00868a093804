/*
 * P/Invoke bindings to native welvabex for a string-to-string map held as an opaque IntPtr handle,
 * which init returns and setValue and cleanup take.
 */
using System;
using System.Runtime.InteropServices;

namespace welvabex
{
    internal class CMap_c
    {
        [DllImport("welvabex")]
        internal static extern IntPtr welvabex_cmap_init_str_str();

        [DllImport("welvabex")]
        internal static extern void welvabex_cmap_setValue_str_str(IntPtr cmap, String key, String value);

        [DllImport("welvabex")]
        internal static extern void welvabex_cmap_cleanup(IntPtr cmap);
    }
}
