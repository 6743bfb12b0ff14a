using System.Web.UI;

namespace FT
{
    /// <summary>
    /// BaseUC: the base of the site's user controls.
    /// </summary>
    public class BaseUC : UserControl
    {
    }
}
