/*
 * Holds one banner value as a string; nothing here checks its form.
 */
namespace DalroVia.Models
{
    public class MobileBannerModel
    {
        public string Banner { get; set; }
    }
}
