// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nobody is logged in, and a login is cancelled,
// as when the user closes Facebook's dialog.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { }

    public interface ILoginResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public static class FB
    {
        public static bool IsLoggedIn { get { return false; } }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null) callback(new CancelledLogin());
        }

        public static void LogOut() { }

        sealed class CancelledLogin : ILoginResult { }
    }
}
