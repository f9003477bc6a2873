/*
 * Wraps the Firebase plugins as the app's data service for guests, events, photos, wishes, tables
 * and two fixed documents, and tracks the logged-in guest. LogIn must run first, because it is the
 * only place that binds the collection and storage references every other data method reads. It
 * also registers the snapshot listeners once. Those listeners turn each Firestore change into a
 * typed EventAggregator message. The guest and the preloaded photos are exposed as notifying
 * properties, so views can bind to them while LogIn and PreloadPhotosAsync update them in the
 * background.
 */
using Plugin.CloudFirestore;
using Plugin.FirebaseAuth;
using Plugin.FirebaseStorage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using System.Collections.ObjectModel;
using FFImageLoading;

namespace Wedding.Services
{
    /// <summary>
    /// Implements INotifyPropertyChanged only for ConnectedGuest and LoadedPhotos. The many
    /// ConfigureAwait(false) calls mean their PropertyChanged events may be raised on a thread-pool
    /// thread rather than the caller's thread.
    /// </summary>
    public class ReportServiceProvider : IReportServiceProvider, IDisposable, INotifyPropertyChanged
    {
        #region Properties

        #region Infrastructure

        private ILoggerFacade Logger { get; }
        private IEventAggregator EventAggregator { get; }

        #endregion

        private Guest _connectedGuest;
        /// <summary>
        /// Set by LogIn after a successful password check, cleared by LogOut and refreshed by
        /// ReloadUser. NewWishes reads it to stamp the author's name.
        /// </summary>
        public Guest ConnectedGuest
        {
            get => _connectedGuest;
            private set
            {
                // When the current value is null, the assignment and the notification always
                // happen, even if the new value is also null. Otherwise the decision rests on
                // Guest's own Equals.
                if (_connectedGuest == null || !_connectedGuest.Equals(value))
                {
                    _connectedGuest = value;

                    RaisePropertyChanged(nameof(ConnectedGuest));
                }
            }
        }

        /// <summary>
        /// These references stay null until LogIn assigns them, so any query or write made before a
        /// login fails on them.
        /// </summary>
        private ICollectionReference Guests { get; set; }
        private ICollectionReference Tables { get; set; }
        private ICollectionReference Events { get; set; }
        private ICollectionReference Photos { get; set; }
        private ICollectionReference Wishes { get; set; }
        private IStorageReference RootStorage { get; set; }

        /// <summary>
        /// Guards RegisterListeners so that the Firestore listeners are attached at most once per
        /// service instance.
        /// </summary>
        private bool _listenersRegistered;
        private ObservableCollection<PhotoEntry> _loadedPhotos;
        /// <summary>
        /// Replaced with a new collection after each photo that loads, never mutated in place.
        /// ObservableCollection keeps reference equality, so every replacement passes the Equals
        /// check below and raises a notification.
        /// </summary>
        public ObservableCollection<PhotoEntry> LoadedPhotos
        {
            get => _loadedPhotos;
            private set
            {
                if (_loadedPhotos == null || !_loadedPhotos.Equals(value))
                {
                    _loadedPhotos = value;

                    RaisePropertyChanged(nameof(LoadedPhotos));
                }
            }
        }
        #endregion

        #region Contructors

