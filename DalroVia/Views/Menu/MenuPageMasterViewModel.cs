using System.Collections.ObjectModel;
using DalroVia.Utlity;

namespace DalroVia.Views.Menu
{
    /// <summary>
    /// The menu's items: Login or Logout by whether a user is signed in.
    /// </summary>
    public class MenuPageMasterViewModel
    {
        public ObservableCollection<MenuPageMenuItem> MenuItems { get; } = new ObservableCollection<MenuPageMenuItem>
        {
            new MenuPageMenuItem { Id = 0, Title = "Home", TargetType = typeof(HomePage) },
            new MenuPageMenuItem { Id = 1, Title = Helper.IsAuthenticated ? "Logout" : "Login" },
            new MenuPageMenuItem { Id = 2, Title = "Offer Page" },
            new MenuPageMenuItem { Id = 3, Title = "Demo Videos", TargetType = typeof(TrainingVideoPage) }
        };
    }
}
