/*
 * Describes how users are authenticated: a flag enum choosing database login, domain login or
 * both, and a provider configured with server, path, domain index and user stores that
 * authenticates a user or changes a password for a given customer number.
 */
using System;
using System.Security.Principal;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public enum AuthenticationMode
    {
        Unspecified=0x0,

        OnlyDb = 0x1,        
        Domain = 0x2,

        /// <summary>
        /// Mixed is 0x3, so testing (mode &amp; Domain) != 0 is true for both Domain and Mixed.
        /// </summary>
        Mixed = ( OnlyDb | Domain )
    }

    public interface IAuthenticationProvider
    {
        AuthenticationMode Mode
        {
            get;
            set;
        }
        
        string Path
        {
            get;
            set;
        }

        String Server
        {
            get;
            set;
        }

        Int32 DomainIndex
        {
            get;
            set;
        }

        IUserProvider UserProvider
        {
            get;
            set;
        }

        IUserWriter UserWriter
        {
            get;
            set;
        }

        /// <summary>
        /// The mode defaults to Unspecified, which has no bits set.
        /// </summary>
        IIdentity Authenticate(String user, String password, Int32 customerNumber, AuthenticationMode mode = AuthenticationMode.Unspecified);

        void ChangePassword(String user, String oldPassword, String newPassword, Int32 customerNumber, AuthenticationMode mode = AuthenticationMode.Unspecified);
    }
}
