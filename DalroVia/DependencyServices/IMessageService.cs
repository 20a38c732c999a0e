/*
 * Shows an alert; the returned task completes once the cancel button closes it.
 */
using System.Threading.Tasks;

namespace DalroVia.DependencyServices
{
    public interface IMessageService
    {
        Task ShowAlertAsync(string title, string message, string cancel);
    }
}
