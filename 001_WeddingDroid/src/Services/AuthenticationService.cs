using System.Threading.Tasks;
using Plugin.FirebaseAuth;
using Wedding.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Wedding.Droid.Services.AuthenticationService))]
namespace Wedding.Droid.Services
{
    /// <summary>
    /// These are thin pass-throughs to the shared Firebase auth instance. Exceptions from the
    /// plugin reach the caller unchanged.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// This is null while no user is signed in.
        /// </summary>
        public IUser CurrentUser => CrossFirebaseAuth.Current.Instance.CurrentUser;

        public async Task<IAuthResult> SignInAnonymouslyAsync()
        {
            var authResult = await CrossFirebaseAuth.Current.Instance.SignInAnonymouslyAsync();
            return authResult;
        }

        public async Task<IAuthResult> SignInWithCredentialAsync(IAuthCredential credential)
        {
            var authResult = await CrossFirebaseAuth.Current.Instance.SignInWithCredentialAsync(credential);
            return authResult;
        }

        public async Task<IAuthResult> SignInWithCustomTokenAsync(string token)
        {
            var authResult = await CrossFirebaseAuth.Current.Instance.SignInWithCustomTokenAsync(token);
            return authResult;
        }

        public async Task<IAuthResult> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            var authResult = await CrossFirebaseAuth.Current.Instance.SignInWithEmailAndPasswordAsync(email, password);
            return authResult;
        }

        public async Task<IAuthResult> SignInWithEmailLinkAsync(string email, string link)
        {
            var authResult = await CrossFirebaseAuth.Current.Instance.SignInWithEmailLinkAsync(email, link);
            return authResult;
        }

        /// <summary>
        /// The returned result must be kept, because SignInWithPhoneCodeAsync needs its
        /// VerificationId.
        /// </summary>
        public async Task<PhoneNumberVerificationResult> VerifyPhoneNumberAsync(string phoneNumber)
        {
            var verificationResult = await CrossFirebaseAuth.Current.PhoneAuthProvider.VerifyPhoneNumberAsync(CrossFirebaseAuth.Current.Instance,
                phoneNumber);
            return verificationResult;
        }
        
        /// <summary>
        /// verificationResult must come from VerifyPhoneNumberAsync. A null value throws when
        /// VerificationId is read.
        /// </summary>
        public async Task<IAuthResult> SignInWithPhoneCodeAsync(PhoneNumberVerificationResult verificationResult, string verificationCode)
        {
            var credential = CrossFirebaseAuth
                .Current
                .PhoneAuthProvider
                .GetCredential(CrossFirebaseAuth.Current.Instance, verificationResult.VerificationId, verificationCode);

            // The phone credential goes through the same path as other credential sign-ins.
            var authResult =
                await CrossFirebaseAuth.Current.Instance.SignInWithCredentialAsync(credential);
            return authResult;
        }

        public async Task<IAuthResult> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            var authResult = await CrossFirebaseAuth.Current.Instance.CreateUserWithEmailAndPasswordAsync(email, password);
            return authResult;
        }

        /// <summary>
        /// This is synchronous, and CurrentUser is null afterwards.
        /// </summary>
        public void SignOut()
        {
            CrossFirebaseAuth.Current.Instance.SignOut();
        }
    }
}
