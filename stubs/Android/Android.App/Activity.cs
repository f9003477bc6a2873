// Stand-in for Android.App's Activity and Application (the Android host): starting an activity
// creates it and runs its OnCreate, on the main looper after the current message as Android
// does; intents for other apps are recorded in Activity.StartedIntents.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Plugin.CurrentActivity;

namespace Android.App
{
    public class Activity : Context
    {
        private static readonly AppendOnlyList<Intent> _startedIntents = new AppendOnlyList<Intent>();

        /// <summary>
        /// Every intent given to StartActivity(Intent), oldest first.
        /// </summary>
        public static IReadOnlyList<Intent> StartedIntents => _startedIntents;

        public Window Window { get; } = new Window();

        /// <summary>
        /// The host's start of an activity: creates it, makes it the current activity and runs its
        /// OnCreate with no saved state.
        /// </summary>
        public static Activity Launch(Type activityType)
        {
            var activity = (Activity)System.Activator.CreateInstance(activityType);
            CrossCurrentActivity.Current.Activity = activity;
            activity.OnCreate(null);
            return activity;
        }

        public void StartActivity(Type type)
        {
            if (Looper.MainLooper != null)
                Looper.MainLooper.Post(() => Launch(type));
            else
                Launch(type);
        }

        public void StartActivity(Intent intent)
        {
            _startedIntents.Add(intent);
            Log.Info("ActivityManager", "START " + intent);
        }

        public virtual View OnCreateView(string name, Context context, IAttributeSet attrs) => null;

        public virtual View OnCreateView(View parent, string name, Context context, IAttributeSet attrs) => OnCreateView(name, context, attrs);

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class AlertDialog : Java.Lang.Object
    {
        /// <summary>
        /// Nothing is shown: Show logs the dialog's title and message.
        /// </summary>
        public class Builder
        {
            private string _title;
            private string _message;

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => this;

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => this;

            public void Show() => Log.Info("AlertDialog", _title + ": " + _message);
        }
    }
}
