using System.Threading.Tasks;
using DalroVia.DependencyServices;
using Xamarin.Forms;

namespace DalroVia.MVVMService
{
    /// <summary>
    /// Shows the alert on the app's main page.
    /// </summary>
    public class MessageServices : IMessageService
    {
        public Task ShowAlertAsync(string title, string message, string cancel)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }
    }
}
