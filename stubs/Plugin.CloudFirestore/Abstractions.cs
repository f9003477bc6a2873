// Stand-in for Plugin.CloudFirestore (not served by any registry here): the references, snapshots and values the app uses.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Plugin.CloudFirestore
{
    public interface IQuery
    {
        /// <summary>
        /// Keeps the documents whose stored field equals the value; chained calls must all match.
        /// </summary>
        IQuery WhereEqualsTo(string field, object value);

        Task<IQuerySnapshot> GetDocumentsAsync();

        /// <summary>
        /// The listener is called at once with the matching documents as Added, then on the writing thread
        /// with each later change that this process makes to them.
        /// </summary>
        void AddSnapshotListener(Action<IQuerySnapshot, Exception> listener);
    }

    public interface ICollectionReference : IQuery
    {
        /// <summary>
        /// A reference with a new random id; nothing is stored until it is written.
        /// </summary>
        IDocumentReference CreateDocument();

        IDocumentReference GetDocument(string id);
    }

    public interface IDocumentReference
    {
        string Id { get; }

        /// <summary>
        /// Replaces the whole document, or adds it.
        /// </summary>
        Task SetDataAsync(object documentData);

        Task<IDocumentSnapshot> GetDocumentAsync();

        Task DeleteDocumentAsync();
    }

    public interface ITransaction
    {
        /// <summary>
        /// Merges the object's fields into the stored document, which must exist.
        /// </summary>
        void UpdateData(IDocumentReference document, object fields);
    }

    public interface IDocumentSnapshot
    {
        /// <summary>
        /// Null (default) when the document does not exist.
        /// </summary>
        T ToObject<T>();
    }

    public interface IQuerySnapshot
    {
        IEnumerable<IDocumentChange> DocumentChanges { get; }

        IEnumerable<T> ToObjects<T>();
    }

    public interface IDocumentChange
    {
        IDocumentSnapshot Document { get; }

        DocumentChangeType Type { get; }
    }

    public enum DocumentChangeType
    {
        Added,
        Modified,
        Removed
    }

    public struct GeoPoint
    {
        [JsonConstructor]
        public GeoPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
