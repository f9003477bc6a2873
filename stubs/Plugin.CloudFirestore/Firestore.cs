// Stand-in for Plugin.CloudFirestore (not served by any registry here): a Cloud Firestore that keeps its documents in firestore.json in the WEDDING_DATA folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Plugin.CloudFirestore
{
    public static class CrossCloudFirestore
    {
        public static CloudFirestore Current { get; } = new CloudFirestore();
    }

    public class CloudFirestore
    {
        internal CloudFirestore()
        {
        }

        public Firestore Instance { get; } = new Firestore();
    }

    public class FirestoreSettings
    {
        public bool IsPersistenceEnabled { get; set; }

        public bool AreTimestampsInSnapshotsEnabled { get; set; }
    }

    /// <summary>
    /// Collections of documents keyed by id, filled from the seed when the folder has none, and saved after
    /// every change. Thread-safe; listeners are called after the lock is released.
    /// </summary>
    public class Firestore
    {
        private readonly object _lock = new object();
        private readonly List<(Query Query, Action<IQuerySnapshot, Exception> Listener)> _listeners = new List<(Query, Action<IQuerySnapshot, Exception>)>();
        private string _file;
        private JObject _root;

        internal Firestore()
        {
        }

        public FirestoreSettings FirestoreSettings { get; } = new FirestoreSettings();

        public Task EnableNetworkAsync()
        {
            return Task.CompletedTask;
        }

        public ICollectionReference GetCollection(string path)
        {
            return new Query(this, path.Trim('/'));
        }

        /// <summary>
        /// The path is a collection then a document id, e.g. "/general/emergency".
        /// </summary>
        public IDocumentReference GetDocument(string path)
        {
            path = path.Trim('/');
            var slash = path.LastIndexOf('/');
            return new DocumentReference(this, path.Substring(0, slash), path.Substring(slash + 1));
        }

        /// <summary>
        /// Each write is applied when it is made.
        /// </summary>
        public Task RunTransactionAsync(Action<ITransaction> updateFunction)
        {
            updateFunction(new Transaction());
            return Task.CompletedTask;
        }

        internal IDocumentSnapshot Get(string collection, string id)
        {
            lock (_lock)
            {
                return new DocumentSnapshot(id, Collection(collection)[id] as JObject);
            }
        }

        /// <summary>
        /// The matching documents, with the given change or else all of them as Added.
        /// </summary>
        internal IQuerySnapshot Find(Query query, DocumentChange change = null)
        {
            lock (_lock)
            {
                var documents = Collection(query.Path).Properties()
                    .Where(p => query.Matches(p.Value))
                    .Select(p => (IDocumentSnapshot)new DocumentSnapshot(p.Name, (JObject)p.Value))
                    .ToList();
                var changes = change != null ? new[] { change } : documents.Select(d => new DocumentChange(d, DocumentChangeType.Added));
                return new QuerySnapshot(documents, changes);
            }
        }

        internal void Listen(Query query, Action<IQuerySnapshot, Exception> listener)
        {
            IQuerySnapshot snapshot;
            lock (_lock)
            {
                _listeners.Add((query, listener));
                snapshot = Find(query);
            }
            listener(snapshot, null);
        }

        /// <summary>
        /// Replaces, adds or (when change gives null) removes one document, saves, then tells the listeners.
        /// </summary>
        internal void Write(string collection, string id, Func<JObject, JObject> change)
        {
            var calls = new List<Action>();
            lock (_lock)
            {
                var documents = Collection(collection);
                var old = documents[id] as JObject;
                var document = change(old);
                if (old == null && document == null)
                {
                    return;
                }

                if (document == null)
                {
                    documents.Remove(id);
                }
                else
                {
                    documents[id] = document;
                }
                File.WriteAllText(_file, _root.ToString());

                foreach (var (query, listener) in _listeners.Where(l => l.Query.Path == collection))
                {
                    var was = old != null && query.Matches(old);
                    var now = document != null && query.Matches(document);
                    if (!was && !now)
                    {
                        continue;
                    }

                    var type = !was ? DocumentChangeType.Added : now ? DocumentChangeType.Modified : DocumentChangeType.Removed;
                    var snapshot = Find(query, new DocumentChange(new DocumentSnapshot(id, now ? document : old), type));
                    calls.Add(() => listener(snapshot, null));
                }
            }

            foreach (var call in calls)
            {
                call();
            }
        }

        /// <summary>
        /// Loads the file (or the seed) when the WEDDING_DATA folder is new to this process.
        /// </summary>
        private JObject Collection(string path)
        {
            var folder = Environment.GetEnvironmentVariable("WEDDING_DATA");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wedding");
            }
            var file = Path.Combine(folder, "firestore.json");

            if (file != _file)
            {
                Directory.CreateDirectory(folder);
                if (!File.Exists(file))
                {
                    using (var seed = typeof(Firestore).Assembly.GetManifestResourceStream("firestore.json"))
                    using (var output = File.Create(file))
                    {
                        seed.CopyTo(output);
                    }
                }
                var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
                _root = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(file), settings);
                _file = file;
            }

            return (JObject)(_root[path] ?? (_root[path] = new JObject()));
        }
    }
}
