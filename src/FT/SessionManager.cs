using System.Web;

namespace FT
{
    /// <summary>
    /// Reads what sign-in keeps in the session.
    /// </summary>
    public static class SessionManager
    {
        /// <summary>
        /// The session key under which sign-in keeps the User.
        /// </summary>
        public const string LoggedinUserKey = "LoggedinUser";

        /// <summary>
        /// The User that sign-in left in the session, or null when nobody is signed in.
        /// </summary>
        public static User GetLoggedinUser
        {
            get { return HttpContext.Current.Session[LoggedinUserKey] as User; }
        }
    }
}
