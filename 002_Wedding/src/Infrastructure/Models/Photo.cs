/*
 * Maps a photo document from the photos collection: visibility flag, publish date, name, ordering
 * index, location text, image reference and details.
 */
using Plugin.CloudFirestore.Attributes;
using System;

namespace Wedding.Infrastructure.Models
{
    public class Photo : BaseEntity
    {
        // Collection path in Firestore
        public static string CollectionPath = "photos";

        #region Members

        public bool Visible { get; set; }

        public DateTime PublishedDate { get; set; }

        public string Name { get; set; }

        public int Index { get; set; }

        public string Location { get; set; }

        public string Image { get; set; }

        public string Details { get; set; }

        #endregion
    }
}
