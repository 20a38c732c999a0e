/*
 * Drives an interview question screen for one module, showing one question at a time. The
 * constructor stores the module id and subscription flag and starts LoadData, which fetches the
 * questions on a background thread and displays the first one. The shared questionIndex picks the
 * current question. Back and Next move it within the list, and GetQuestionsandAnswers rebuilds the
 * question text, lettered options, correct answers, explanation and progress from it.
 * ViewAnswerClicked reveals answers only for a user who was signed in when loading began and whose
 * subscription flag is true. When no questions come back, the options heading is cleared and
 * ErrorMessage is raised instead.
 */
using DalroVia.DependencyServices;
using DalroVia.Models;
using DalroVia.Services;
using DalroVia.Utlity;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroVia.ViewModels
{
    class InterviewQuestionsViewModel : ViewModelBase
    {
        #region VariableList

        /// <summary>
        /// Starts as an empty list so its Count can be read by Back and Next before the fetch
        /// completes.
        /// </summary>
        private List<UserExamQuestion> _lstUserExamQuestion;
        List<UserExamAnswer> _lstUserExamAnswer;
        UserExamQuestionsService objUserExamQuestionsService = new UserExamQuestionsService();

        /// <summary>
        /// questionIndex is the zero-based position of the displayed question; Back and Next keep
        /// it between 0 and Count - 1. ModuleId selects which questions are fetched.
        /// </summary>
        int questionIndex, ModuleId;
        string _txtQuestionNo;
        string moduleDetails;
        bool _IsSubscribed;

        private string _QuestionNo;
        private string _Question;
        private string _OptionsText;
        private string _Answer;
        private string _Explaination;
        private bool _Activityindicator;
        private bool _ErrorMessage;
        private bool _ViewAnswerVisible, _LblViewAnswerandExplanationText;
        /// <summary>
        /// Snapshot of Helper.IsAuthenticated taken in LoadData. A sign-in after that point is not
        /// seen by ViewAnswerClicked.
        /// </summary>
        bool _IsLogIn;
        /// <summary>
        /// A fraction from 0 to 1, set by GetProgress.
        /// </summary>
        double _Progress;
        private readonly IMessageService _messageService;

        #endregion

        #region VariableInitialization

        public string QuestionNo
        {
            get { return _QuestionNo; }
            set
            {
                _QuestionNo = value;
                OnPropertyChanged("QuestionNo");
            }
        }

        public bool ActivityIndicator
        {
            get { return _Activityindicator; }
            set
            {
                _Activityindicator = value;
                OnPropertyChanged("ActivityIndicator");
            }
        }


        public List<UserExamAnswer> ListViewExamAnswers
        {
            get
            {
                return _lstUserExamAnswer;
            }

            set
            {
                _lstUserExamAnswer = value;
                OnPropertyChanged(nameof(ListViewExamAnswers));
            }
        }

        public string Question
        {
            get
            {
                return _Question;
            }

            set
            {
                _Question = value;
                OnPropertyChanged(nameof(Question));
            }
        }

        public string OptionText
        {
            get
            {
                return _OptionsText;
            }

            set
            {
                _OptionsText = value;
                OnPropertyChanged(nameof(OptionText));
            }
        }

        public string Answer
        {
            get
            {
                return _Answer;
            }

            set
            {
                _Answer = value;
                OnPropertyChanged(nameof(Answer));
            }
        }

        public string Explaination
        {
            get
            {
                return _Explaination;
            }

            set
            {
                _Explaination = value;
                OnPropertyChanged(nameof(Explaination));
            }
        }

        public string txtQuestionNo
        {
            get
            {
                return _txtQuestionNo;
            }
            set
            {
                _txtQuestionNo = value;
                OnPropertyChanged(nameof(txtQuestionNo));
            }
        }

        public bool ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }

            set
            {
                _ErrorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        public bool ViewAnswerVisible
        {
            get
            {
                return _ViewAnswerVisible;
            }

            set
            {
                _ViewAnswerVisible = value;
                OnPropertyChanged(nameof(ViewAnswerVisible));
            }
        }

        public Page CurrentPage
        {
            get; set;
        }

        public bool LblViewAnswerandExplanationText
        {
            get
            {
                return _LblViewAnswerandExplanationText;
            }

            set
            {
                _LblViewAnswerandExplanationText = value;
                OnPropertyChanged(nameof(LblViewAnswerandExplanationText));
            }
        }

        public double Progress
        {
            set
            {

                _Progress = value;
                OnPropertyChanged(nameof(Progress));
            }
            get
            {
                return _Progress;
            }
        }
        #endregion
        public ICommand Home_ClickedCommand { get; }
        public ICommand ButtonSearched_ClickedCommand { get; }
        public ICommand ButtonBack_ClickedCommand { get; }
        public ICommand ButtonNext_ClickedCommand { get; }
        public ICommand ViewAnswerClicked_Command { get; }

        /// <summary>
        /// isSub is the subscription flag that gates viewing answers. LoadData is async void, so
        /// the constructor returns before the questions arrive.
        /// </summary>
        public InterviewQuestionsViewModel(int moduleId,bool isSub)
        {
            try
            {
                ModuleId = moduleId;
                _IsSubscribed = isSub;
                _messageService = DependencyService.Get<IMessageService>();
                ButtonBack_ClickedCommand = new Command(BackButtonClicked);
                ButtonNext_ClickedCommand = new Command(NextButtonClicked);
                ViewAnswerClicked_Command = new Command(ViewAnswerClicked);
                _lstUserExamQuestion = new List<UserExamQuestion>();
                LoadData();
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }

        }

        /// <summary>
        /// When offline it alerts and returns without showing the activity indicator. The login
        /// state is captured before the fetch and is not checked again later.
        /// </summary>
        private async void LoadData()
        {
            if (!IsConnected())
            {
                await _messageService.ShowAlertAsync("Internet Issue", "Please Check your Internet", "Ok");
                return;
            }
            try
            {
                _IsLogIn = Helper.IsAuthenticated;
                ActivityIndicator = true;
                await GetInterViewQuestions();
                ActivityIndicator = false;
            }
            catch (Exception ex)
            {
                await _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }
        /// <summary>
        /// Stops at the first question. Moving also hides the answer panel so it is not left open
        /// on the newly shown question.
        /// </summary>
        private void BackButtonClicked()
        {
            if (questionIndex != 0)
            {
                questionIndex--;
                ViewAnswerVisible = false;
                GetQuestionsandAnswers();
            }
        }

        /// <summary>
        /// Stops at the last question. With 5 questions, Next advances index 3 to 4; at 4 the test
        /// 4 &lt; 4 fails and nothing happens.
        /// </summary>
        private void NextButtonClicked()
        {
            if (questionIndex < _lstUserExamQuestion.Count - 1)
            {
                questionIndex++;
                ViewAnswerVisible = false;
                GetQuestionsandAnswers();
            }
        }

        /// <summary>
        /// There are three outcomes: a signed-in, subscribed user toggles the answer panel; a
        /// signed-in user without a subscription gets a subscription alert; anyone not signed in
        /// gets a login alert.
        /// </summary>
        private void ViewAnswerClicked()
        {
            if (_IsLogIn)
            {
                if (_IsSubscribed)
                {
                    if (ViewAnswerVisible)
                    {
                        ViewAnswerVisible = false;
                        return;
                    }
                    ViewAnswerVisible = true;
                }
                else
                {
                    string subscribe = "Sorry you do not have any valid subscription.So,Please contact support@courses.example";
                    _messageService.ShowAlertAsync("Subscription Required",subscribe, "OK");
                }
            }
            else
            {
                _messageService.ShowAlertAsync("Login Required", "Please login to view answer ", "OK");
            }
        }

        /// <summary>
        /// The service call runs off the UI thread. The null-conditional check treats a null result
        /// like an empty list, so the error state is shown instead of a question.
        /// </summary>
        private async Task GetInterViewQuestions()
        {
            try
            {
                if (IsConnected())
                {
                    await Task.Run(() =>
                    {
                        _lstUserExamQuestion = objUserExamQuestionsService.GetInterviewQuestions(ModuleId);
                    });
                    if (_lstUserExamQuestion?.Count > 0)
                    {
                        OptionText = "Options:";
                        LblViewAnswerandExplanationText = true;
                        GetQuestionsandAnswers();
                    }
                    else
                    {
                        LblViewAnswerandExplanationText = false;
                        OptionText = "";
                        ErrorMessage = true;
                    }
                }
                else
                {
                    await _messageService.ShowAlertAsync("", "Please check your internet connection", "Cancel");
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        private void GetQuestionsandAnswers()
        {
            try
            {
                string ExamAnswers = "";
                // Guards the index against the list length; with an empty list, Count - 1 is -1
                // and nothing is shown.
                if (questionIndex <= _lstUserExamQuestion.Count - 1)
                {
                    QuestionNo = "Question No: " + (questionIndex + 1) + " of " + _lstUserExamQuestion.Count;
                    Question = _lstUserExamQuestion[questionIndex].QuestionDesc;
                    Explaination = "Explaination:- \n" + _lstUserExamQuestion[questionIndex].Explanation;

                    // Options are lettered in order from 'a'. The text is changed on the option
                    // objects themselves, so the StartsWith checks stop a revisited question from
                    // being prefixed twice. For example, 'Java' becomes 'a) Java' on the first
                    // visit, and on the next visit it already starts with 'a)' and is left alone.
                    // An option already marked 'b.' or 'b)' in the matching position keeps its own
                    // marker.
                    char c = 'a';
                    foreach (UserExamAnswer item in _lstUserExamQuestion[questionIndex].Options.ToList())
                    {
                        if (!item.AnswerDesc.StartsWith(c.ToString() + ".") && !item.AnswerDesc.StartsWith(c.ToString() + ")"))
                        {
                            item.AnswerDesc = c.ToString() + ") " + item.AnswerDesc;
                        }
                        item.AnswerDesc = item.AnswerDesc.Trim();
                        c++;

                    }

                    // Bound after the prefixes are applied, so the list shows the lettered text.
                    ListViewExamAnswers = _lstUserExamQuestion[questionIndex].Options.ToList();

                    // Every option flagged IsCorrect is added on its own line, so a question with
                    // several correct options lists all of them, prefixes included.
                    foreach (var item in _lstUserExamQuestion[questionIndex].Options.Where(op => op.IsCorrect).ToList())
                    {
                        ExamAnswers += item.AnswerDesc + "\n";
                    }

                    Answer = "Answer:-\n" + ExamAnswers;
                    GetProgress();
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("", "Error occured,please try again", "Cancel");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        bool IsConnected()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// Maps the index onto 0 to 1 over Count - 1 steps. With 5 questions, index 2 gives 2 / 4 =
        /// 0.5 and the last index gives 1. The first question is set to 0 directly, which also
        /// covers a one-question list where Count - 1 is 0.
        /// </summary>
        private void GetProgress()
        {
            if (questionIndex != 0)
            {
                // max is a double so the division is not integer division; with an int, every
                // index except the last would give 0.
                double max = _lstUserExamQuestion.Count - 1;
                this.Progress = questionIndex / max;
            }
            else
            {
                this.Progress = 0;
            }
        }
    }
}
