/*
 * An exception's message and stack trace, held as plain strings.
 */
namespace DalroVia.Models
{
    public class ErrorLogModel
    {
        public string ExceptionMessage { get; set; }
        public string StackTrace { get; set; }
    }
}
