using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Wedding.Controls.Behaviors
{
    /// <summary>
    /// Runs Command when the list raises the event named EventName, with the event's arguments as
    /// parameter when PassEventArgument is set. The Command binding resolves against the list's
    /// BindingContext.
    /// </summary>
    public class EventToCommand : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommand));

        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName { get; set; }

        public bool PassEventArgument { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListBindingContextChanged;

            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event {EventName}");
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            _eventInfo.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnListBindingContextChanged;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            var parameter = PassEventArgument ? e : null;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
