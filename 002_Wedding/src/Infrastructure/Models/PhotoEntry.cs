/*
 * Wraps a Photo for display and exposes its fields as nullable proxies, so a null Photo yields
 * nulls instead of throwing. It adds a resolved image URI and a matching ImageSource.
 */
using System;
using Xamarin.Forms;

namespace Wedding.Infrastructure.Models
{
    public class PhotoEntry
    {
        private readonly Photo _value;

        public PhotoEntry(Photo value, Uri imageUri)
        {
            _value = value;

            ImageUri = imageUri;
            // An ImageSource is built only when a URI is given; otherwise ImageUrl stays null.
            ImageUrl = imageUri != null
                     ? ImageSource.FromUri(imageUri)
                     : null;
        }

        #region Proxies

        public string Id => _value?.Id;

        public int? Index => _value?.Index;

        public bool? Visible => _value?.Visible;

        public DateTime? PublishedDate => _value?.PublishedDate;

        public string Name => _value?.Name;

        public string Location => _value?.Location;

        public Uri ImageUri { get; }

        public ImageSource ImageUrl { get; set; }

        public string Details => _value?.Details;

        /// <summary>
        /// With no Photo the nullable date formats as empty text, which gives just " @ ".
        /// </summary>
        public string Overview => $"{PublishedDate:D} @ {PublishedDate:t}";

        #endregion
    }
}
