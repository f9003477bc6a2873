/*
 * Holds the emergency contact sheet stored as a single Firestore document: two named contacts and
 * a security chief, each with two phone numbers.
 */
using Wedding.Infrastructure.Models;

namespace Wedding.Infrastructure.Models
{
    public class Emergency : BaseEntity
    {
        // General information document path in Firestore
        public static string DocumentPath = "/general/emergency";

        #region Members

        public string Name1 { get; set; }

        public string Name1Phone1 { get; set; }

        public string Name1Phone2 { get; set; }

        public string Name2 { get; set; }

        public string Name2Phone1 { get; set; }

        public string Name2Phone2 { get; set; }

        public string SecurityChiefName { get; set; }

        public string SecurityChiefPhone1 { get; set; }

        public string SecurityChiefPhone2 { get; set; }

        #endregion
    }
}
