using System;
using System.Linq;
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

        /// <summary>
        /// The code of a guest who was given none: the last four digits of the phone, other
        /// characters left out, e.g. "06 12-34 56 78" gives 5678 and "5550012" gives 12.
        /// </summary>
        public static int GetDefaultPassword(string phone)
        {
            var digits = new string(phone.Where(c => c >= '0' && c <= '9').ToArray());
            return digits.Length == 0 ? 0 : int.Parse(digits.Substring(Math.Max(0, digits.Length - 4)));
        }

        public static bool IsAdmin(this Guest user)
            => user.RoleValue >= Role.Administrator;

        public static bool IsMarried(this Guest user)
            => user.RoleValue == Role.Married;
    }
}
