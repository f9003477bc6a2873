// Stand-in for Acr.UserDialogs (not served by any registry here): the screen's dialogs, for the device program and the tests to read and answer.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    /// <summary>One dialog on screen, waiting for the user's answer.</summary>
    public sealed class ShownDialog
    {
        readonly Func<int, string, Action> _answer;
        readonly List<string> _buttons;

        internal ShownDialog(string kind, string title, string message, bool takesText, Func<int, string, Action> answer, string[] buttons)
        {
            Kind = kind;
            Title = title;
            Message = message;
            TakesText = takesText;
            _answer = answer;
            _buttons = new List<string>(buttons);
        }

        /// <summary>"alert", "confirm", "prompt", "actionsheet", "date", "time" or "login".</summary>
        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }

        /// <summary>The answers that close the dialog, in order: OK and Cancel texts, or the sheet's buttons.</summary>
        public IReadOnlyList<string> Buttons => _buttons;

        /// <summary>Prompt, login, date and time: a typed reply is the value, confirmed with OK.</summary>
        public bool TakesText { get; }

        /// <summary>
        /// Presses the button whose text equals <paramref name="reply"/> (case-insensitive); where the dialog takes text,
        /// any other reply is typed and confirmed. False when the reply is not accepted or the dialog is closed already.
        /// </summary>
        public bool Answer(string reply)
        {
            if (reply == null)
            {
                return false;
            }
            var button = _buttons.FindIndex(b => string.Equals(b, reply, StringComparison.OrdinalIgnoreCase));
            var done = button >= 0 || TakesText ? _answer(button, reply) : null;
            if (done == null || !ShownDialogs.Close(this))
            {
                return false;
            }
            done();
            return true;
        }
    }

    /// <summary>What the dialogs show now. Changed is raised on the thread that made the change.</summary>
    public static class ShownDialogs
    {
        static readonly object Gate = new object();
        static readonly List<ShownDialog> OpenDialogs = new List<ShownDialog>();
        static readonly List<IProgressDialog> Progresses = new List<IProgressDialog>();
        static readonly List<string> ToastList = new List<string>();

        /// <summary>Open dialogs, oldest first.</summary>
        public static IReadOnlyList<ShownDialog> Open
        {
            get { lock (Gate) { return OpenDialogs.ToArray(); } }
        }

        /// <summary>Title of the loading or progress dialog on screen ("" when it has none), or null.</summary>
        public static string Loading
        {
            get { lock (Gate) { return Progresses.Count == 0 ? null : Progresses[Progresses.Count - 1].Title ?? ""; } }
        }

        /// <summary>Every toast message shown so far, in order.</summary>
        public static IReadOnlyList<string> Toasts
        {
            get { lock (Gate) { return ToastList.ToArray(); } }
        }

        public static event Action Changed;

        internal static void Add(ShownDialog dialog) => Update(() => { OpenDialogs.Add(dialog); return true; });

        internal static bool Close(ShownDialog dialog) => Update(() => OpenDialogs.Remove(dialog));

        internal static void Toast(string message) => Update(() => { ToastList.Add(message); return true; });

        /// <summary>Shows (true) or hides (false) a progress dialog; null tells that its title changed.</summary>
        internal static void Progress(IProgressDialog dialog, bool? show) => Update(() =>
        {
            var shown = Progresses.Contains(dialog);
            if (show == false)
            {
                Progresses.Remove(dialog);
            }
            else if (show == true && !shown)
            {
                Progresses.Add(dialog);
            }
            return shown || show == true;
        });

        static bool Update(Func<bool> change)
        {
            bool changed;
            lock (Gate)
            {
                changed = change();
            }
            if (changed)
            {
                Changed?.Invoke();
            }
            return changed;
        }
    }
}
