/*
 * One answer option of an exam question; IsCorrect marks the right ones.
 */
namespace DalroVia.Models
{
    public class UserExamAnswer
    {
        public string AnswerDesc { get; set; }
        public bool IsCorrect { get; set; }
    }
}
