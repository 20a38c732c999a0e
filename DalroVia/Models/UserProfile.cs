/*
 * A user's profile, stored as one SQLite row through sqlite-net and also sent to and from the
 * portal as JSON.
 */
using SQLite;

namespace DalroVia.Models
{
    /// <summary>
    /// The portal's user; the signed-in one is kept in the local database.
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// Not autoincremented, so the row keeps whatever id the object carries when it is
        /// inserted.
        /// </summary>
        [PrimaryKey]
        public int PKUserProfileId { get; set; }
        public string UserName { get; set; }
        public string RoleName { get; set; }
        public string EmailId { get; set; }
        public string PhotoId { get; set; }
        public string ContactNumber { get; set; }
        public string Howdidyoufindus { get; set; }
        public bool IsActive { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// [Ignore] keeps this computed value out of the table. user.png is shown when PhotoId is
        /// null or empty.
        /// </summary>
        [Ignore]
        public string ProfilePicUrl
        {
            get { return string.IsNullOrEmpty(PhotoId) ? "user.png" : PhotoId; }
        }
    }
}
