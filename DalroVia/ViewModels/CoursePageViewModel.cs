/*
 * Loads one category's training courses from CoursesService on a background task and splits them
 * into the free and paid lists that the view binds to. It also handles taps on either list. A
 * free-course tap runs connectivity, login and already-subscribed checks, subscribes through the
 * service, raises UpdateMyCourses with true on success, and then reloads the category. A
 * paid-course tap stores the course's subscription state in Helper and pushes a ModulePage. IsBusy
 * brackets the background work, and failures are logged through Helper.Errorlog and shown through
 * the message service resolved in the constructor.
 */
using DalroVia.DependencyServices;
using DalroVia.Models;
using DalroVia.Services;
using DalroVia.Utlity;
using DalroVia.Views;

using Plugin.Connectivity;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace DalroVia.ViewModels
{
    public class CoursePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised only from OnUpdateMyCourses, with true, after a free subscription succeeds; the
        /// constructor attaches the caller's handler.
        /// </summary>
        public event EventHandler<bool> UpdateMyCourses;

        public Page CurrentPage { get; set; }

        private List<TrainingCourse> _lstFreeCourses;
        private List<TrainingCourse> _lstPaidCourses;
        private bool _isError;
        private bool _IsBusy;
        private readonly IMessageService _messageService;
        private readonly CoursesService service = new CoursesService();
        private bool _isFree = true;
        private bool _isPaid = true;
        private int _CatId;

        /// <summary>
        /// Load is started without being awaited, so construction returns before any courses arrive
        /// and the lists fill in later through property-change notifications. Exceptions thrown
        /// synchronously here are logged, not rethrown.
        /// </summary>
        public CoursePageViewModel(Page page, int catId, EventHandler<bool> func)
        {
            try
            {
                CurrentPage = page;
                CatId = catId;
                UpdateMyCourses += func;
                // The message service is resolved before Load runs because Load's offline path
                // shows its alert through it.
                _messageService = DependencyService.Get<IMessageService>();

                this.FreeCouresSelectedCommand = new Command(FreeCouresClicked);
                this.PaidCouresSelectedCommand = new Command(PaidCouresClicked);
                Load(catId);
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }

        }

        /// <summary>
        /// Being async void, callers cannot await it; failures after the first await are handled by
        /// its own catch. When offline it returns before touching IsBusy, leaving the lists and
        /// flags as they were.
        /// </summary>
        private async void Load(int catId)
        {
            if (!IsConnected())
            {
                await _messageService.ShowAlertAsync("Internet Issue", "Please Check your Internet", "Ok");
                return;
            }
            try
            {
                IsBusy = true;
                List<TrainingCourse> lst = null;
                // The service call runs on the thread pool so the UI thread is not blocked; lst is
                // assigned inside the lambda and read only after the await completes.
                await Task.Run(() =>
                {
                    lst = service.GetCoursesbyCategory(catId);

                });
                // With the null-conditional operator, a null list makes the comparison false, so
                // null and empty results both take the else branch.
                if (lst?.Count > 0)
                {

                    await Task.Run(() =>
                    {
                        // A course is free when its own id equals its IntroductoryCourseId. For
                        // example, course 12 with IntroductoryCourseId 12 goes to the free list,
                        // while course 13 with IntroductoryCourseId 12 goes to the paid list, so
                        // each course lands in exactly one list.
                        lstFreeCourses = lst.Where(c => c.PKCourseId == c.IntroductoryCourseId).ToList();
                        lstPaidCourses = lst.Where(c => c.PKCourseId != c.IntroductoryCourseId).ToList();

                    });


                }
                else
                {
                    // With no courses, both section flags are cleared and the error flag is set
                    // for the view to bind to.
                    isFree = isPaid = false;
                    isError = true;
                }
                IsBusy = false;

            }
            catch (Exception ex)
            {
                IsBusy = false;
                await _messageService.ShowAlertAsync("Error", "Please try again", "OK");
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });

            }
        }

        /// <summary>
        /// No login check is made here; the alert and the page push are started without awaiting,
        /// so the method returns at once. Helper.IsUserSubscribed is set from the tapped course
        /// before ModulePage is created.
        /// </summary>
        private void PaidCouresClicked(object obj)
        {
            try
            {
                if (obj != null)
                {
                    if (!IsConnected())
                    {
                        _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "OK");
                        return;
                    }
                    var item = obj as TrainingCourse;
                    Helper.IsUserSubscribed = item.IsSubscribed;
                    Application.Current.MainPage.Navigation.PushAsync(new ModulePage(item) { Title = item.Title });
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("Error", "Please try again", "OK");
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });

            }
        }

        /// <summary>
        /// Checks run in order (non-null parameter, connectivity, login, then existing
        /// subscription), and each failing check shows an alert and returns before any service
        /// call. IsBusy is raised only after the connectivity and login checks pass.
        /// </summary>
        private async void FreeCouresClicked(object obj)
        {
            try
            {
                if (obj != null)
                {
                    if (!IsConnected())
                    {
                        await _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                        return;
                    }
                    if (!Helper.IsAuthenticated)
                    {
                        await _messageService.ShowAlertAsync("Login Required", "Please login to subscribed the free courses", "Ok");
                        return;
                    }
                    IsBusy = true;
                    bool result = false;
                    var item = obj as TrainingCourse;
                    // An already-subscribed course clears IsBusy and exits without calling the
                    // service or reloading.
                    if (item.IsSubscribed)
                    {
                        await _messageService.ShowAlertAsync("Alert", "You already subscribed to this course", "Ok");
                        IsBusy = false;
                        return;
                    }

                    // result stays false unless SubscribeFreeCourse returns true; an exception
                    // thrown inside the task surfaces at the await and reaches the catch below.
                    await Task.Run(() =>
                    {
                        result = service.SubscribeFreeCourse(item.PKCourseId);

                    });
                    if (result)
                    {
                        await _messageService.ShowAlertAsync("Subscribed", "You are successfully subscribed to this course", "Ok");
                        // Handlers are notified only after the success alert has been dismissed,
                        // because that alert is awaited first.
                        OnUpdateMyCourses(true);
                    }
                    else
                    {
                        await _messageService.ShowAlertAsync("Error", "Please try again", "OK");
                    }
                    IsBusy = false;
                    // The category is fetched again after every attempt that reached the service,
                    // whether it succeeded or failed; this call is not awaited.
                    Load(CatId);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await _messageService.ShowAlertAsync("Error", "Please try again", "OK");
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });

            }
        }

        /// <summary>
        /// Uses Plugin.Connectivity's shared instance to report whether a network connection is
        /// available.
        /// </summary>
        private bool IsConnected()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        private void OnUpdateMyCourses(bool isMyCourse)
        {
            UpdateMyCourses?.Invoke(this, isMyCourse);
        }


        /// <summary>
        /// Each setter raises OnPropertyChanged with a literal name, which must match the property
        /// name for bindings to refresh.
        /// </summary>
        public List<TrainingCourse> lstFreeCourses
        {
            get { return _lstFreeCourses; }
            set
            {
                _lstFreeCourses = value;
                OnPropertyChanged("lstFreeCourses");
            }
        }

        public List<TrainingCourse> lstPaidCourses
        {
            get { return _lstPaidCourses; }
            set
            {
                _lstPaidCourses = value;
                OnPropertyChanged("lstPaidCourses");
            }
        }

        public bool isError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("isError"); }
        }

        public bool isFree
        {
            get { return _isFree; }
            set
            {
                _isFree = value;
                OnPropertyChanged("isFree");
            }
        }

        public bool isPaid
        {
            get { return _isPaid; }
            set
            {
                _isPaid = value;
                OnPropertyChanged("isPaid");
            }
        }

        /// <summary>
        /// Toggled around background service calls so the view can show progress while they run.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                _IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ICommand FreeCouresSelectedCommand { get; set; }

        public ICommand PaidCouresSelectedCommand { get; set; }

        public int CatId
        {
            get { return _CatId; }
            set { _CatId = value; OnPropertyChanged("CatId"); }
        }
    }


}
