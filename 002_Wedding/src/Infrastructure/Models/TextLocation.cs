/*
 * Holds one Firestore document pairing an event name with free text about its location.
 */
using Wedding.Infrastructure.Models;

namespace Wedding.Infrastructure.Models
{
    public class TextLocation : BaseEntity
    {
        // General information document path in Firestore
        public static string DocumentPath = "/general/textlocation";

        #region Members

        public string EventName { get; set; }

        public string Content { get; set; }

        #endregion
    }
}
