/*
 * Common base for Firestore-mapped documents, carrying the document id plus creation and update
 * timestamps marked with the plugin's server timestamp attributes.
 */
using Plugin.CloudFirestore.Attributes;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Wedding.Infrastructure.Models
{
    public abstract class BaseEntity : INotifyPropertyChanged
    {
        #region Members

        [Id]
        public string Id { get; set; }

        [ServerTimestamp(CanReplace = false)]
        public DateTime CreatedAt { get; set; } = DateTime.Now;

        [ServerTimestamp]
        public DateTime UpdatedAt { get; set; } = DateTime.Now;

        #endregion

        #region PropertyChanged
        
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
