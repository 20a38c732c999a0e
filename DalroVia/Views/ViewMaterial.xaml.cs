/*
 * Shows a remote document in an embedded web viewer, adding the WebView in code and hiding the act
 * element once navigation ends.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewMaterial : ContentPage
    {
       
        public ViewMaterial(string documentUrl)
        {
            try
            {
            InitializeComponent();
            // If Load throws, the error is logged and the page stays open without a browser.
            Load(documentUrl);
            }
            catch(Exception ex)
            {
                Utlity.Helper.Errorlog(new Models.ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }

        }
        private void Load(string materialUrl)
        {
            // The whole document URL is escaped, e.g. "a b?x=1" becomes "a%20b%3Fx%3D1", so its
            // own query stays inside the viewer's url parameter.
            materialUrl = "https://docs.google.com/gview?embedded=true&url=" + Uri.EscapeDataString(materialUrl);
            var browser = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = new Uri(materialUrl)
            };
            stck.Children.Add(browser);

            browser.Navigated += WebView_Navigated;
        }
        //--------------------Native Web Navigation Control-------------------//
        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // The navigation result is ignored, so act is hidden whether loading succeeded or
            // failed.
            act.IsVisible = false;
        }
    }
}
