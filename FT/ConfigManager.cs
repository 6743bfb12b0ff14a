using System;
using System.Collections.Generic;
using System.Configuration;

namespace FT.TradingBL
{
    /// <summary>
    /// ConfigManager: the trading settings of Web.config's appSettings.
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// "ON" or "OFF": whether the SOR columns are shown.
        /// </summary>
        public static string CONST_SOR_ALLOWED
        {
            get { return ConfigurationManager.AppSettings["CONST_SOR_ALLOWED"]; }
        }
    }
}

namespace FT.GenericBL
{
    /// <summary>
    /// GenericConfigManager: the site's generic settings of Web.config's appSettings.
    /// </summary>
    public static class GenericConfigManager
    {
        /// <summary>
        /// "ON" or "OFF": whether ErrorLog writes the stack trace.
        /// </summary>
        public static string EXCEPTION_STACKTRACE_STATUS
        {
            get { return ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]; }
        }

        /// <summary>
        /// The manager versions of the integrated 10x list (a comma list in appSettings), as keys.
        /// Read once: a change of Web.config restarts the site.
        /// </summary>
        public static readonly Dictionary<string, string> MANAGER_VERSION_INTEGRATED_10X_LIST = LoadVersionList();

        private static Dictionary<string, string> LoadVersionList()
        {
            Dictionary<string, string> dictVersions = new Dictionary<string, string>();
            string strVersions = ConfigurationManager.AppSettings["MANAGER_VERSION_INTEGRATED_10X_LIST"] ?? "";
            foreach (string strVersion in strVersions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                dictVersions[strVersion.Trim()] = strVersion.Trim();
            }
            return dictVersions;
        }
    }
}
