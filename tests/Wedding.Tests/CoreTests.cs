using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Plugin.CloudFirestore;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Models;
using Wedding.Services;
using Wedding.ViewModels;
using Xunit;

namespace Wedding.Tests
{
    [Collection("app")]
    public class CoreTests
    {
        [Fact]
        public void LocatorSharesServicesButBuildsEachViewModelAnew()
        {
            Assert.Same(ViewModelLocator.Resolve<IReportServiceProvider>(), ViewModelLocator.Resolve<IReportServiceProvider>());
            Assert.Same(ViewModelLocator.Resolve<IEventAggregator>(), ViewModelLocator.Resolve<IEventAggregator>());
            Assert.NotSame(ViewModelLocator.Resolve<LoginViewModel>(), ViewModelLocator.Resolve<LoginViewModel>());
        }

        [Fact]
        public void SignInFollowsTheObservedPhoneAndCode()
        {
            var login = ViewModelLocator.Resolve<LoginViewModel>();
            int changes = 0;
            login.LoginCommand.CanExecuteChanged += (s, e) => changes++;

            login.Phone = "0639984567";
            login.Password = null;
            Assert.False(login.LoginCommand.CanExecute(null));

            login.Password = "4567";
            Assert.True(login.LoginCommand.CanExecute(null));
            Assert.Equal(2, changes);
        }

        [Fact]
        public void PublishedEventReachesBackgroundSubscriberUntilUnsubscribed()
        {
            var aggregator = new EventAggregator();
            var subscriber = new Subscriber();
            aggregator.GetEvent<GuestChangedEvent>().Subscribe(subscriber.OnGuestChanged, ThreadOption.BackgroundThread);

            aggregator.GetEvent<GuestChangedEvent>().Publish(new EntityChangedEvent<Guest>(new Guest { Id = "g1" }, DocumentChangeType.Added));

            Assert.True(subscriber.Received.Wait(5000));
            Assert.Equal("g1", subscriber.Payload.Entity.Id);
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, subscriber.ThreadId);

            subscriber.Received.Reset();
            aggregator.GetEvent<GuestChangedEvent>().Unsubscribe(subscriber.OnGuestChanged);
            aggregator.GetEvent<GuestChangedEvent>().Publish(new EntityChangedEvent<Guest>(new Guest { Id = "g2" }, DocumentChangeType.Added));
            Assert.False(subscriber.Received.Wait(300));
        }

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
