/*
 * Backs the home screen. On construction it checks connectivity, then loads the banners, the
 * stored signed-in user, the course categories and, for an authenticated user, that user's
 * subscribed courses. Each result goes into a change-notifying property the page binds to. The
 * banner fetch runs on a background task alongside the user and category loads and is awaited
 * last, so IsBusy stays true until it finishes. The login, category and course actions pass
 * callbacks (LoginSuccess, OnUpdateMyCourses) to the pages they open, so those pages can trigger a
 * reload of the subscribed-course list here. Most actions check CrossConnectivity first and show
 * an alert when offline.
 */
using DalroVia.DependencyServices;
using DalroVia.Models;
using DalroVia.Services;
using DalroVia.Utlity;
using DalroVia.Views;
using DalroVia.Views.Menu;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroVia.ViewModels
{
    public class HomePageViewModel : ViewModelBase
    {
        #region Fields
        private List<MobileBannerModel> _carouselPageList;
        List<CourseCategory> _categoriesList;
        List<TrainingCourse> _trainingCourses;
        /// <summary>
        /// Used by both the category load and the subscribed-course load; created in the
        /// constructor before Load runs.
        /// </summary>
        CoursesService service;

        /// <summary>
        /// Backs IsAuth; IsNotAuth is computed from it rather than stored.
        /// </summary>
        bool _isAuth;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        bool _isBusy;



        /// <summary>
        /// True when the signed-in user's subscribed-course list came back empty, as set by
        /// GetMyCousres. It stays false for a guest because that method loads nothing unless
        /// Helper.IsAuthenticated is true.
        /// </summary>
        public bool IsMyCourses
        {
            get
            {
                return _IsMyCourses;
            }

            set
            {
                _IsMyCourses = value;
                OnPropertyChanged(nameof(IsMyCourses));
            }
        }

        bool _IsMyCourses;

        #endregion

        public ICommand MyCourses_ClickedCommand { get; set; }
        public ICommand Categories_ClickedCommand { get; set; }

        public Page CurrentPage
        {
            get; set;
        }

        private readonly IMessageService _messageService;

        /// <summary>
        /// The commands and the course service are assigned before Load because Load uses service.
        /// Load is async void, so the constructor returns while data is still loading. Failures
        /// after Load's first await are handled in Load's own catch, not this one.
        /// </summary>
        public HomePageViewModel(Page page)
        {
            try
            {
                CurrentPage = page;
                _messageService = DependencyService.Get<IMessageService>();
                MyCourses_ClickedCommand = new Command(MyCourses_Clicked);
                Categories_ClickedCommand = new Command(Categories_Clicked);
                service = new CoursesService();

                Load();
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        public List<MobileBannerModel> CarouselPageList
        {
            get
            {
                return _carouselPageList;
            }

            set
            {
                _carouselPageList = value;
                OnPropertyChanged(nameof(CarouselPageList));
            }
        }

        public List<CourseCategory> CategoriesList
        {
            get
            {
                return _categoriesList;
            }

            set
            {
                _categoriesList = value;
                OnPropertyChanged(nameof(CategoriesList));
            }
        }

        public List<TrainingCourse> MyCoursesList
        {
            get
            {
                return _trainingCourses;
            }

            set
            {
                _trainingCourses = value;
                OnPropertyChanged(nameof(MyCoursesList));
            }
        }


        /// <summary>
        /// Fetches the carousel banners; it is called from the background task in Load.
        /// </summary>
        MobileBannerService mobileBannerService = new MobileBannerService();

        public bool IsAuth
        {
            get
            {
                return _isAuth;
            }

            // IsNotAuth has no setter, so its change notice is raised here whenever IsAuth
            // changes; without it, bindings on IsNotAuth would never update.
            set
            {
                _isAuth = value;
                OnPropertyChanged(nameof(IsAuth));
                OnPropertyChanged(nameof(IsNotAuth));
            }
        }

        public bool IsNotAuth
        {
            get { return !IsAuth; }
        }
        /// <summary>
        /// Each read of this property builds a fresh Command that wraps LoginClicked.
        /// </summary>
        public ICommand LoginClickedCommand
        {
            get
            {
                return new Command(LoginClicked);
            }
        }

        public ICommand MasterPageClicked
        {
            get
            {
                return new Command(MasterClickedPage);
            }
        }

        #region private methods
        /// <summary>
        /// The sequence is: start the banner fetch on the thread pool without awaiting it, read the
        /// stored authenticated user, load the categories, request the subscribed courses, then
        /// wait for the banners before clearing IsBusy. When offline it alerts and returns before
        /// IsBusy is set, so nothing is loaded.
        /// </summary>
        private async void Load()
        {
            if (!IsConnected())
            {
                await _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                return;
            }
            try
            {
                IsBusy = true;
                var BannerLoadTask = Task.Run(() =>
                {
                    CarouselPageList = mobileBannerService.GetMobileBanners();
                });

                UserProfile res = null;
                // A non-null stored user is treated as signed in. It becomes Helper.UserProfile,
                // and LoginSuccess runs as if the login popup had reported success, which also
                // swaps in the signed-in menu.
                await Task.Run(() => { res = Helper.UserPersistDBService.GetAuthUser(); });

                if (res != null)
                {
                    Helper.UserProfile = res;
                    //User is logged in
                    LoginSuccess(this, true);
                }

                await Task.Run(() => { CategoriesList = service.GetAllCoursesCategories(); });
                // This call is not awaited, since GetMyCousres is async void; it loads nothing
                // unless Helper.IsAuthenticated is true.
                GetMyCousres();

                // Only the banner task is still outstanding here. Any exception it threw surfaces
                // at this await and is caught below.
                await Task.WhenAll(BannerLoadTask);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await _messageService.ShowAlertAsync("Error", "Error occured please try again", "OK");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Handles a tap on a subscribed course. It copies the course's IsSubscribed flag into
        /// Helper.IsUserSubscribed before pushing ModulePage titled with the course. A null
        /// argument does nothing.
        /// </summary>
        private void MyCourses_Clicked(object obj)
        {
            if (!IsConnected())
            {
                _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                return;
            }
            try
            {
                if (obj != null)
                {
                    TrainingCourse course = obj as TrainingCourse;
                    Helper.IsUserSubscribed = course.IsSubscribed;
                    Application.Current.MainPage.Navigation.PushAsync(new ModulePage(course) { Title = course.Title });
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("Error", "Error occured please try again", "OK");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Connectivity is checked only for a non-null tap. CoursePage receives the category id and
        /// OnUpdateMyCourses so it can ask this view model to reload the subscribed courses.
        /// </summary>
        private void Categories_Clicked(object obj)
        {
            try
            {
                if (obj != null)
                {
                    if (!IsConnected())
                    {
                        _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                        return;
                    }
                    CourseCategory course = obj as CourseCategory;
                    Application.Current.MainPage.Navigation.PushAsync(new CoursePage(course.PKCourseCategoryId, OnUpdateMyCourses) { Title = course.CategoryName });
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("Error", "Error occured please try again", "OK");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Opens LoginPage as a popup, passing LoginSuccess as its completion callback.
        /// </summary>
        private void LoginClicked(object obj)
        {
            if (!IsConnected())
            {
                _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                return;
            }
            try
            {
                App.Current.MainPage.Navigation.PushPopupAsync(new LoginPage(LoginSuccess));
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("Error", "Error occured please try again", "OK");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Called by the login popup and by Load. When offline it returns before IsAuth is touched.
        /// On success it reloads the subscribed courses and replaces the master-detail menu with
        /// MenuPageMaster. With islogin false it only clears IsAuth.
        /// </summary>
        private void LoginSuccess(object sender, bool islogin)
        {
            if (!IsConnected())
            {
                _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                return;
            }
            try
            {
                IsAuth = islogin;
                if (islogin)
                {
                    GetMyCousres();
                    App.MasterDetailPage.Master = new MenuPageMaster();
                }
            }
            catch (Exception ex)
            {
                _messageService.ShowAlertAsync("Error", "Error occured please try again", "OK");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Fetches the signed-in user's subscribed courses by Helper.UserProfile.PKUserProfileId on
        /// a background thread. IsMyCourses then reflects emptiness: 0 courses gives true, 3 gives
        /// false.
        /// </summary>
        private async void GetMyCousres()
        {
            if (!IsConnected())
            {
                await _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                return;
            }
            try
            {
                if (Helper.IsAuthenticated)
                {
                    await Task.Run(() => { MyCoursesList = service.GetUserSubscribedCourses(Helper.UserProfile.PKUserProfileId); });
                    IsMyCourses = MyCoursesList.Count == 0;
                }
            }
            catch (Exception ex)
            {
                await _messageService.ShowAlertAsync("Error", "Error occured please try again", "OK");
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }
        #endregion

        /// <summary>
        /// Toggles the master-detail menu open or closed; the toggle is skipped while offline.
        /// </summary>
        private void MasterClickedPage(object obj)
        {
            if (!IsConnected())
            {
                _messageService.ShowAlertAsync("Internet Issue", "Please check your internet", "Ok");
                return;
            }
            App.MasterDetailPage.IsPresented = !App.MasterDetailPage.IsPresented;
        }

        bool IsConnected()
        {
            return CrossConnectivity.Current.IsConnected;
        }
        /// <summary>
        /// Callback handed to CoursePage. A true value triggers a subscribed-course reload; false
        /// does nothing.
        /// </summary>
        private void OnUpdateMyCourses(object sender, bool isMyCourse)
        {
            if (isMyCourse)
            {
                IsBusy = true;
                GetMyCousres();
                IsBusy = false;
            }
        }

    }
}
