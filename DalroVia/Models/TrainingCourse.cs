/*
 * A course as shown to the user, with two read-only display strings derived from its price and
 * expiry date.
 */
using System;

namespace DalroVia.Models
{
    /// <summary>
    /// A course is free when PKCourseId is its IntroductoryCourseId.
    /// </summary>
    public class TrainingCourse
    {
        public int PKCourseId { get; set; }
        public int IntroductoryCourseId { get; set; }
        public string Title { get; set; }
        public string CourseImageUrl { get; set; }
        public string IntroductionVideo { get; set; }
        public string CourseDirectoryName { get; set; }
        public bool IsSubscribed { get; set; }
        public decimal CoursePrice { get; set; }
        public DateTime? ExpiryDate { get; set; }

        public string Price
        {
            // "0.##" drops trailing zeros: 12.50 gives "Price: 12.5" and 12 gives "Price: 12". The
            // current culture chooses the decimal separator.
            get { return "Price: " + CoursePrice.ToString("0.##"); }
        }

        public string Expires
        {
            // Empty when there is no expiry date. Otherwise it shows the day, the short month name
            // in the current culture and the four-digit year.
            get { return ExpiryDate.HasValue ? "Expires on " + ExpiryDate.Value.ToString("dd MMM yyyy") : ""; }
        }
    }
}
