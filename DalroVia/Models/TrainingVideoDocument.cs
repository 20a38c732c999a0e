/*
 * A document attached to a module; DocumentImage picks the icon shown for it.
 */
namespace DalroVia.Models
{
    public class TrainingVideoDocument
    {
        public int FKModuleId { get; set; }
        public string DocumentName { get; set; }
        public string DocumentFileUrl { get; set; }

        public string DocumentImage
        {
            // The ".pdf" match is case-sensitive and can occur anywhere, so "x.PDF" gets
            // document.png. A null address also gets document.png.
            get { return DocumentFileUrl != null && DocumentFileUrl.Contains(".pdf") ? "pdf.png" : "document.png"; }
        }
    }
}