        /// <summary>
        /// Stores the dependencies and does nothing more; no Firestore work happens until LogIn.
        /// </summary>
        public ReportServiceProvider(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            Logger = logger;
            EventAggregator = eventAggregator;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Occurs when the value of a property has Changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Binds the references, then registers the listeners, which need Guests, Wishes and Tables
        /// to be set. Only after that does it look up the guest by phone. A missing guest or a
        /// password mismatch returns false, but the references and listeners remain in place. On
        /// success it saves the login time before publishing ConnectedGuest, then starts the photo
        /// preload.
        /// </summary>
        public async Task<bool> LogIn(IUser user, string phone, int password)
        {
            await CrossCloudFirestore.Current.Instance.EnableNetworkAsync();
            Guests = CrossCloudFirestore.Current.Instance.GetCollection(Guest.CollectionPath);
            Tables = CrossCloudFirestore.Current.Instance.GetCollection(Table.CollectionPath);
            Events = CrossCloudFirestore.Current.Instance.GetCollection(Event.CollectionPath);
            Photos = CrossCloudFirestore.Current.Instance.GetCollection(Photo.CollectionPath);
            Wishes = CrossCloudFirestore.Current.Instance.GetCollection(WishesEntry.CollectionPath);
            RootStorage = CrossFirebaseStorage.Current.Instance.RootReference;

            RegisterListeners();

            // The phone lookup takes the first matching document, so when two guests share a phone
            // number only one of them can log in.
            var foundUser = await GetGuestByPhone(phone).ConfigureAwait(false);
            if (foundUser == null || foundUser.Password != password)
                return false;

            foundUser.LastLoginDate = DateTime.Now;
            await UpdateGuest(foundUser).ConfigureAwait(false);

            ConnectedGuest = foundUser;

            await PreloadPhotosAsync().ConfigureAwait(false);

            return true;
        }

        public async Task LogOut()
        {
            // The guest is captured before clearing the property so that the same object can still
            // be written back afterwards.
            var currentUser = ConnectedGuest;
            if (currentUser == null) return;

            ConnectedGuest = null;
            await UpdateGuest(currentUser);
        }

        public async Task ReloadUser()
        {
            if (ConnectedGuest == null) return;
            ConnectedGuest = await GetGuest(ConnectedGuest.Id);
        }

        /// <summary>
        /// Keeps only visible photos, ordered by Index, and resolves each Image storage path to a
        /// download URL. Each image is warmed in the image cache before it is added to the list.
        /// When forceNow is true the work is awaited inline; otherwise it is started through
        /// Task.Factory.StartNew.
        /// </summary>
        public async Task PreloadPhotosAsync(bool forceNow = false)
        {
            var action = new Func<Task>(async () =>
            {
                var items = new List<PhotoEntry>();
                var photos = await GetPhotos(true).ConfigureAwait(false);
                foreach (var photo in photos.OrderBy(v => v.Index))
                {
                    try
                    {
                        // A photo with no Image path is skipped. Any exception from URL lookup or
                        // preloading drops only that photo and the loop goes on to the next one.
                        if (string.IsNullOrEmpty(photo?.Image)) continue;
                        var imageUri = await this.DownloadUrl(photo.Image).ConfigureAwait(false);

                        await ImageService.Instance.LoadUrl(imageUri.AbsoluteUri).PreloadAsync().ConfigureAwait(false);
                        items.Add(new PhotoEntry(photo, imageUri));

                        // Publishing after each photo lets the UI grow its list step by step. With
                        // three loadable photos, three collections are assigned, holding 1, 2 and
                        // 3 entries.
                        this.LoadedPhotos = new ObservableCollection<PhotoEntry>(items);
                    }
                    catch { }
                }
            });

            if (forceNow)
            {
                await action().ConfigureAwait(false);
            }
            else
            {
                await Task.Factory.StartNew(action).ConfigureAwait(false);
            }
        }


        /// <summary>
        /// The path is relative to the storage root, for example the Image value stored on a Photo
        /// document.
        /// </summary>
        public async Task<Uri> DownloadUrl(string filePath)
        {
            return await RootStorage.GetChild(filePath).GetDownloadUrlAsync().ConfigureAwait(false);
        }

        public async Task<Stream> DownloadFile(string filePath)
        {
            return await RootStorage.GetChild(filePath).GetStreamAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the stream with the given content type, then asks the same reference for its URL,
        /// so the returned URI points at the object just uploaded.
        /// </summary>
        public async Task<Uri> UploadFile(Stream stream, string path, string contentType)
        {
            var mc = new MetadataChange
            {
                ContentType = contentType
            };
            var reference = RootStorage.GetChild(path);
            await reference.PutStreamAsync(stream, mc).ConfigureAwait(false);
            return await reference.GetDownloadUrlAsync().ConfigureAwait(false);
        }

        #region Guests

        /// <summary>
        /// Requires a non-empty LastName. The document reference is created first so that its
        /// generated Id is stored inside the document itself. The guest is then added to the table
        /// matching TableName, if such a table exists and does not already list this Id.
        /// </summary>
        public async Task<Guest> NewGuest(Guest value)
        {
            if (string.IsNullOrEmpty(value?.LastName))
                throw new ArgumentException("New Guest: Invalid last name");

            value.CreatedAt = DateTime.Now;
            value.UpdatedAt = DateTime.Now;

            var reference = Guests.CreateDocument();
            value.Id = reference.Id;

            await reference.SetDataAsync(value).ConfigureAwait(false);

            var table = string.IsNullOrEmpty(value.TableName) ? null : await GetTableByName(value.TableName).ConfigureAwait(false);
            if (table != null && !table.Guests.Contains(value.Id))
            {
                table.Guests.Add(value.Id);
                await UpdateTable(table).ConfigureAwait(false);
            }

            return value;
        }

        /// <summary>
        /// Reads the stored guest to see whether TableName changed. With stored "A" and new "B",
        /// the Id is removed from table A and added to table B, each table being saved separately.
        /// If the stored guest is missing, nothing is written at all.
        /// </summary>
        public async Task UpdateGuest(Guest value)
        {
            var guest = await GetGuest(value.Id).ConfigureAwait(false);
            if (guest == null) return;

            if (guest.TableName != value.TableName)
            {
                var table = await GetTableByName(guest.TableName).ConfigureAwait(false);
                if (table != null)
                {
                    table.Guests.Remove(value.Id);
                    await UpdateTable(table).ConfigureAwait(false);
                }

                table = await GetTableByName(value.TableName).ConfigureAwait(false);
                if (table != null && !table.Guests.Contains(value.Id))
                {
                    table.Guests.Add(value.Id);
                    await UpdateTable(table).ConfigureAwait(false);
                }
            }

            var reference = Guests.GetDocument(value.Id);
            // UpdatedAt is set inside the transaction body, so it is stamped on the value object
            // each time that body runs.
            await CrossCloudFirestore.Current.Instance.RunTransactionAsync((transaction) =>
            {
                value.UpdatedAt = DateTime.Now;
                transaction.UpdateData(reference, value);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// The nullable enum's ToString gives the member name, so the filter matches Side values
        /// that are stored as that name.
        /// </summary>
        public async Task<IEnumerable<Guest>> GetGuests(SideType? side = null)
        {
            var snapshot =
                side.HasValue ?
                    await Guests.WhereEqualsTo(nameof(Guest.Side), side.ToString()).GetDocumentsAsync().ConfigureAwait(false) :
                    await Guests.GetDocumentsAsync().ConfigureAwait(false);

            return snapshot.ToObjects<Guest>();
        }

        public async Task<IEnumerable<Guest>> GetUnconfirmedGuests(SideType? side = null)
        {
            // The Confirmed filter always applies; the side filter is chained onto the same query
            // only when a side is given.
            var whereGuests = Guests.WhereEqualsTo(nameof(Guest.Confirmed), false);
            if (side.HasValue)
                whereGuests = whereGuests.WhereEqualsTo(nameof(Guest.Side), side.ToString());

            var snapshot = await whereGuests.GetDocumentsAsync().ConfigureAwait(false);
            return snapshot.ToObjects<Guest>();
        }

        public async Task<Guest> GetGuestByPhone(string phone)
        {
            var snapshot = await Guests.WhereEqualsTo(nameof(Guest.Phone), phone).GetDocumentsAsync().ConfigureAwait(false);
            return snapshot.ToObjects<Guest>().FirstOrDefault();
        }

        /// <summary>
        /// Returns null when there is no reference or no snapshot; the other single-document
        /// getters below follow the same pattern.
        /// </summary>
        public async Task<Guest> GetGuest(string id)
        {
            var reference = Guests.GetDocument(id);
            if (reference == null) return null;

            return (await reference.GetDocumentAsync().ConfigureAwait(false))?.ToObject<Guest>();
        }

        public async Task DeleteGuest(string id)
        {
            var reference = Guests.GetDocument(id);
            if (reference == null) return;

            await reference.DeleteDocumentAsync().ConfigureAwait(false);
        }
        #endregion

        #region Events
        /// <summary>
        /// Rejects a null event or one with an empty FormattedTitle. Like the other New methods, it
        /// takes the Id from a freshly created document before writing.
        /// </summary>
        public async Task<Event> NewEvent(Event value)
        {
            if (string.IsNullOrEmpty(value?.FormattedTitle))
                throw new ArgumentException("Invalid title for the new event");

            var reference = Events.CreateDocument();
            value.Id = reference.Id;
            value.CreatedAt = DateTime.Now;
            value.UpdatedAt = DateTime.Now;

            await reference.SetDataAsync(value).ConfigureAwait(false);

            return value;
        }

        public async Task UpdateEvent(Event value)
        {
            var reference = Events.GetDocument(value.Id);
            await CrossCloudFirestore.Current.Instance.RunTransactionAsync((transaction) =>
            {
                value.UpdatedAt = DateTime.Now;
                transaction.UpdateData(reference, value);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// By default only documents whose Visible field is true are returned; passing false
        /// returns the whole collection.
        /// </summary>
        public async Task<IEnumerable<Event>> GetEvents(bool visibleOnly = true)
        {
            IQuery requestEvents = Events;
            if (visibleOnly)
                requestEvents = requestEvents.WhereEqualsTo(nameof(Event.Visible), true);

            var snapshot = await requestEvents.GetDocumentsAsync().ConfigureAwait(false);
            return snapshot.ToObjects<Event>();
        }

        public async Task<Event> GetEvent(string id)
        {
            var reference = Events.GetDocument(id);
            if (reference == null) return null;

            return (await reference.GetDocumentAsync().ConfigureAwait(false))?.ToObject<Event>();
        }

        public async Task DeleteEvent(string id)
        {
            var reference = Events.GetDocument(id);
            if (reference == null) return;

            await reference.DeleteDocumentAsync().ConfigureAwait(false);
        }
        #endregion

        #region Photos
        public async Task<IEnumerable<Photo>> GetPhotos(bool visibleOnly = true)
        {
            IQuery requestPhotos = Photos;
            if (visibleOnly)
                requestPhotos = requestPhotos.WhereEqualsTo(nameof(Photo.Visible), true);

            var snapshot = await requestPhotos.GetDocumentsAsync().ConfigureAwait(false);
            return snapshot.ToObjects<Photo>();
        }

        public async Task<Photo> GetPhoto(string id)
        {
            var reference = Photos.GetDocument(id);
            if (reference == null) return null;

            return (await reference.GetDocumentAsync().ConfigureAwait(false))?.ToObject<Photo>();
        }
        #endregion

        #region Wishes
        /// <summary>
        /// GuestName is taken from ConnectedGuest at write time, so it is null when no guest is
        /// logged in.
        /// </summary>
        public async Task<WishesEntry> NewWishes(WishesEntry value)
        {
            if (string.IsNullOrEmpty(value?.Content))
                throw new ArgumentException("Invalid content for the new wishes");

            var reference = Wishes.CreateDocument();
            value.Id = reference.Id;
            value.GuestName = ConnectedGuest?.DisplayName;
            value.CreatedAt = DateTime.Now;
            value.UpdatedAt = DateTime.Now;

            await reference.SetDataAsync(value).ConfigureAwait(false);

            return value;
        }

        public async Task UpdateWishes(WishesEntry value)
        {
            var reference = Wishes.GetDocument(value.Id);
            await CrossCloudFirestore.Current.Instance.RunTransactionAsync((transaction) =>
            {
                value.UpdatedAt = DateTime.Now;
                transaction.UpdateData(reference, value);
            }).ConfigureAwait(false);
        }

        public async Task<IEnumerable<WishesEntry>> GetWishes(bool visibleOnly = true)
        {
            IQuery requestWishes = Wishes;
            if (visibleOnly)
                requestWishes = requestWishes.WhereEqualsTo(nameof(WishesEntry.Visible), true);

            var snapshot = await requestWishes.GetDocumentsAsync().ConfigureAwait(false);
            return snapshot.ToObjects<WishesEntry>();
        }

        public async Task<WishesEntry> GetWishes(string id)
        {
            var reference = Wishes.GetDocument(id);
            if (reference == null) return null;

            return (await reference.GetDocumentAsync().ConfigureAwait(false))?.ToObject<WishesEntry>();
        }

        public async Task DeleteWishes(string id)
        {
            var reference = Wishes.GetDocument(id);
            if (reference == null) return;

            await reference.DeleteDocumentAsync().ConfigureAwait(false);
        }
        #endregion

        #region Tables

        /// <summary>
        /// Unlike the other New methods, value is dereferenced without a null-conditional, so the
        /// caller must pass a non-null Table with a Code.
        /// </summary>
        public async Task<Table> NewTable(Table value)
        {
            if (string.IsNullOrEmpty(value.Code))
                throw new ArgumentException("Invalid code specified for the new table");

            var reference = Tables.CreateDocument();
            value.Id = reference.Id;
            value.CreatedAt = DateTime.Now;
            value.UpdatedAt = DateTime.Now;

            await reference.SetDataAsync(value).ConfigureAwait(false);

            return value;
        }

        public async Task UpdateTable(Table value)
        {
            var reference = Tables.GetDocument(value.Id);
            await CrossCloudFirestore.Current.Instance.RunTransactionAsync((transaction) =>
            {
                value.UpdatedAt = DateTime.Now;
                transaction.UpdateData(reference, value);
            }).ConfigureAwait(false);
        }

        public async Task<IEnumerable<Table>> GetTables()
        {
            var snapshot = await Tables.GetDocumentsAsync().ConfigureAwait(false);
            return snapshot.ToObjects<Table>();
        }

        public async Task<Table> GetTable(string id)
        {
            var reference = Tables.GetDocument(id);
            if (reference == null) return null;

            return (await reference.GetDocumentAsync().ConfigureAwait(false))?.ToObject<Table>();
        }

        /// <summary>
        /// Returns the first table with that exact name, or null. NewGuest and UpdateGuest rely on
        /// that null to skip table membership changes.
        /// </summary>
        public async Task<Table> GetTableByName(string name)
        {
            var snapshot = await Tables.WhereEqualsTo(nameof(Table.Name), name).GetDocumentsAsync().ConfigureAwait(false);
            return snapshot.ToObjects<Table>().FirstOrDefault();
        }

        public async Task DeleteTable(string id)
        {
            var reference = Tables.GetDocument(id);
            if (reference == null) return;

            await reference.DeleteDocumentAsync().ConfigureAwait(false);
        }
        #endregion

        #region Emergency
        /// <summary>
        /// Emergency and TextLocation each live at a single fixed document path rather than in a
        /// collection.
        /// </summary>
        public async Task<Emergency> GetEmergency()
        {
            var reference = CrossCloudFirestore.Current.Instance.GetDocument(Emergency.DocumentPath);
            if (reference == null) return null;

            return (await reference.GetDocumentAsync().ConfigureAwait(false))?.ToObject<Emergency>();
        }
        #endregion

        #region Text Location
        public async Task<TextLocation> GetTextLocation()
        {
            var reference = CrossCloudFirestore.Current.Instance.GetDocument(TextLocation.DocumentPath);
            if (reference == null) return null;

            return (await reference.GetDocumentAsync().ConfigureAwait(false))?.ToObject<TextLocation>();
        }
        #endregion

        #endregion

        #region Private Functions

        private void RegisterListeners()
        {
            // Once for the service's lifetime, so that a second login does not publish each
            // change twice.
            if (_listenersRegistered)
                return;
            _listenersRegistered = true;

            // Only guests, wishes and tables are watched. No listener is registered here for
            // events or photos, so this class publishes no EventChangedEvent.
            Guests.AddSnapshotListener(HandleDocumentChange<GuestChangedEvent, Guest>);
            Wishes.AddSnapshotListener(HandleDocumentChange<WishesChangedEvent, WishesEntry>);
            Tables.AddSnapshotListener(HandleDocumentChange<TableChangedEvent, Table>);
        }

        /// <summary>
        /// The generic parameters pick which aggregator event is published and which model each
        /// changed document is mapped to. An error is logged but does not stop a non-null snapshot
        /// from being processed.
        /// </summary>
        private void HandleDocumentChange<TEvent, TModel>(IQuerySnapshot snapshot, Exception error)
            where TEvent : PubSubEvent<EntityChangedEvent<TModel>>, new()
            where TModel : BaseEntity, new()
        {
            if (!(error is null))
                Logger.LogException(error);

            if (snapshot == null) return;

            // Each document change is published as its own message, together with its change type,
            // so a batch of three changes produces three messages.
            foreach (var documentChange in snapshot.DocumentChanges)
            {
                if (documentChange.Document == null)
                    continue;

                var eventData = new EntityChangedEvent<TModel>(documentChange.Document.ToObject<TModel>(), documentChange.Type);
                EventAggregator.GetEvent<TEvent>().Publish(eventData);
            }
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Only suppresses finalization; the listeners and references are left as they are.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Each subclass is a distinct aggregator channel, so subscribers choose an entity type by the
    /// event class they request.
    /// </summary>
    public class GuestChangedEvent : PubSubEvent<EntityChangedEvent<Guest>> { }
    public class EventChangedEvent : PubSubEvent<EntityChangedEvent<Event>> { }
    public class WishesChangedEvent : PubSubEvent<EntityChangedEvent<WishesEntry>> { }
    public class TableChangedEvent : PubSubEvent<EntityChangedEvent<Table>> { }

    public class EntityChangedEvent<TEntity> where TEntity : BaseEntity
    {
        public EntityChangedEvent(TEntity entity, DocumentChangeType changeType)
        {
            Entity = entity;
            ChangeType = changeType;
        }

        public TEntity Entity { get; }
        public DocumentChangeType ChangeType { get; }

        /// <summary>
        /// Uses an as-cast, so when the entity is not a TNewEntity the result carries a null Entity
        /// while keeping the original ChangeType.
        /// </summary>
        public EntityChangedEvent<TNewEntity> ConvertTo<TNewEntity>() where TNewEntity : BaseEntity
        {
            return new EntityChangedEvent<TNewEntity>(Entity as TNewEntity, ChangeType);
        }
    }
}
