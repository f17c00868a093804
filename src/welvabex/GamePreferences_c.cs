/*
 * P/Invoke bindings to the native welvabex library for int, float and string game preferences
 * looked up by key. Getters take a default value alongside the key. Setters and deleteKey take a
 * flush flag, and flush can also be called on its own.
 */
using System.Runtime.InteropServices;

namespace welvabex
{
	internal class GamePreferences_c	
	{
        [DllImport("welvabex")]
		internal static extern int Welvabex_GamePreferences_getInt(string key, int defaultValue);

        [DllImport("welvabex")]
		internal static extern void Welvabex_GamePreferences_setInt(string key, int value, bool flush);

        [DllImport("welvabex")]
		internal static extern float Welvabex_GamePreferences_getFloat(string key, float defaultValue);

        [DllImport("welvabex")]
		internal static extern void Welvabex_GamePreferences_setFloat(string key, float value, bool flush);

        /// <summary>
        /// Unlike the other getters, this one also takes a LyUtils.CreateStringDelegate, which is
        /// handed to the native call.
        /// </summary>
        [DllImport("welvabex")]
		internal static extern string Welvabex_GamePreferences_getString(string key, string defaultValue, LyUtils.CreateStringDelegate stringDelegate);

        [DllImport("welvabex")]
		internal static extern void Welvabex_GamePreferences_setString(string key, string value, bool flush);

        [DllImport("welvabex")]
		internal static extern void Welvabex_GamePreferences_flush();

        [DllImport("welvabex")]
		internal static extern bool Welvabex_GamePreferences_hasKey(string key);

        [DllImport("welvabex")]
		internal static extern void Welvabex_GamePreferences_deleteKey(string key, bool flush);
	}
}
