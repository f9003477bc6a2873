using System.Threading.Tasks;
using Plugin.FirebaseAuth;

namespace Wedding.Services
{
    public interface IAuthenticationService
    {
        IUser CurrentUser { get; }

        Task<IAuthResult> SignInAnonymouslyAsync();

        Task<IAuthResult> SignInWithCredentialAsync(IAuthCredential credential);

        Task<IAuthResult> SignInWithCustomTokenAsync(string token);

        Task<IAuthResult> SignInWithEmailAndPasswordAsync(string email, string password);

        Task<IAuthResult> SignInWithEmailLinkAsync(string email, string link);

        Task<PhoneNumberVerificationResult> VerifyPhoneNumberAsync(string phoneNumber);

        Task<IAuthResult> SignInWithPhoneCodeAsync(PhoneNumberVerificationResult verificationResult, string verificationCode);

        Task<IAuthResult> CreateUserWithEmailAndPasswordAsync(string email, string password);

        void SignOut();
    }
}
