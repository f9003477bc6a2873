/*
 * Maps a wish message from the wishes collection, with a visibility flag and colour name, and
 * shows its creation date in the short date format.
 */
using Plugin.CloudFirestore.Attributes;
using Wedding.Infrastructure.Models;

namespace Wedding.Infrastructure.Models
{
    public class WishesEntry : BaseEntity
    {
        // Collection path in Firestore
        public static string CollectionPath = "wishes";

        #region Members

        public string GuestName { get; set; }

        public bool Visible { get; set; }

        public string Content { get; set; }

        public string ColorName { get; set; }

        [Ignored]
        public string DateName { get { return CreatedAt.ToString("d"); } }

        #endregion
    }
}
