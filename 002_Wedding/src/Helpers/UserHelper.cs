using Wedding.Infrastructure.Models;
using Wedding.Security;

namespace Wedding.Helpers
{
    public static class UserHelper
    {
        static string PasswordKey = "PASSWORD_KEY_PLACEHOLDER";

        /// <summary>
        /// A null or empty password is returned unchanged.
        /// </summary>
        public static string EncryptPassword(string clearPassword) 
            => string.IsNullOrEmpty(clearPassword) ? clearPassword : StringEncryptor.Encrypt(clearPassword, PasswordKey);

        public static bool IsAdmin(this Guest user)
            => user.RoleValue >= Role.Administrator;

        public static bool IsMarried(this Guest user)
            => user.RoleValue == Role.Married;
    }
}
