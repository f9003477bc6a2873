/*
 * Declares the contract for the signed-in guest and the stored data. It covers login and logout
 * with a Plugin.FirebaseAuth user, file download and upload by path, and create, read, update and
 * delete calls for guests, events, wishes and tables. It also reads photos and the Emergency and
 * TextLocation records, which are fetched without an id. Being INotifyPropertyChanged, an
 * implementation can report changes to ConnectedGuest and LoadedPhotos to bindings, and
 * IDisposable leaves releasing it to its owner.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Plugin.FirebaseAuth;
using Wedding.Infrastructure.Models;

namespace Wedding.Services
{
    /// <summary>
    /// The app's only way to its data: the connected guest and the stored collections.
    /// </summary>
    public interface IReportServiceProvider : INotifyPropertyChanged, IDisposable
    {
        Guest ConnectedGuest { get; }

        ObservableCollection<PhotoEntry> LoadedPhotos { get; }

        /// <summary>
        /// The password arrives as an int, so a code typed with leading zeros, such as 0042,
        /// reaches an implementation as 42.
        /// </summary>
        Task<bool> LogIn(IUser user, string phone, int password);

        Task LogOut();

        Task ReloadUser();

        Task PreloadPhotosAsync(bool forceNow = false);

        Task<Uri> DownloadUrl(string filePath);

        Task<Stream> DownloadFile(string filePath);

        Task<Uri> UploadFile(Stream stream, string path, string contentType);

        Task<Guest> NewGuest(Guest value);

        Task UpdateGuest(Guest value);

        Task<IEnumerable<Guest>> GetGuests(SideType? side = null);

        Task<IEnumerable<Guest>> GetUnconfirmedGuests(SideType? side = null);

        Task<Guest> GetGuestByPhone(string phone);

        Task<Guest> GetGuest(string id);

        Task DeleteGuest(string id);

        Task<Event> NewEvent(Event value);

        Task UpdateEvent(Event value);

        Task<IEnumerable<Event>> GetEvents(bool visibleOnly = true);

        Task<Event> GetEvent(string id);

        Task DeleteEvent(string id);

        Task<IEnumerable<Photo>> GetPhotos(bool visibleOnly = true);

        Task<Photo> GetPhoto(string id);

        Task<WishesEntry> NewWishes(WishesEntry value);

        Task UpdateWishes(WishesEntry value);

        Task<IEnumerable<WishesEntry>> GetWishes(bool visibleOnly = true);

        /// <summary>
        /// Called with no arguments, GetWishes() binds to the bool overload above, since this one
        /// has no default, so visibleOnly is passed as true.
        /// </summary>
        Task<WishesEntry> GetWishes(string id);

        Task DeleteWishes(string id);

        Task<Table> NewTable(Table value);

        Task UpdateTable(Table value);

        Task<IEnumerable<Table>> GetTables();

        Task<Table> GetTable(string id);

        Task<Table> GetTableByName(string name);

        Task DeleteTable(string id);

        Task<Emergency> GetEmergency();

        Task<TextLocation> GetTextLocation();
    }
}
