/*
 * Base for the screens' view models: it tracks connectivity, shows and hides a shared loading
 * dialog, and wraps dialogs, toasts and navigation so they run on the main thread. Loading is
 * reference counted across all instances through one static counter, so the dialog appears on the
 * first BeginLoading and goes away on the matching last EndLoading or on a forced cleanup.
 * Failures in dialogs and navigation go through HandleException, which clears loading, logs the
 * innermost exception and hands it back as a faulted task. The connectivity handler added in the
 * constructor is removed only by Destroy.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Wedding.Helpers;
using Wedding.Infrastructure;
using Wedding.Infrastructure.Events;
using Wedding.Infrastructure.Navigation;
using Wedding.Resources;
using Wedding.Services;
using Xamarin.Forms;

namespace Wedding.ViewModels
{
    public class ViewModelBase : ExtendedBindableObject
    {
        #region Fields

        /// <summary>
        /// Image file names swapped into StatusIcon as the network goes up or down.
        /// </summary>
        private const string ConnectionStatusImageOn = "ic_action_cast_on.png";
        private const string ConnectionStatusImageOff = "ic_action_cast_off.png";
        /// <summary>
        /// Static, so it counts loading requests from every view model together; IsBusy is true
        /// while any of them is loading.
        /// </summary>
        private static int _loadingCounter;
        private bool _connected;
        private string _title = string.Empty;
        private string _icon = string.Empty;
        private string _statusIcon = ConnectionStatusImageOff;
        private string _loadingMessage = SR.label_loading;
        private EventHandler<ConnectivityChangedEventArgs> _connectivityChanged;
        protected readonly IDialogService DialogService;
        protected readonly INavigationService NavigationService;
        protected readonly ILoggerFacade Logger;
        protected readonly IEventAggregator Aggregator;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Each service is required, and a null one throws ArgumentNullException before any
        /// subscription is made.
        /// </summary>
        public ViewModelBase(IDialogService dialogService, INavigationService navigationService, IEventAggregator aggregator, ILoggerFacade logger)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            Aggregator = aggregator ?? throw new ArgumentNullException(nameof(aggregator));
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            NavigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            // A Loading message replaces the text that BeginLoading shows when it is called
            // without text.
            MessagingCenter.Subscribe<Message>(this, Message.Loading, w =>
            {
                _loadingMessage = w.GetValue<string>();
            });
            CheckConnectionState();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Computed from the shared counter; no setter raises a change for it.
        /// </summary>
        public bool IsBusy => _loadingCounter > 0;
        public string Title { get => _title; set => SetProperty(ref _title, value); }
        public string Icon { get => _icon; set => SetProperty(ref _icon, value); }
        public string StatusIcon { get => _statusIcon; set => SetProperty(ref _statusIcon, value); }
        public bool Connected { get => _connected; set => SetProperty(ref _connected, value); }

        #endregion Properties

        #region Utilities

        private static string ButtonTextOk => SR.label_ok;

        #endregion Utilities

        #region Methods

        /// <summary>
        /// Modes other than To and From return an already completed task.
        /// </summary>
        internal Task RaiseNavigate(NavigationMode mode, INavigationParameters parameters)
        {
            switch (mode)
            {
                case NavigationMode.To:
                    return OnNavigatedTo(parameters);

                case NavigationMode.From:
                    return OnNavigatedFrom(parameters);
            }

            return Task.FromResult(false);
        }

        protected virtual void StartRefreshing()
        {
            // Broadcasts true under the ListRefreshing key; StopRefreshing sends false under the
            // same key.
            new Message(true, Message.ListRefreshing).Send();
        }

        protected virtual void StopRefreshing()
        {
            new Message(false, Message.ListRefreshing).Send();
        }

        private void CheckConnectionState()
        {
            Connected = CrossConnectivity.Current.IsConnected;
            StatusIcon = Connected ? ConnectionStatusImageOn : ConnectionStatusImageOff;
            // Kept so that Destroy can remove it, and the view model is not held by the plug-in.
            _connectivityChanged = (s, e) =>
            {
                Connected = e.IsConnected;
                StatusIcon = Connected ? ConnectionStatusImageOn : ConnectionStatusImageOff;
            };
            CrossConnectivity.Current.ConnectivityChanged += _connectivityChanged;
        }

        protected virtual Task OnNavigatedTo(INavigationParameters parameters)
        {
            return Task.FromResult(false);
        }

        protected virtual Task OnNavigatedFrom(INavigationParameters parameters)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Only the call that moves the counter from 0 to 1 shows the dialog, with text falling
        /// back to the last Loading message and then the default label. Example: BeginLoading twice
        /// and EndLoading once leaves the counter at 1 and the dialog visible.
        /// </summary>
        protected void BeginLoading(string text = null)
        {
            if (Interlocked.Increment(ref _loadingCounter) == 1)
                RunOnMainThread(() => { DialogService.ShowLoading(text ?? _loadingMessage ?? SR.label_loading); });
        }

        /// <summary>
        /// Without force it returns when nothing is loading, so the counter does not go below zero;
        /// otherwise it decrements and hides the dialog on reaching zero. Forcing resets the
        /// counter to zero and hides the dialog even if other callers still have loads open.
        /// </summary>
        protected void EndLoading(bool forceCleanup = false)
        {
            if (!IsBusy && !forceCleanup)
                return;

            if (forceCleanup)
            {
                Interlocked.Exchange(ref _loadingCounter, 0);
                RunOnMainThread(() => { DialogService.HideLoading(); });
            }
            else
            {
                if (Interlocked.Decrement(ref _loadingCounter) <= 0)
                    RunOnMainThread(() => { DialogService.HideLoading(); });
            }
        }

        /// <summary>
        /// GetBaseException unwraps the chain of inner exceptions to the innermost one. Awaiting
        /// the returned task rethrows it, so awaiting callers still see the failure after loading
        /// has been cleared and the error logged.
        /// </summary>
        protected virtual Task HandleException(Exception ex)
        {
            EndLoading(true);
            var exception = ex.GetBaseException();
            Logger.LogException(exception);
            return Task.FromException(exception);
        }

        /// <summary>
        /// Overrides need to call this base so the connectivity handler is unhooked.
        /// </summary>
        public virtual void Destroy()
        {
            CrossConnectivity.Current.ConnectivityChanged -= _connectivityChanged;
            Logger.LogDebug($"{Title} is being Destroyed!");
        }

        /// <summary>
        /// A blank title or message throws before anything is shown; a blank button text falls back
        /// to the OK label.
        /// </summary>
        protected async Task DisplayDialog(string title, string message, string buttonText)
        {
            if (string.IsNullOrWhiteSpace(title))
                throw new ArgumentException("Value cannot be null or white space.", nameof(title));
            if (string.IsNullOrWhiteSpace(message))
                throw new ArgumentException("Value cannot be null or white space.", nameof(message));
            if (string.IsNullOrWhiteSpace(buttonText))
                buttonText = ButtonTextOk;
            try
            {
                await DialogService.AlertAsync(message, title, buttonText).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await HandleException(ex).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// All four texts are required. Because the base HandleException rethrows, the false return
        /// is reached only when an override completes its task normally.
        /// </summary>
        protected async Task<bool> DisplayDialog(string title, string message, string acceptButtonText, string cancellationButtonText)
        {
            if (string.IsNullOrWhiteSpace(title))
                throw new ArgumentException("Value cannot be null or white space.", nameof(title));
            if (string.IsNullOrWhiteSpace(message))
                throw new ArgumentException("Value cannot be null or white space.", nameof(message));
            if (string.IsNullOrWhiteSpace(acceptButtonText))
                throw new ArgumentException("Value cannot be null or white space.", nameof(acceptButtonText));
            if (string.IsNullOrWhiteSpace(cancellationButtonText))
                throw new ArgumentException("Value cannot be null or white space.", nameof(cancellationButtonText));
            try
            {
                return await DialogService.ConfirmAsync(message, title, acceptButtonText, cancellationButtonText)
                                          .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await HandleException(ex).ConfigureAwait(false);
            }
            return false;
        }

        protected void ConfirmDialog(string title, string message, string acceptButtonText, string cancellationButtonText, Func<Task> onConfirmFunc)
        {
            // The confirm dialog starts from the main thread; the confirmed work then runs on the
            // thread pool via Task.Run.
            RunOnMainThread(async () =>
            {
                if (await DisplayDialog(title, message, acceptButtonText, cancellationButtonText).ConfigureAwait(false))
                {
                    // Task.Run awaits the confirmed work itself, so a failure in it is logged here.
                    try
                    {
                        await Task.Run(onConfirmFunc).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                }
            });
        }

        protected void ToastInfo(string message)
        {
            // Info toasts show for five seconds at the top in green with white text; ToastWarning
            // differs only in its orange-red colour and icon.
            var toastConfig = new ToastConfig(message)
                              .SetDuration(TimeSpan.FromSeconds(5))
                              .SetBackgroundColor(Color.ForestGreen)
                              .SetMessageTextColor(Color.White)
                              .SetPosition(ToastPosition.Top)
                              .SetIcon("ic_action_info.png");
            RunOnMainThread(() => { DialogService.Toast(toastConfig); });
        }

        protected void ToastWarning(string message)
        {
            var toastConfig = new ToastConfig(message)
                              .SetDuration(TimeSpan.FromSeconds(5))
                              .SetBackgroundColor(Color.OrangeRed)
                              .SetMessageTextColor(Color.White)
                              .SetPosition(ToastPosition.Top)
                              .SetIcon("ic_action_warning.png");
            RunOnMainThread(() => { DialogService.Toast(toastConfig); });
        }

        /// <summary>
        /// Navigation errors go through HandleException, which clears loading and logs before the
        /// error is rethrown.
        /// </summary>
        protected virtual async Task GoBack(INavigationParameters parameters)
        {
            try
            {
                await NavigationService.NavigateBackAsync(parameters).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await HandleException(ex).ConfigureAwait(false);
            }
        }

        public void RunOnMainThread(Action action)
        {
            ThreadHelper.RunOnMainThread(action);
        }

        /// <summary>
        /// Turns a main-thread dispatch into an awaitable task: the completion source finishes when
        /// the action's task does and carries its exception, so callers can await the work and
        /// catch its failures. Being static, it needs no instance.
        /// </summary>
        public static Task RunOnMainThreadAsync(Func<Task> action)
        {
            var completionSource = new TaskCompletionSource<object>();
            ThreadHelper.RunOnMainThread(async() =>
            {
                try
                {
                    await action.Invoke().ConfigureAwait(false);
                    completionSource.SetResult(null);
                }
                catch (Exception ex)
                {
                    completionSource.SetException(ex);
                }
            });
            return completionSource.Task;
        }

        #endregion Methods
    }
}
