/*
 * Runs the data service on its seed data, covering login checks, table membership as guests are
 * added or moved, and text stored in the current culture's language. It also opens pages the way
 * the app navigates, to check each page's view model binding, guest grouping, edit state and when
 * a closed photo page stops following updates. The tests in the "app" collection share one
 * headless app and data folder, so data written by one can still be there in another.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Plugin.CloudFirestore;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Services;
using Wedding.ViewModels;
using Wedding.ViewModels.Common;
using Wedding.ViewModels.OurStory;
using Wedding.Views;
using Xamarin.Forms;
using Xunit;

namespace Wedding.Tests
{
    [Collection("app")]
    public class DataTests
    {
        [Fact]
        public async Task SeedGuestLogsInAndANewGuestJoinsItsTable()
        {
            // A new service with its own aggregator, so the table event below comes only from this
            // service.
            var aggregator = new EventAggregator();
            var service = new ReportServiceProvider(aggregator, new DebugLogger());
            // A wrong code fails and leaves nobody connected; the right code is the last four
            // digits of the phone number.
            Assert.False(await service.LogIn(null, "0639984567", 1111));
            Assert.Null(service.ConnectedGuest);
            Assert.True(await service.LogIn(null, "0639984567", 4567));
            Assert.Equal("Nadia", service.ConnectedGuest.FirstName);

            EntityChangedEvent<Table> tableChange = null;
            Action<EntityChangedEvent<Table>> onTableChanged = change => tableChange = change;
            // With PublisherThread the handler runs inside the publish call, so tableChange is set
            // by the time NewGuest returns and no wait is needed.
            aggregator.GetEvent<TableChangedEvent>().Subscribe(onTableChanged, ThreadOption.PublisherThread);

            // Adding a guest to a table must add its id to the table's Guests list and publish
            // that table as Modified.
            var guest = await service.NewGuest(new Guest { LastName = "Kervan", Phone = "0639980001", TableName = "Mimosa" });

            Assert.Contains(guest.Id, (await service.GetTableByName("Mimosa")).Guests);
            Assert.Equal(DocumentChangeType.Modified, tableChange.ChangeType);
            Assert.Contains(guest.Id, tableChange.Entity.Guests);
        }

        [Fact]
        public async Task MovingAGuestMovesItsIdBetweenTables()
        {
            var service = new ReportServiceProvider(new EventAggregator(), new DebugLogger());
            Assert.True(await service.LogIn(null, "0639983456", 3456));
            var guest = await service.GetGuest("guest5");
            // Read before the change, because the guest object itself is changed and saved below.
            var from = guest.TableName;

            guest.TableName = "Honour";
            await service.UpdateGuest(guest);

            // The update must take the id out of the old table's list and put it into the new one.
            Assert.DoesNotContain("guest5", (await service.GetTableByName(from)).Guests);
            Assert.Contains("guest5", (await service.GetTableByName("Honour")).Guests);
            Assert.Equal("Honour", (await service.GetGuest("guest5")).TableName);
        }

        [Fact]
        public void EventTextsAreWrittenInTheCulturesLanguage()
        {
            // SR.Culture is static and shared by all tests, so it is saved here and put back in
            // the finally block.
            var culture = Resources.SR.Culture;
            try
            {
                var party = new Event { TitleEN = "Party", TitleFR = "Fête" };
                Resources.SR.Culture = new System.Globalization.CultureInfo("fr-FR");
                // Under a French culture, SetTitle writes TitleFR, and FormattedTitle shows it.
                Helpers.HelperExtensions.SetTitle(party, "Grande fête");
                Assert.Equal("Grande fête", party.FormattedTitle);
                Resources.SR.Culture = new System.Globalization.CultureInfo("en-GB");
                Helpers.HelperExtensions.SetContent(party, "Dancing");
                // Under English, SetContent wrote only ContentEN, so the English title keeps its
                // first value and the French content stays null.
                Assert.Equal(("Party", "Grande fête", "Dancing", null), (party.TitleEN, party.TitleFR, party.ContentEN, party.ContentFR));
            }
            finally
            {
                Resources.SR.Culture = culture;
            }
        }

        [Fact]
        public async Task EveryPageGetsItsViewModelBound()
        {
            Assert.True(await ViewModelLocator.Resolve<IReportServiceProvider>().LogIn(null, "0639981234", 1234));
            // Reflects on the navigation service's private mapping from view model type to page
            // type. A null result means the view model has no page of its own and is skipped.
            var viewTypeFor = typeof(NavigationService).GetMethod("GetViewTypeForViewModel", BindingFlags.NonPublic | BindingFlags.Static);

            var pages = 0;
            foreach (var viewModelType in typeof(ViewModelBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(ViewModelBase))))
            {
                var pageType = (Type)viewTypeFor.Invoke(null, new object[] { viewModelType });
                if (pageType == null)
                    continue;
                // Building the page alone must bind a view model of exactly the matching type.
                var page = (Page)Activator.CreateInstance(pageType);
                Assert.IsType(viewModelType, page.BindingContext);
                pages++;
            }
            // Pins the number of view models that have a page, so adding or removing a page
            // changes this number.
            Assert.Equal(23, pages);
        }

        /// <summary>
        /// Opens the view model's page from a root page, as the app navigates, and gives its view model.
        /// </summary>
        private static async Task<TViewModel> Open<TViewModel>(string phone, int code) where TViewModel : ViewModelBase
        {
            // Logs in, puts a new single-page root in place, navigates, and reads the view model
            // off the page now on top.
            Assert.True(await ViewModelLocator.Resolve<IReportServiceProvider>().LogIn(null, phone, code));
            Application.Current.MainPage = new MainNavigationView(new ContentPage());
            await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<TViewModel>();
            return (TViewModel)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext;
        }

        [Fact]
        public async Task GuestsWithoutAPhoneAreAllGrouped()
        {
            var service = ViewModelLocator.Resolve<IReportServiceProvider>();
            Assert.True(await service.LogIn(null, "0639981234", 1234));
            // Two guests with no phone number on the same table.
            await service.NewGuest(new Guest { LastName = "Kervan", TableName = "Orchid" });
            await service.NewGuest(new Guest { LastName = "Lannic", TableName = "Orchid" });

            var grouped = await Open<GroupedGuestsViewModel>("0639981234", 1234);
            // Both must appear in the Orchid group rather than being merged because their phone
            // numbers match.
            Assert.Equal(2, grouped.Guests.Single(g => g.LongName == "Orchid").Count);
        }

        [Fact]
        public void AnEditedGuestStaysSavableWhenAnotherPropertyChanges()
        {
            var edit = ViewModelLocator.Resolve<GuestEditViewModel>();
            edit.LastName = "Kervan";
            edit.Password = 1234;
            // Setting the password after the last name must not clear the change flag that the
            // first edit set.
            Assert.True(edit.HasChanged);
        }

        [Fact]
        public async Task AClosedPhotoPageNoLongerFollowsThePhotos()
        {
            var photos = await Open<OurPhotosViewModel>("0639984567", 4567);
            var shown = photos.Photos;
            Assert.NotEmpty(shown);

            await ((NavigationPage)Application.Current.MainPage).PopAsync();
            // After the page is popped, a forced photo reload must leave the closed view model's
            // collection as the same object it held before.
            await ViewModelLocator.Resolve<IReportServiceProvider>().PreloadPhotosAsync(true);
            Assert.Same(shown, photos.Photos);
        }
    }
}
