/*
 * Passes every dialog request straight to the shared Acr.UserDialogs instance and keeps no state
 * of its own. Each kind of dialog comes as a config overload and a simpler parameter overload, and
 * as a handle-returning call and an awaitable one. The plain-string overloads of Alert,
 * AlertAsync, ConfirmAsync, PromptAsync and LoginAsync first turn each literal backslash-n pair in
 * the message into a real line break, while config overloads pass their text unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Wedding.Services
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Config overloads return the library's IDisposable handle at once rather than awaiting
        /// the user's choice, which is handled through what the config itself carries.
        /// </summary>
        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            return UserDialogs.Instance.ActionSheet(config);
        }

        /// <summary>
        /// The buttons follow the optional token as a params array, so positional callers must pass
        /// the token, or null, before the button texts; named arguments avoid this.
        /// </summary>
        public async Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            // ConfigureAwait(false) means this method does not resume on the caller's context,
            // which is fine because nothing here runs after the await.
            return await UserDialogs.Instance.ActionSheetAsync(title, cancel, destructive, cancelToken, buttons).ConfigureAwait(false);
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            // A message holding the two characters \ and n, such as Saved\nThanks typed literally,
            // is shown on two lines. A null message throws NullReferenceException here, before the
            // library is reached.
            return UserDialogs.Instance.Alert(message.Replace("\\n", Environment.NewLine), title, okText);
        }

        public IDisposable Alert(AlertConfig config)
        {
            return UserDialogs.Instance.Alert(config);
        }

        public async Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            await UserDialogs.Instance.AlertAsync(message.Replace("\\n", Environment.NewLine), title, okText, cancelToken).ConfigureAwait(false);
        }

        public async Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            await UserDialogs.Instance.AlertAsync(config, cancelToken).ConfigureAwait(false);
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            return UserDialogs.Instance.Confirm(config);
        }

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            // This uses the same line-break conversion as Alert; the returned bool is the
            // library's answer for the OK or cancel choice.
            return await UserDialogs.Instance.ConfirmAsync(message.Replace("\\n", Environment.NewLine), title, okText, cancelText, cancelToken).ConfigureAwait(false);
        }

        public async Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            return await UserDialogs.Instance.ConfirmAsync(config, cancelToken).ConfigureAwait(false);
        }

        public IDisposable DatePrompt(DatePromptConfig config)
        {
            return UserDialogs.Instance.DatePrompt(config);
        }

        public async Task<DatePromptResult> DatePromptAsync(string title = null, DateTime? selectedDate = null, CancellationToken? cancelToken = null)
        {
            return await UserDialogs.Instance.DatePromptAsync(title, selectedDate, cancelToken).ConfigureAwait(false);
        }

        public async Task<DatePromptResult> DatePromptAsync(DatePromptConfig config, CancellationToken? cancelToken = null)
        {
            return await UserDialogs.Instance.DatePromptAsync(config, cancelToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Pairs with ShowLoading, which returns no handle of its own to close the indicator.
        /// </summary>
        public void HideLoading()
        {
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Unlike ShowLoading, this returns the IProgressDialog, so the caller keeps it to control
        /// this one dialog.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            return UserDialogs.Instance.Loading(title, onCancel, cancelText, show, maskType);
        }

        public IDisposable Login(LoginConfig config)
        {
            return UserDialogs.Instance.Login(config);
        }

        public async Task<LoginResult> LoginAsync(string title = null, string message = null, CancellationToken? cancelToken = null)
        {
            // Here the message is checked with ?., so LoginAsync, unlike the other string
            // overloads, accepts a null message.
            return await UserDialogs.Instance.LoginAsync(title, message?.Replace("\\n", Environment.NewLine), cancelToken).ConfigureAwait(false);
        }

        public async Task<LoginResult> LoginAsync(LoginConfig config, CancellationToken? cancelToken = null)
        {
            return await UserDialogs.Instance.LoginAsync(config, cancelToken).ConfigureAwait(false);
        }

        public IProgressDialog Progress(ProgressDialogConfig config)
        {
            return UserDialogs.Instance.Progress(config);
        }

        public IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            return UserDialogs.Instance.Progress(title, onCancel, cancelText, show, maskType);
        }

        public IDisposable Prompt(PromptConfig config)
        {
            return UserDialogs.Instance.Prompt(config);
        }

        public async Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null)
        {
            // Only the message gets the line-break conversion; the title, button texts and
            // placeholder pass through unchanged.
            return await UserDialogs.Instance.PromptAsync(message.Replace("\\n", Environment.NewLine), title, okText, cancelText, placeholder, inputType, cancelToken).ConfigureAwait(false);
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            return await UserDialogs.Instance.PromptAsync(config, cancelToken).ConfigureAwait(false);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            UserDialogs.Instance.ShowLoading(title, maskType);
        }

        public IDisposable TimePrompt(TimePromptConfig config)
        {
            return UserDialogs.Instance.TimePrompt(config);
        }

        public async Task<TimePromptResult> TimePromptAsync(TimePromptConfig config, CancellationToken? cancelToken = null)
        {
            return await UserDialogs.Instance.TimePromptAsync(config, cancelToken).ConfigureAwait(false);
        }

        public async Task<TimePromptResult> TimePromptAsync(string title = null, TimeSpan? selectedTime = null, CancellationToken? cancelToken = null)
        {
            return await UserDialogs.Instance.TimePromptAsync(title, selectedTime, cancelToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Toast gets no backslash-n conversion, and a null dismissTimer leaves the display time to
        /// the library.
        /// </summary>
        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            return UserDialogs.Instance.Toast(title, dismissTimer);
        }

        public IDisposable Toast(ToastConfig cfg)
        {
            return UserDialogs.Instance.Toast(cfg);
        }
    }
}
