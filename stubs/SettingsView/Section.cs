// Stand-in for AiForms.Renderers.SettingsView (not served by any registry here): a titled group of cells.
using System.Collections.Generic;
using Xamarin.Forms;

namespace AiForms.Renderers
{
    [ContentProperty(nameof(Cells))]
    public class Section : Element
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Section));

        public Section()
        {
            Cells = new ChildList<Cell>(this);
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Cells come only from this list; the library's Section can also build them from an
        /// ItemsSource.
        /// </summary>
        public IList<Cell> Cells { get; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var cell in Cells)
            {
                SetInheritedBindingContext(cell, BindingContext);
            }
        }
    }
}
