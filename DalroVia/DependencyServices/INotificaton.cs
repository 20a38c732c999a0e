/*
 * Shows a local notification; Android registers AndriodNotification for it.
 */
namespace DalroVia.DependencyServices
{
    public interface INotificaton
    {
        void DisplayNotification(string title, string message);
    }
}
