/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPageDetail : ContentPage
    {
        public MenuPageDetail()
        {
            // Builds the XAML-declared controls, which exist only after this call.
            InitializeComponent();
        }
    }
}
