namespace FT
{
    /// <summary>
    /// The signed-in user, kept in the session by sign-in.
    /// </summary>
    public class User
    {
        public string UserCode { get; set; }
        public UserInfo UserInfo { get; set; }
    }

    /// <summary>
    /// The user's settings, among them the connection string of the transaction database.
    /// </summary>
    public class UserInfo
    {
        public string OCTransactionDBConString { get; set; }
    }
}
