/*
 * One exam question with its explanation and answer options, as UserExamQuestionsService
 * deserializes it.
 */
using System.Collections.Generic;

namespace DalroVia.Models
{
    public class UserExamQuestion
    {
        public string QuestionDesc { get; set; }
        public string Explanation { get; set; }
        public List<UserExamAnswer> Options { get; set; }
    }
}
