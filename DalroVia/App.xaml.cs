/*
 * Builds the app's root UI: the constructor loads the XAML resources, registers the message
 * service, creates the menu page and wraps it in a navigation page as MainPage. Any exception
 * during setup is logged rather than rethrown, and the lifecycle handlers are empty.
 */
using DalroVia.DependencyServices;
using DalroVia.MVVMService;
using DalroVia.Utlity;
using DalroVia.Views.Menu;
using DalroVia.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia
{
    public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Static; it stays null if setup throws before the menu page is created.
        /// </summary>
        public static Xamarin.Forms.MasterDetailPage MasterDetailPage { get; set; }
        public App()
        {
            try
            {
                InitializeComponent();
                DependencyService.Register<IMessageService, MessageServices>();
                MasterDetailPage = new MenuPage();
                MainPage = new NavigationPage(MasterDetailPage);
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
