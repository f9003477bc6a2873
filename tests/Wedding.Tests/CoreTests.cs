/*
 * Checks the app's core plumbing inside the shared headless app: which objects the view model
 * locator shares and which it builds anew, when the login command re-queries its state, background
 * delivery and unsubscription in the event aggregator, parameters coming back from a page being
 * left, and an image made from bytes that can be read more than once.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Plugin.CloudFirestore;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Infrastructure.Navigation;
using Wedding.Services;
using Wedding.ViewModels;
using Wedding.ViewModels.Common;
using Wedding.Views;
using Xamarin.Forms;
using Xunit;

namespace Wedding.Tests
{
    /// <summary>
    /// Joining the "app" collection gives these tests the one HeadlessApp fixture that starts Forms
    /// and sets Application.Current. xUnit runs the tests of a collection one after another, so
    /// they never race on the shared MainPage or on the logged-in account.
    /// </summary>
    [Collection("app")]
    public class CoreTests
    {
        [Fact]
        public void LocatorSharesServicesButBuildsEachViewModelAnew()
        {
            // Services must be singletons, so the same instance comes back on each resolve, while
            // each view model resolve must build a new object.
            Assert.Same(ViewModelLocator.Resolve<IReportServiceProvider>(), ViewModelLocator.Resolve<IReportServiceProvider>());
            Assert.Same(ViewModelLocator.Resolve<IEventAggregator>(), ViewModelLocator.Resolve<IEventAggregator>());
            Assert.NotSame(ViewModelLocator.Resolve<LoginViewModel>(), ViewModelLocator.Resolve<LoginViewModel>());
        }

        [Fact]
        public void SignInFollowsTheObservedPhoneAndCode()
        {
            var login = ViewModelLocator.Resolve<LoginViewModel>();
            int changes = 0;
            // Counts how often the command tells the UI to re-query whether it can run.
            login.LoginCommand.CanExecuteChanged += (s, e) => changes++;

            login.Phone = "0639984567";
            login.Password = null;
            // A phone number alone is not enough; the login command also needs a code.
            Assert.False(login.LoginCommand.CanExecute(null));

            // "4567" is the last four digits of the phone number above.
            login.Password = "4567";
            Assert.True(login.LoginCommand.CanExecute(null));
            // Two raises are expected over the three assignments above, so this count pins how
            // often property changes re-query the command.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void PublishedEventReachesBackgroundSubscriberUntilUnsubscribed()
        {
            // A fresh aggregator, so no subscriber from another test can receive this event.
            var aggregator = new EventAggregator();
            var subscriber = new Subscriber();
            aggregator.GetEvent<GuestChangedEvent>().Subscribe(subscriber.OnGuestChanged, ThreadOption.BackgroundThread);

            aggregator.GetEvent<GuestChangedEvent>().Publish(new EntityChangedEvent<Guest>(new Guest { Id = "g1" }, DocumentChangeType.Added));

            // Delivery is asynchronous with BackgroundThread, so the test waits on the
            // subscriber's signal and gives up after five seconds.
            Assert.True(subscriber.Received.Wait(5000));
            Assert.Equal("g1", subscriber.Payload.Entity.Id);
            // The handler must have run on a thread other than the one that published.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, subscriber.ThreadId);

            subscriber.Received.Reset();
            // Unsubscribe gets a new delegate for the same method and target. Delegates compare
            // equal by target and method, so this removes the one subscribed above.
            aggregator.GetEvent<GuestChangedEvent>().Unsubscribe(subscriber.OnGuestChanged);
            aggregator.GetEvent<GuestChangedEvent>().Publish(new EntityChangedEvent<Guest>(new Guest { Id = "g2" }, DocumentChangeType.Added));
            // Only a short wait here: nothing should arrive, and 300 ms only bounds how long the
            // test lingers.
            Assert.False(subscriber.Received.Wait(300));
        }

        [Fact]
        public async Task NavigationTellsThePageBeingLeft()
        {
            // Logs in as the married account; its code 1234 is the last four digits of its phone
            // number.
            Assert.True(await ViewModelLocator.Resolve<IReportServiceProvider>().LogIn(null, "0639981234", 1234));
            var navigation = ViewModelLocator.Resolve<INavigationService>();
            // A new navigation root holding a single page, so there is nothing to go back to yet.
            Application.Current.MainPage = new MainNavigationView(new ContentPage());
            Assert.False(navigation.CanNavigateBack);

            await navigation.NavigateToAsync<GuestViewModel>(new NavigationParameters { { "guestId", "guest3" } });
            Assert.True(navigation.CanNavigateBack);
            var back = new NavigationParameters();
            await navigation.NavigateBackAsync(back);
            // The same parameters object passed to NavigateBackAsync now holds the guestId the
            // page was opened with, so going back must let the page being left write into it.
            Assert.Equal("guest3", back["guestId"]);
        }

        [Fact]
        public async Task AnImageGivenAsBytesLoadsMoreThanOnce()
        {
            var bytes = new byte[] { 1, 2, 3 };
            var source = (StreamImageSource)Helpers.ImageHelper.LoadImage(bytes, null);
            for (int i = 0; i < 2; i++)
                using (var stream = await source.Stream(CancellationToken.None))
                using (var copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    Assert.Equal(bytes, copy.ToArray());
                }
        }

        /// <summary>
        /// Records what the aggregator delivered and on which thread, then signals the waiting
        /// test.
        /// </summary>
        private class Subscriber
        {
            public ManualResetEventSlim Received { get; } = new ManualResetEventSlim();
            public EntityChangedEvent<Guest> Payload { get; private set; }
            public int ThreadId { get; private set; }

            public void OnGuestChanged(EntityChangedEvent<Guest> payload)
            {
                Payload = payload;
                ThreadId = Thread.CurrentThread.ManagedThreadId;
                Received.Set();
            }
        }
    }
}
