/*
 * Code-behind for the side menu page. It binds a MenuPageMasterViewModel, hooks item selection,
 * and shows the signed-in user's picture and name when Helper reports authentication. Each
 * selection is dispatched by title: logout clears the stored user, login opens a popup LoginPage
 * with a callback, the offer entry opens an external page, and any other item is created from its
 * TargetType and shown as the detail. GotoHome rebuilds the menu page so its header matches the
 * new login state.
 */
using Rg.Plugins.Popup.Extensions;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DalroVia.Utlity;

namespace DalroVia.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPageMaster : ContentPage
    {
        public ListView ListView;

        public MenuPageMaster()
        {
            try
            {
                InitializeComponent();

                BindingContext = new MenuPageMasterViewModel();
                MenuItemsListView.ItemSelected += MenuItemsListView_ItemSelected;
                if (Helper.IsAuthenticated)
                {
                    imgUser.Source = Helper.UserProfile.ProfilePicUrl;
                    lblName.Text = Helper.UserProfile.UserName;
                }
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new Models.ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        private void MenuItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Filters out null selections, which occur when SelectedItem is reset to null
                // below, because that reset raises ItemSelected again.
                if (!(e.SelectedItem is MenuPageMenuItem item))
                    return;

                // Dispatch depends on exact title text, so renaming a menu title changes which
                // branch runs.
                if (item.Title == "Logout")
                {
                    (sender as ListView).SelectedItem = null;
                    // Both the persisted user and the in-memory profile are cleared before
                    // GotoHome, so the rebuilt menu page is constructed in the logged-out state.
                    Helper.UserPersistDBService.Delete();
                    Helper.UserProfile = null;

                    GotoHome();

                }
                else if (item.Title == "Login")
                {
                    (sender as ListView).SelectedItem = null;
                    // LoginSuccess is passed to the popup as its callback and receives whether the
                    // login succeeded.
                    Application.Current.MainPage.Navigation.PushPopupAsync(new LoginPage(LoginSuccess));
                }
                else if (item.Title == "Offer Page")
                {
                    (sender as ListView).SelectedItem = null;
                    Device.OpenUri(new System.Uri("https://www.courses.example/Pricing"));
                }
                else
                {
                    // TargetType must be a Page with a public parameterless constructor; otherwise
                    // CreateInstance or the cast throws, and the catch logs it.
                    var page = (Page)Activator.CreateInstance(item.TargetType);
                    page.Title = item.Title;
                    App.MasterDetailPage.Detail = new NavigationPage(page);
                    // Setting IsPresented to false closes the menu drawer after the detail page is
                    // swapped.
                    App.MasterDetailPage.IsPresented = false;
                    (sender as ListView).SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new Models.ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Only a successful login navigates; a failed one leaves the current page in place.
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
            App.MasterDetailPage.Detail = new NavigationPage(page);
            App.MasterDetailPage.IsPresented = false;
            // The new MenuPageMaster reruns its constructor, re-reading the authentication state
            // for the header.
            App.MasterDetailPage.Master = new MenuPageMaster();
        }
    }
}
