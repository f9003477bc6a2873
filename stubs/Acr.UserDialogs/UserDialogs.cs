// Stand-in for Acr.UserDialogs (not served by any registry here): each dialog goes to ShownDialogs and waits there for the user's answer.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public sealed class UserDialogs
    {
        const string Ok = "OK";
        const string Cancel = "Cancel";

        readonly ProgressDialog _loading = new ProgressDialog();

        UserDialogs()
        {
        }

        /// <summary>
        /// Usable without Init here, whereas on Android Acr.UserDialogs throws if Instance is read
        /// before Init has been called.
        /// </summary>
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>Nothing to set up here: dialogs are shown through <see cref="ShownDialogs"/>.</summary>
        public static void Init(object activity)
        {
        }

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            var options = config.Options.Concat(new[] { config.Destructive, config.Cancel }).Where(o => o != null).ToList();
            return Show("actionsheet", config.Title, null, false, (i, _) => options[i].Action ?? (() => { }), options.Select(o => o.Text).ToArray());
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            return Wait<string>(done =>
            {
                ActionSheetOption Option(string text) => text == null ? null : new ActionSheetOption(text, () => done(text));
                var config = new ActionSheetConfig { Title = title, Cancel = Option(cancel), Destructive = Option(destructive) };
                foreach (var button in buttons)
                {
                    config.Options.Add(Option(button));
                }
                return ActionSheet(config);
            }, cancelToken);
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText });
        }

        public IDisposable Alert(AlertConfig config)
        {
            return Show("alert", config.Title, config.Message, false, (i, _) => () => config.OnAction?.Invoke(), config.OkText ?? Ok);
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            return AlertAsync(new AlertConfig { Message = message, Title = title, OkText = okText }, cancelToken);
        }

        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            return Wait<bool>(done =>
            {
                config.OnAction = () => done(true);
                return Alert(config);
            }, cancelToken);
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            return Show("confirm", config.Title, config.Message, false, (i, _) => () => config.OnAction?.Invoke(i == 0), config.OkText ?? Ok, config.CancelText ?? Cancel);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            return ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText, CancelText = cancelText }, cancelToken);
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            return Wait<bool>(done =>
            {
                config.OnAction = done;
                return Confirm(config);
            }, cancelToken);
        }

        public IDisposable DatePrompt(DatePromptConfig config)
        {
            return Show("date", config.Title, null, true, (i, reply) =>
            {
                var date = config.SelectedDate ?? DateTime.Now;
                // Unlike the date picker of Acr.UserDialogs, a typed reply is parsed as text,
                // invariant culture first and then the current one; unparsable text is refused and
                // the dialog stays open. Cancel reports the preset or current date with Ok false.
                if (i < 0 && !DateTime.TryParse(reply, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) && !DateTime.TryParse(reply, out date))
                {
                    return null;
                }
                return () => config.OnAction?.Invoke(new DatePromptResult(i != 1, date));
            }, config.OkText ?? Ok, config.CancelText ?? Cancel);
        }

        public Task<DatePromptResult> DatePromptAsync(string title = null, DateTime? selectedDate = null, CancellationToken? cancelToken = null)
        {
            return DatePromptAsync(new DatePromptConfig { Title = title, SelectedDate = selectedDate }, cancelToken);
        }

        public Task<DatePromptResult> DatePromptAsync(DatePromptConfig config, CancellationToken? cancelToken = null)
        {
            return Wait<DatePromptResult>(done =>
            {
                config.OnAction = done;
                return DatePrompt(config);
            }, cancelToken);
        }

        public IDisposable TimePrompt(TimePromptConfig config)
        {
            return Show("time", config.Title, null, true, (i, reply) =>
            {
                var time = config.SelectedTime ?? DateTime.Now.TimeOfDay;
                // A typed time goes through TimeSpan.TryParse, so "14:30" is accepted and "2 pm"
                // is refused, which keeps the dialog open.
                if (i < 0 && !TimeSpan.TryParse(reply, out time))
                {
                    return null;
                }
                return () => config.OnAction?.Invoke(new TimePromptResult(i != 1, time));
            }, config.OkText ?? Ok, config.CancelText ?? Cancel);
        }

        public Task<TimePromptResult> TimePromptAsync(string title = null, TimeSpan? selectedTime = null, CancellationToken? cancelToken = null)
        {
            return TimePromptAsync(new TimePromptConfig { Title = title, SelectedTime = selectedTime }, cancelToken);
        }

        public Task<TimePromptResult> TimePromptAsync(TimePromptConfig config, CancellationToken? cancelToken = null)
        {
            return Wait<TimePromptResult>(done =>
            {
                config.OnAction = done;
                return TimePrompt(config);
            }, cancelToken);
        }

        public IDisposable Login(LoginConfig config)
        {
            return Show("login", config.Title, config.Message, true, (i, reply) =>
            {
                // Instead of two fields, a typed reply is split at its first space: "user1 secret
                // word" gives login "user1" and password "secret word", and a reply without a
                // space is refused. The OK and Cancel buttons give LoginValue and an empty
                // password.
                var parts = i < 0 ? reply.Split(new[] { ' ' }, 2) : new[] { config.LoginValue, "" };
                if (parts.Length < 2)
                {
                    return null;
                }
                return () => config.OnAction?.Invoke(new LoginResult(i != 1, parts[0], parts[1]));
            }, config.OkText ?? Ok, config.CancelText ?? Cancel);
        }

        public Task<LoginResult> LoginAsync(string title = null, string message = null, CancellationToken? cancelToken = null)
        {
            return LoginAsync(new LoginConfig { Title = title, Message = message }, cancelToken);
        }

        public Task<LoginResult> LoginAsync(LoginConfig config, CancellationToken? cancelToken = null)
        {
            return Wait<LoginResult>(done =>
            {
                config.OnAction = done;
                return Login(config);
            }, cancelToken);
        }

        public IDisposable Prompt(PromptConfig config)
        {
            return Show("prompt", config.Title, config.Message, true, (i, reply) => () => config.OnAction?.Invoke(new PromptResult(i != 1, i < 0 ? reply : config.Text)), config.OkText ?? Ok, config.CancelText ?? Cancel);
        }

        public Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null)
        {
            var config = new PromptConfig { Message = message, Title = title, OkText = okText, CancelText = cancelText, Placeholder = placeholder, InputType = inputType };
            return PromptAsync(config, cancelToken);
        }

        public Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            return Wait<PromptResult>(done =>
            {
                config.OnAction = done;
                return Prompt(config);
            }, cancelToken);
        }

        /// <summary>The progress and loading dialogs have no cancel button here: onCancel, cancelText and maskType are not used.</summary>
        public IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog { Title = title };
            if (show)
            {
                dialog.Show();
            }
            return dialog;
        }

        public IProgressDialog Progress(ProgressDialogConfig config)
        {
            return Progress(config.Title);
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            // Loading gives the same dialog as Progress here, while Acr.UserDialogs shows a
            // spinner for Loading and a percentage bar for Progress.
            return Progress(title, onCancel, cancelText, show, maskType);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            _loading.Title = title;
            _loading.Show();
        }

        public void HideLoading()
        {
            _loading.Hide();
        }

        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            return Toast(new ToastConfig(title).SetDuration(dismissTimer ?? TimeSpan.FromSeconds(3)));
        }

        /// <summary>The toast is added to <see cref="ShownDialogs.Toasts"/>, which keeps every one.</summary>
        public IDisposable Toast(ToastConfig cfg)
        {
            ShownDialogs.Toast(cfg.Message);
            // Disposing the result does nothing here, unlike Acr.UserDialogs, where it dismisses
            // the toast; duration, colours, position and icon are ignored as well.
            return new Closer(() => { });
        }

        /// <summary>
        /// Puts a dialog on screen. <paramref name="answer"/> gets the index of the pressed button (or -1 and the typed text)
        /// and gives what to do once the dialog has closed, or null when the reply is not accepted.
        /// </summary>
        static IDisposable Show(string kind, string title, string message, bool takesText, Func<int, string, Action> answer, params string[] buttons)
        {
            var dialog = new ShownDialog(kind, title, message, takesText, answer, buttons);
            ShownDialogs.Add(dialog);
            return new Closer(() => ShownDialogs.Close(dialog));
        }

        static Task<T> Wait<T>(Func<Action<T>, IDisposable> show, CancellationToken? cancelToken)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var shown = show(r => result.TrySetResult(r));
            cancelToken?.Register(() =>
            {
                shown.Dispose();
                result.TrySetCanceled();
            });
            return result.Task;
        }

        sealed class ProgressDialog : IProgressDialog
        {
            string _title;

            public string Title
            {
                get { return _title; }
                set
                {
                    _title = value;
                    ShownDialogs.Progress(this, null);
                }
            }

            public void Show() => ShownDialogs.Progress(this, true);

            public void Hide() => ShownDialogs.Progress(this, false);

            public void Dispose() => Hide();
        }

        sealed class Closer : IDisposable
        {
            readonly Action _close;

            public Closer(Action close)
            {
                _close = close;
            }

            public void Dispose() => _close();
        }
    }
}
