using System.Web;

namespace FT.GenericBL
{
    /// <summary>
    /// Utility
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// True for a tablet's user agent: an iPad, an Android without "Mobile", or a "Tablet".
        /// </summary>
        public static bool IsTabletDevice()
        {
            string strUserAgent = HttpContext.Current.Request.UserAgent ?? "";
            return strUserAgent.Contains("iPad")
                || (strUserAgent.Contains("Android") && !strUserAgent.Contains("Mobile"))
                || strUserAgent.Contains("Tablet");
        }
    }
}
