/*
 * Wraps the Firebase Auth plugin's shared instance for sign-in, account creation, sign-out and
 * current-user lookup. Each async method awaits the plugin call and returns its result, so
 * Firebase exceptions reach the caller unchanged. Phone sign-in takes two calls in order.
 * VerifyPhoneNumberAsync starts verification, and SignInWithPhoneCodeAsync then combines the
 * returned VerificationId with the code the user received.
 */
using System.Threading.Tasks;
using Plugin.FirebaseAuth;
using Wedding.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Wedding.Droid.Services.AuthenticationService))]
namespace Wedding.Droid.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// The user is read from the instance on every access, so it reflects sign-ins and
        /// sign-outs made elsewhere through the same instance. It is null while nobody is signed
        /// in.
        /// </summary>
        public IUser CurrentUser => CrossFirebaseAuth.Current.Instance.CurrentUser;

        public async Task<IAuthResult> SignInAnonymouslyAsync()
        {
            return await CrossFirebaseAuth.Current.Instance.SignInAnonymouslyAsync();
        }

        public async Task<IAuthResult> SignInWithCredentialAsync(IAuthCredential credential)
        {
            return await CrossFirebaseAuth.Current.Instance.SignInWithCredentialAsync(credential);
        }

        public async Task<IAuthResult> SignInWithCustomTokenAsync(string token)
        {
            return await CrossFirebaseAuth.Current.Instance.SignInWithCustomTokenAsync(token);
        }

        public async Task<IAuthResult> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            return await CrossFirebaseAuth.Current.Instance.SignInWithEmailAndPasswordAsync(email, password);
        }

        public async Task<IAuthResult> SignInWithEmailLinkAsync(string email, string link)
        {
            return await CrossFirebaseAuth.Current.Instance.SignInWithEmailLinkAsync(email, link);
        }

        public async Task<PhoneNumberVerificationResult> VerifyPhoneNumberAsync(string phoneNumber)
        {
            // The returned result is the input SignInWithPhoneCodeAsync needs.
            return await CrossFirebaseAuth.Current.PhoneAuthProvider.VerifyPhoneNumberAsync(CrossFirebaseAuth.Current.Instance,
                phoneNumber);
        }
        
        public async Task<IAuthResult> SignInWithPhoneCodeAsync(PhoneNumberVerificationResult verificationResult, string verificationCode)
        {
            // verificationResult must come from VerifyPhoneNumberAsync, because its VerificationId
            // ties the code to that verification.
            var credential = CrossFirebaseAuth
                .Current
                .PhoneAuthProvider
                .GetCredential(CrossFirebaseAuth.Current.Instance, verificationResult.VerificationId, verificationCode);

            return await CrossFirebaseAuth.Current.Instance.SignInWithCredentialAsync(credential);
        }

        public async Task<IAuthResult> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            // When creation succeeds, Firebase also signs the new user in.
            return await CrossFirebaseAuth.Current.Instance.CreateUserWithEmailAndPasswordAsync(email, password);
        }

        public void SignOut()
        {
            CrossFirebaseAuth.Current.Instance.SignOut();
        }
    }
}
