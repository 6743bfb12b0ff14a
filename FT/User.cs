using System.Web;

namespace FT
{
    /// <summary>
    /// User: the signed-in trader.
    /// </summary>
    public class User
    {
        public string UserCode { get; set; }
        public string ManagerVersion { get; set; }
        public UserInfo UserInfo { get; set; }
    }

    /// <summary>
    /// UserInfo: the user's database connection strings.
    /// </summary>
    public class UserInfo
    {
        public string OCProfileDBConString { get; set; }
        public string OCTransactionDBConString { get; set; }
    }

    /// <summary>
    /// SessionManager: the signed-in User held in the session.
    /// </summary>
    public static class SessionManager
    {
        public const string C_S_LOGGEDIN_USER = "LoggedinUser";

        /// <summary>
        /// The signed-in User, null when nobody signed in.
        /// </summary>
        public static User GetLoggedinUser
        {
            get
            {
                return HttpContext.Current.Session[C_S_LOGGEDIN_USER] as User;
            }
        }
    }
}
