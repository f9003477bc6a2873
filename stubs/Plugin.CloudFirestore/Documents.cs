// Stand-in for Plugin.CloudFirestore (not served by any registry here): queries, references, snapshots and the object mapping.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.CloudFirestore.Attributes;

namespace Plugin.CloudFirestore
{
    internal class Query : ICollectionReference
    {
        private const string IdChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        private readonly Firestore _store;
        private readonly (string Field, JToken Value)[] _filters;

        internal Query(Firestore store, string path, params (string, JToken)[] filters)
        {
            _store = store;
            _filters = filters;
            Path = path;
        }

        internal string Path { get; }

        public IQuery WhereEqualsTo(string field, object value)
        {
            return new Query(_store, Path, _filters.Concat(new[] { (field, Mapper.ToToken(value)) }).ToArray());
        }

        public Task<IQuerySnapshot> GetDocumentsAsync()
        {
            return Task.FromResult(_store.Find(this));
        }

        public void AddSnapshotListener(Action<IQuerySnapshot, Exception> listener)
        {
            _store.Listen(this, listener);
        }

        public IDocumentReference CreateDocument()
        {
            var bytes = new byte[20];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return GetDocument(new string(bytes.Select(b => IdChars[b % IdChars.Length]).ToArray()));
        }

        public IDocumentReference GetDocument(string id)
        {
            return new DocumentReference(_store, Path, id);
        }

        internal bool Matches(JToken document)
        {
            return _filters.All(f => JToken.DeepEquals(document[f.Field], f.Value));
        }
    }

    internal class DocumentReference : IDocumentReference
    {
        private readonly Firestore _store;
        private readonly string _collection;

        internal DocumentReference(Firestore store, string collection, string id)
        {
            _store = store;
            _collection = collection;
            Id = id;
        }

        public string Id { get; }

        /// <summary>
        /// Writes the document, saves the file and calls the matching listeners before returning an
        /// already finished Task, where Firestore finishes it only once the write is committed.
        /// </summary>
        public Task SetDataAsync(object documentData)
        {
            _store.Write(_collection, Id, old => Mapper.ToDocument(documentData, old, false));
            return Task.CompletedTask;
        }

        public Task<IDocumentSnapshot> GetDocumentAsync()
        {
            return Task.FromResult(_store.Get(_collection, Id));
        }

        public Task DeleteDocumentAsync()
        {
            _store.Write(_collection, Id, old => null);
            return Task.CompletedTask;
        }

        internal void Update(object fields)
        {
            // A missing document throws InvalidOperationException straight out of UpdateData and
            // RunTransactionAsync, where Firestore instead fails the Task that RunTransactionAsync
            // returns.
            _store.Write(_collection, Id, old => Mapper.ToDocument(fields, old ?? throw new InvalidOperationException($"No document to update: {_collection}/{Id}"), true));
        }
    }

    internal class Transaction : ITransaction
    {
        /// <summary>
        /// Each write goes straight to the store, with no retry or rollback, unlike a Firestore
        /// transaction, which commits all its writes at once or none.
        /// </summary>
        public void UpdateData(IDocumentReference document, object fields)
        {
            ((DocumentReference)document).Update(fields);
        }
    }

    internal class DocumentSnapshot : IDocumentSnapshot
    {
        private readonly string _id;
        private readonly JObject _data;

        internal DocumentSnapshot(string id, JObject data)
        {
            _id = id;
            _data = data;
        }

        public T ToObject<T>()
        {
            return Mapper.ToObject<T>(_id, _data);
        }
    }

    internal class QuerySnapshot : IQuerySnapshot
    {
        private readonly List<IDocumentSnapshot> _documents;

        internal QuerySnapshot(List<IDocumentSnapshot> documents, IEnumerable<IDocumentChange> changes)
        {
            _documents = documents;
            DocumentChanges = changes.ToList();
        }

        public IEnumerable<IDocumentChange> DocumentChanges { get; }

        public IEnumerable<T> ToObjects<T>()
        {
            return _documents.Select(d => d.ToObject<T>()).ToList();
        }
    }

    internal class DocumentChange : IDocumentChange
    {
        internal DocumentChange(IDocumentSnapshot document, DocumentChangeType type)
        {
            Document = document;
            Type = type;
        }

        public IDocumentSnapshot Document { get; }

        public DocumentChangeType Type { get; }
    }

    /// <summary>
    /// Maps objects to documents by public read-write property name; DateTime values are read back as local times.
    /// </summary>
    internal static class Mapper
    {
        private static readonly JsonSerializer Serializer = new JsonSerializer { DateTimeZoneHandling = DateTimeZoneHandling.Local };

        internal static JToken ToToken(object value)
        {
            return value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);
        }

        /// <summary>
        /// The stored document for the object; merge keeps the stored fields that the object lacks.
        /// </summary>
        internal static JObject ToDocument(object value, JObject stored, bool merge)
        {
            var document = merge ? (JObject)stored.DeepClone() : new JObject();
            foreach (var property in Fields(value.GetType()).Where(p => !p.IsDefined(typeof(IdAttribute))))
            {
                var stamp = property.GetCustomAttribute<ServerTimestampAttribute>();
                // A [ServerTimestamp] field gets this machine's DateTime.Now, not the server's
                // clock that Firestore uses.
                document[property.Name] = stamp == null ? ToToken(property.GetValue(value))
                    : !stamp.CanReplace && stored?[property.Name] != null ? stored[property.Name]
                    : ToToken(DateTime.Now);
            }
            return document;
        }

        internal static T ToObject<T>(string id, JObject document)
        {
            if (document == null)
            {
                return default;
            }

            var value = Activator.CreateInstance<T>();
            foreach (var property in Fields(typeof(T)))
            {
                if (property.IsDefined(typeof(IdAttribute)))
                {
                    property.SetValue(value, id);
                }
                else if (document.TryGetValue(property.Name, out var token))
                {
                    property.SetValue(value, token.ToObject(property.PropertyType, Serializer));
                }
            }
            return value;
        }

        /// <summary>
        /// The stored properties; the getters of the others ([Ignored] or read-only) are never called.
        /// </summary>
        private static IEnumerable<PropertyInfo> Fields(Type type)
        {
            return type.GetProperties().Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                && !p.IsDefined(typeof(IgnoredAttribute)));
        }
    }
}
