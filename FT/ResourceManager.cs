using System.Web;

namespace FT.GenericBL
{
    /// <summary>
    /// ResourceManager: names as the current UI culture shows them.
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// The name from the site's global resources (App_GlobalResources/Names.resx and its
        /// cultures), the name itself where none holds it.
        /// </summary>
        public static string GetCultureSpecificNames(string strName)
        {
            try
            {
                object objName = HttpContext.GetGlobalResourceObject("Names", strName);
                return objName == null ? strName : objName.ToString();
            }
            catch
            {
                return strName;
            }
        }
    }
}
