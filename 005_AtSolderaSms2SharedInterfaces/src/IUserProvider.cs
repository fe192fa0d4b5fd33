/*
 * Credential contracts. A provider looks up a user's name, two passwords and customer number by
 * user name, and a writer changes both passwords for a user.
 */
using At.Soldera.Sms2.Shared.Utils.Security;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IUserData
    {
        string UserName { get; }
        string Password { get; }
        string Password2 { get; }
        int CustomerNumber { get; }
    }

    public interface IUserProvider
    {
        IUserData GetUserCredentials(string username);
    }

    public interface IUserWriter
    {
        void ChangePassword(string user, string password, string password2);
    }
}
