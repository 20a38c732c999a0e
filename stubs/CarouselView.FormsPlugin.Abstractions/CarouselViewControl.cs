// Stand-in for the CarouselView.FormsPlugin plug-in (not served here): shows the item at Position
// through the ItemTemplate, as the carousel does between swipes.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class CarouselViewControl : ContentView
    {
        /// <summary>
        /// Only a new ItemsSource redraws here; setting Position or ItemTemplate afterwards changes
        /// nothing shown, unlike the plug-in, which scrolls to a new Position.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null, propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowItem());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        public int Position { get; set; }

        public bool ShowIndicators { get; set; }

        public bool ShowArrows { get; set; }

        void ShowItem()
        {
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(Position);
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }
}
