using System;
using Xamarin.Forms;

namespace Wedding.Controls.Effects
{
    /// <summary>
    /// Tells when the view it is added to is attached to (Loaded) and detached from (Unloaded)
    /// its platform view.
    /// </summary>
    public class ViewLifecycleEffect : RoutingEffect
    {
        public ViewLifecycleEffect() : base("Wedding.ViewLifecycleEffect")
        {
        }

        public event EventHandler<EventArgs> Loaded;

        public event EventHandler<EventArgs> Unloaded;

        protected override void OnAttached() => Loaded?.Invoke(Element, EventArgs.Empty);

        protected override void OnDetached() => Unloaded?.Invoke(Element, EventArgs.Empty);
    }
}
