namespace RensaZa.PMS.Models {
    /// <summary>
    /// The outcome of a user's login; MainForm keeps one, null until somebody logs in.
    /// </summary>
    public class LoginResult {
    }
}
