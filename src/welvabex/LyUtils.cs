namespace welvabex
{
    internal class LyUtils
    {
        /// <summary>
        /// Native code builds a managed string through this delegate.
        /// </summary>
        internal delegate string CreateStringDelegate(string str);
    }
}
