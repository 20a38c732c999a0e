/*
 * Builds the page from its compiled XAML and binds it to a view model given the page itself,
 * logging any failure during construction instead of rethrowing it.
 */
using DalroVia.Models;
using DalroVia.Utlity;
using DalroVia.ViewModels;

using CarouselView.FormsPlugin.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            try
            {
                InitializeComponent();
                // Runs after InitializeComponent, so the page's XAML elements already exist when
                // the view model receives the page.
                BindingContext = new HomePageViewModel(this);
            }
            catch (System.Exception ex)
            {
                // Only the message and stack trace are logged; if an exception is thrown, the page
                // is still created, possibly without a binding context.
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        void Load()
        {

        }
	}
}
