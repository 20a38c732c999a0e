/*
 * One course category, carrying its id, name and image address.
 */
namespace DalroVia.Models
{
    public class CourseCategory
    {
        public int PKCourseCategoryId { get; set; }
        public string CategoryName { get; set; }
        public string CategoryImageUrl { get; set; }
    }
}
