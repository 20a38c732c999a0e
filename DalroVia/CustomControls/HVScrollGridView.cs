/*
 * A ScrollView whose content is one StackLayout, filled with one templated view per item. Setting
 * ItemsSource, SelectedCommand or ItemTemplate rebuilds every child from scratch through Build.
 * ListOrientation turns both the stack and the scroll direction, and RowSpacing is the stack's
 * spacing. Items are read only at rebuild time, so adding to or removing from the source
 * collection shows nothing until one of those three properties is set again.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroVia.CustomControls
{
    /// <summary>
    /// A scrolling list laid out horizontally or vertically: one view from ItemTemplate per item of
    /// ItemsSource; tapping an item runs SelectedCommand with that item.
    /// </summary>
    public class HVScrollGridView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HVScrollGridView), null, propertyChanged: (b, o, n) => ((HVScrollGridView)b).Build());

        public static readonly BindableProperty SelectedCommandProperty =
            BindableProperty.Create(nameof(SelectedCommand), typeof(ICommand), typeof(HVScrollGridView), null, propertyChanged: (b, o, n) => ((HVScrollGridView)b).Build());

        readonly StackLayout items = new StackLayout();
        /// <summary>
        /// A plain field rather than a bindable property, so ItemTemplate can be set directly or in
        /// XAML but cannot be bound.
        /// </summary>
        DataTemplate _itemTemplate;

        public HVScrollGridView()
        {
            Content = items;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ICommand SelectedCommand
        {
            get { return (ICommand)GetValue(SelectedCommandProperty); }
            set { SetValue(SelectedCommandProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return _itemTemplate; }
            set
            {
                _itemTemplate = value;
                Build();
            }
        }

        public StackOrientation ListOrientation
        {
            get { return items.Orientation; }
            set
            {
                items.Orientation = value;
                // The scroll direction must follow the stack's direction, or items past the edge
                // of the screen could not be scrolled to.
                Orientation = value == StackOrientation.Horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            }
        }

        public double RowSpacing
        {
            get { return items.Spacing; }
            set { items.Spacing = value; }
        }

        void Build()
        {
            items.Children.Clear();
            // Setting order does not matter: whichever of ItemsSource and ItemTemplate is set last
            // builds the list, and the earlier call only clears it.
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                // The cast throws InvalidCastException when the template's root is not a View, for
                // example a cell.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                if (SelectedCommand != null)
                {
                    // Each view passes its own item as the parameter, so tapping the third view
                    // runs SelectedCommand with the third item. Without a command, the views get
                    // no tap recognizer.
                    view.GestureRecognizers.Add(new TapGestureRecognizer { Command = SelectedCommand, CommandParameter = item });
                }
                items.Children.Add(view);
            }
        }
    }
}
