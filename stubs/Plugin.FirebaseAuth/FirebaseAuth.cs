// Stand-in for Plugin.FirebaseAuth (not served by any registry here): signs the given account in and out, checking nothing.
using System;
using System.Threading.Tasks;

namespace Plugin.FirebaseAuth
{
    public static class CrossFirebaseAuth
    {
        public static FirebaseAuth Current { get; } = new FirebaseAuth();
    }

    public class FirebaseAuth
    {
        internal FirebaseAuth()
        {
        }

        public IAuth Instance { get; } = new Auth();

        public PhoneAuthProvider PhoneAuthProvider { get; } = new PhoneAuthProvider();
    }

    public interface IUser
    {
    }

    public interface IAuthCredential
    {
    }

    public interface IAuthResult
    {
        IUser User { get; }
    }

    /// <summary>
    /// Every sign-in succeeds and makes its account the current user.
    /// </summary>
    public interface IAuth
    {
        /// <summary>
        /// Null while signed out.
        /// </summary>
        IUser CurrentUser { get; }

        Task<IAuthResult> SignInAnonymouslyAsync();

        Task<IAuthResult> SignInWithCredentialAsync(IAuthCredential credential);

        Task<IAuthResult> SignInWithCustomTokenAsync(string token);

        Task<IAuthResult> SignInWithEmailAndPasswordAsync(string email, string password);

        Task<IAuthResult> SignInWithEmailLinkAsync(string email, string link);

        Task<IAuthResult> CreateUserWithEmailAndPasswordAsync(string email, string password);

        void SignOut();
    }

    public class PhoneNumberVerificationResult
    {
        internal PhoneNumberVerificationResult(string verificationId)
        {
            VerificationId = verificationId;
        }

        public string VerificationId { get; }
    }

    /// <summary>
    /// No code is sent; any code gives a credential.
    /// </summary>
    public class PhoneAuthProvider
    {
        internal PhoneAuthProvider()
        {
        }

        public Task<PhoneNumberVerificationResult> VerifyPhoneNumberAsync(IAuth auth, string phoneNumber)
        {
            return Task.FromResult(new PhoneNumberVerificationResult(Guid.NewGuid().ToString("N")));
        }

        public IAuthCredential GetCredential(IAuth auth, string verificationId, string verificationCode)
        {
            return new Credential();
        }
    }

    internal class Credential : IAuthCredential
    {
    }

    internal class Auth : IAuth
    {
        public IUser CurrentUser { get; private set; }

        public Task<IAuthResult> SignInAnonymouslyAsync()
        {
            return SignIn(null);
        }

        public Task<IAuthResult> SignInWithCredentialAsync(IAuthCredential credential)
        {
            return SignIn(null);
        }

        public Task<IAuthResult> SignInWithCustomTokenAsync(string token)
        {
            return SignIn(null);
        }

        public Task<IAuthResult> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            return SignIn(email);
        }

        public Task<IAuthResult> SignInWithEmailLinkAsync(string email, string link)
        {
            return SignIn(email);
        }

        public Task<IAuthResult> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            return SignIn(email);
        }

        public void SignOut()
        {
            CurrentUser = null;
        }

        private Task<IAuthResult> SignIn(string email)
        {
            // Each sign-in builds a new Account with a new Uid, even for an email that signed in
            // before, where Firebase gives one account the same uid every time. A wrong password
            // or an email already taken is not rejected either.
            var account = new Account(email);
            CurrentUser = account;
            return Task.FromResult<IAuthResult>(account);
        }
    }

    /// <summary>
    /// A signed-in user: the given email, or none with a new uid.
    /// </summary>
    internal class Account : IUser, IAuthResult
    {
        internal Account(string email)
        {
            Email = email;
        }

        internal string Uid { get; } = Guid.NewGuid().ToString("N");

        internal string Email { get; }

        public IUser User => this;
    }
}
