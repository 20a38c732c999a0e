/*
 * Popup login page that loads its XAML and binds a LoginViewModel given this page and the caller's
 * bool callback.
 */
using DalroVia.CustomControls;
using DalroVia.Models;
using DalroVia.Services;
using DalroVia.Utlity;
using DalroVia.ViewModels;
using DalroVia.Views;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : PopupPage
    {
        public LoginPage(EventHandler<bool> func)
        {
            try
            {
                InitializeComponent();
                this.BindingContext = new LoginViewModel(this, func);
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so a failed construction still yields a page,
                // possibly with no bound view model.
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }
    }
}
