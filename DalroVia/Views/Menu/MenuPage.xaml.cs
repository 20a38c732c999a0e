/*
 * Runs the app's side menu: picking an entry logs out, opens a login popup, or builds the entry's
 * target page by reflection and shows it as the detail. Logout and a successful login both end in
 * GotoHome, which replaces the detail and the master. Exceptions are handed to the helper's error
 * log instead of being thrown.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : MasterDetailPage
    {
       
        public MenuPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utlity.Helper.Errorlog(new Models.ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = e.SelectedItem as MenuPageMenuItem;
                if (item == null)
                    return;
                if(item.Title=="Logout")
                {
                    // Clearing the selection lets the same entry be picked again, because
                    // ItemSelected only fires when the selection changes.
                    MasterPage.ListView.SelectedItem = null;
                    Utlity.Helper.UserPersistDBService.Delete();
                    Utlity.Helper.UserProfile = null;
                    GotoHome();

                }
                else if (item.Title == "Login")
                {
                    MasterPage.ListView.SelectedItem = null;
                    Application.Current.MainPage.Navigation.PushPopupAsync(new LoginPage(LoginSuccess));

                }
                else 
                {
                    // TargetType must be a Page type with a public parameterless constructor,
                    // otherwise creation or the cast throws and is logged.
                    var page = (Page)Activator.CreateInstance(item.TargetType);
                    page.Title = item.Title;

                    Detail = new NavigationPage(page);
                    // Setting IsPresented to false closes the menu drawer after the new detail is
                    // shown.
                    IsPresented = false;

                    MasterPage.ListView.SelectedItem = null;
                }
               
            }
            catch (Exception ex)
            {
                Utlity.Helper.Errorlog(new Models.ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }
        /// <summary>
        /// Passed to LoginPage as its callback; only a true result goes home, and a false one
        /// leaves the current page as it is.
        /// </summary>
        private void LoginSuccess(object sender, bool islogin)
        {
            if (islogin)
            {
                GotoHome();
            }
        }

        private void GotoHome()
        {
            var page = new HomePage();
            page.Title = "HomePage";

            Detail = new NavigationPage(page);
            IsPresented = false;

            // Master is replaced with a new instance rather than reused, so the menu is built
            // again after the login state changes.
            Master = new MenuPageMaster();
        }
    }
}
