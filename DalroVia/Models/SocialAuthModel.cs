/*
 * The profile that a social sign-in hands to its callback; FacebookManager sets Provider to
 * "Facebook".
 */
namespace DalroVia.Models
{
    public class SocialAuthModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PicUrl { get; set; }
        public string Provider { get; set; }
    }
}
