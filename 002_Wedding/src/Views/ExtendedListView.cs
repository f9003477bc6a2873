/*
 * List view that turns lifecycle notifications from an attached ViewLifecycleEffect into bindable
 * commands, and lets a messaging-center broadcast drive its refreshing indicator. The constructor
 * wires the effect's Loaded and Unloaded events to the two handlers below. Each handler runs its
 * command with a null parameter.
 */
using System;
using System.Windows.Input;
using Wedding.Controls.Effects;
using Wedding.Infrastructure;
using Xamarin.Forms;

namespace Wedding.Views
{
    public class ExtendedListView : ListView
    {
        public ExtendedListView()
        {
            var effect = new ViewLifecycleEffect();
            effect.Loaded += OnPageLoaded;
            effect.Unloaded += OnPageUnloaded;

            Effects.Add(effect);

            // Each instance subscribes itself, so one ListRefreshing message sets IsRefreshing on
            // every subscribed list from the message's bool payload.
            MessagingCenter.Subscribe<Message>(this, Message.ListRefreshing, (w) => IsRefreshing = w.GetValue<bool>());
        }
        public static readonly BindableProperty LoadedCommandProperty =
            BindableProperty.Create("LoadedCommand", typeof(ICommand), typeof(ExtendedListView), null);

        public static readonly BindableProperty UnloadedCommandProperty =
          BindableProperty.Create("UnloadedCommand", typeof(ICommand), typeof(ExtendedListView), null);

        public ICommand LoadedCommand
        {
            get { return (ICommand)GetValue(LoadedCommandProperty); }
            set { SetValue(LoadedCommandProperty, value); }
        }
        public ICommand UnloadedCommand
        {
            get { return (ICommand)GetValue(UnloadedCommandProperty); }
            set { SetValue(UnloadedCommandProperty, value); }
        }

        void OnPageLoaded(object sender, EventArgs e)
        {
            // A null command, or one whose CanExecute returns false, is skipped without error.
            if (LoadedCommand != null && LoadedCommand.CanExecute(null))
            {
                LoadedCommand.Execute(null);
            }
        }

        void OnPageUnloaded(object sender, EventArgs e)
        {
            // Same rule as on load: run only when bound and executable.
            if (UnloadedCommand != null && UnloadedCommand.CanExecute(null))
            {
                UnloadedCommand.Execute(null);
            }
        }
    }
}
