/*
 * Drives a training course's module page. Construction records whether the course is subscribed
 * and, when online, fetches a tokenized introduction video URL and the module list in parallel,
 * with IsBusy set while that work runs. Commands from the view check connectivity, login and
 * subscription before they play a video, open or download a document, or open a module's interview
 * questions. Playback starts by setting VideoSource and then raising IsVideoAvailable and
 * IsAutoPlay. Before any navigation, MediaPauseEvent fires with "pause" so the hosting page can
 * stop its player.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DalroVia.DependencyServices;
using DalroVia.Models;
using DalroVia.Services;
using DalroVia.Utlity;
using DalroVia.Views;
using Plugin.Connectivity;
using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using Xamarin.Forms;

namespace DalroVia.ViewModels
{
    public class ModulePageViewModel : ViewModelBase
    {
        TrainingModule _Module;
        ObservableCollection<TrainingModule> _Modules;
        string _ProfileImage;
        string _VideoSource;
        bool _IsVideoAvailable;
        bool _IsAutoPlay;
        bool _IsBusy;
        public Page CurrentPage { get; set; }
        public TrainingModule Module
        {
            get { return _Module; }
            set
            {
                _Module = value;
                OnPropertyChanged("Module");
            }
        }
        public ObservableCollection<TrainingModule> lstModule
        {
            get { return _Modules; }
            set
            {
                _Modules = value;
                OnPropertyChanged("lstModule");
            }
        }
        public string ProfileImage
        {
            get
            {
                return _ProfileImage;
            }
            set
            {
                _ProfileImage = value;
                OnPropertyChanged("ProfileImage");
            }
        }
        /// <summary>
        /// Setting this also raises IsIntro, because IsIntro is computed from the same field.
        /// Without the second notification, bindings to IsIntro would keep the old value.
        /// </summary>
        public bool IsVideoAvailable
        {
            get
            {
                return _IsVideoAvailable;
            }
            set
            {
                _IsVideoAvailable = value;
                OnPropertyChanged("IsVideoAvailable");
                OnPropertyChanged("IsIntro");
            }
        }
        public string VideoSource
        {
            get
            {
                return _VideoSource;
            }
            set
            {
                _VideoSource = value;
                OnPropertyChanged("VideoSource");
            }
        }
        public bool IsAutoPlay
        {
            get
            {
                return _IsAutoPlay;
            }
            set
            {
                _IsAutoPlay = value;
                OnPropertyChanged("IsAutoPlay");
            }
        }
        /// <summary>
        /// Inverse of IsVideoAvailable. The backing field starts false, so the intro view shows
        /// until a video is played.
        /// </summary>
        public bool IsIntro
        {
            get
            {
                return !_IsVideoAvailable;
            }
        }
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
        public ICommand ModuleSelectedCommand { get; }
        public ICommand ImagePlayClickedCommand { get; }
        public ICommand BackButtonClickedCommand { get; }
        public ICommand MaterialSelectedCommand { get; }
        /// <summary>
        /// Each read of this property builds a new Command that wraps IqClicked.
        /// </summary>
        public ICommand IqClickedCommand { get { return new Command(IqClicked); } }
        ModuleService moduleService = new ModuleService();
        /// <summary>
        /// Base documents address. The constructor appends the course directory and a slash, and
        /// MaterialSelectedClicked appends the module directory and the file name.
        /// </summary>
        string docUrl = Helper.DocumentsUrl;
        public event EventHandler<string> MediaPauseEvent;
        /// <summary>
        /// Copied from the course in Load. It gates documents and non-demo videos, and it is passed
        /// on to InterviewQuestionsPage.
        /// </summary>
        bool isSubscribed;
        private readonly IMessageService _messageService;
        /// <summary>
        /// The handler is attached first so pause requests reach the page from the first command.
        /// Load is async void and is not awaited, so it runs to its first await and then returns,
        /// and the constructor carries on. If any step throws, the remaining assignments are
        /// skipped and the error is only logged.
        /// </summary>
        public ModulePageViewModel(Page page, TrainingCourse trainingCourse, EventHandler<string> func)
        {
            try
            {
                MediaPauseEvent += func;
                CurrentPage = page;
                _messageService = DependencyService.Get<IMessageService>(DependencyFetchTarget.GlobalInstance);
                Load(trainingCourse);
                docUrl += trainingCourse.CourseDirectoryName + "/";
                ModuleSelectedCommand = new Command(ModuleSelectedClicked);
                ImagePlayClickedCommand = new Command(ImagePlayClicked);
                BackButtonClickedCommand = new Command(BackButtonClicked);
                MaterialSelectedCommand = new Command(MaterialSelectedClicked);
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        private async void Load(TrainingCourse trainingCourse)
        {
            try
            {
                // Set before the connectivity check, so the subscription flag is known even when
                // loading stops offline.
                isSubscribed = trainingCourse.IsSubscribed;
                if (!IsConnected())
                {
                    showNoInternetAlert();
                    return;
                }
                IsBusy = true;
                // The video URL and the module list are fetched concurrently on pool threads, and
                // the property setters raise their change notifications from those threads.
                var videoSourceTask = Task.Run(() =>
                {
                    // When the course has no introduction video, VideoSource stays empty, so
                    // ImagePlayClicked will not switch to the player.
                    if (!string.IsNullOrEmpty(trainingCourse.IntroductionVideo))
                    {
                        VideoSource = moduleService.GetIntrodcutionVideoUrlWithToken(trainingCourse.IntroductionVideo);
                    }
                });
                var moduleTask = Task.Run(() =>
                {
                    lstModule = moduleService.GetModules(trainingCourse.PKCourseId);
                });
                // IsBusy is cleared only after both fetches finish. If either fetch throws,
                // WhenAll rethrows and the catch block clears IsBusy instead.
                await Task.WhenAll(videoSourceTask, moduleTask);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }
        /// <summary>
        /// Flips IsVideoList on the selected module, then removes it and re-inserts it at the same
        /// index. The collection raises remove and add events, and the list re-renders that item,
        /// for example the module at index 2 goes out and back in at 2. This assumes Module is an
        /// element of lstModule.
        /// </summary>
        public void UpdateModule(object obj)
        {
            if (Module != null)
            {
                Module.IsVideoList = !Module.IsVideoList;
                int index = lstModule.IndexOf(Module);
                lstModule.Remove(Module);
                lstModule.Insert(index, Module);
            }
        }

        /// <summary>
        /// Expects a TrainingVideos item. If the user is not logged in it returns without an alert.
        /// Otherwise it fetches a tokenized URL on a pool thread and starts playback through
        /// ImagePlayClicked.
        /// </summary>
        private async void ModuleSelectedClicked(object obj)
        {
            try
            {
                if (obj != null)
                {
                    if (!IsConnected())
                    {
                        showNoInternetAlert();
                        return;
                    }
                    if (!Helper.IsAuthenticated)
                    {
                        return;
                    }
                    var trainingVideos = obj as TrainingVideos;
                    // Demo videos play without a subscription. Every other video requires
                    // isSubscribed.
                    if (trainingVideos.IsDemo.Value || isSubscribed)
                    {
                        TrainingVideos videosWithAccesToken = null;
                        IsBusy = true;
                        await Task.Run(() =>
                        {
                            videosWithAccesToken = moduleService.GetVideoUrlWithToken(trainingVideos.PKVideoId);
                        });
                        // If the service returns no video, a fixed sample stream address is used,
                        // so playback still starts.
                        VideoSource = videosWithAccesToken?.VideoUrl2 ?? "https://www.rmp-streaming.com/media/bbb-360p.mp4";
                        ImagePlayClicked();
                        IsBusy = false;
                    }
                    else
                    {
                        ShowUnSubscibedAlert();
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Used for the play overlay and after a module video is chosen. It does nothing if
        /// VideoSource is empty. The login alert is started but not awaited.
        /// </summary>
        private void ImagePlayClicked()
        {
            try
            {
                if (!IsConnected())
                {
                    showNoInternetAlert();
                    return;
                }
                if (!string.IsNullOrEmpty(VideoSource))
                {
                    if (!Helper.IsAuthenticated)
                    {
                        _messageService.ShowAlertAsync("Login Required", "Please login to access the content", "OK");
                        return;
                    }
                    // Switches the view from intro to player and asks the player to start on its
                    // own.
                    IsVideoAvailable = true;
                    IsAutoPlay = true;
                }
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }


        void BackButtonClicked(object obj)
        {
        }

        /// <summary>
        /// Expects a TrainingVideoDocument. Every document requires a subscription, and an
        /// unsubscribed user gets the login or subscription alert instead.
        /// </summary>
        private async void MaterialSelectedClicked(object obj)
        {
            try
            {
                if (!IsConnected())
                {
                    showNoInternetAlert();
                    return;
                }
                var documentModel = obj as TrainingVideoDocument;
                if (!isSubscribed)
                {
                    ShowUnSubscibedAlert();
                    return;
                }
                // The document URL is built from docUrl, the directory of the document's module
                // and the file name, with only spaces encoded. For example, course directory
                // CourseA, module directory Mod1 and file "My File.pdf" give docUrl plus
                // "Mod1/My%20File.pdf".
                var url = docUrl + lstModule.Where(x => x.PKModuleId == documentModel.FKModuleId).FirstOrDefault().ModuleDirectoryName + "/" + documentModel.DocumentFileUrl.Replace(" ", "%20");
                // The match is a case-sensitive substring test. PDFs get a View or Download
                // choice, and Cancel or dismissing the sheet does nothing. Any other file is
                // downloaded straight away.
                if (documentModel.DocumentFileUrl.Contains(".pdf"))
                {
                    var action = await Application.Current.MainPage.DisplayActionSheet(documentModel.DocumentName, "Cancel", "", "View", "Download");
                    if (action == "View")
                    {
                        // Pauses the media before pushing the viewer, so playback does not
                        // continue behind the new page.
                        OnMediaPause("pause");
                        await Application.Current.MainPage.Navigation.PushAsync(new ViewMaterial(url) { Title = documentModel.DocumentName });
                    }
                    else if (action == "Download")
                    {
                        await DownloadFile(url);
                    }

                }
                else
                {
                    await DownloadFile(url);
                }

            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Starts the download with a system notification, then polls the file status on a pool
        /// thread. COMPLETED clears isdownloading. FAILED or CANCELED breaks out with the flag
        /// still true. The completion notification is shown only when the flag was cleared.
        /// </summary>
        private async Task DownloadFile(string url)
        {
            try
            {
                bool isdownloading = true;
                var downloadmanager = CrossDownloadManager.Current;
                var file = downloadmanager.CreateDownloadFile(url);
                downloadmanager.Start(file, showNotification: true);
                await Task.Run(() =>
                 {
                     while (isdownloading)
                     {
                         if (file.Status == DownloadFileStatus.COMPLETED)
                         {
                             isdownloading = false;
                         }
                         else if (file.Status == DownloadFileStatus.FAILED || file.Status == DownloadFileStatus.CANCELED)
                         {
                             break;
                         }
                     }
                 });
                if (!isdownloading)
                {
                    DependencyService.Get<INotificaton>().DisplayNotification("File Downloded Sucessfully", "Please check the file in the download folder");
                }
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Chooses the message by login state: a login prompt for anonymous users, and a
        /// subscription notice for logged-in users without a subscription. Neither alert is
        /// awaited.
        /// </summary>
        private void ShowUnSubscibedAlert()
        {
            if (!Helper.IsAuthenticated)
            {
                _messageService.ShowAlertAsync("Login Required", "Please login to access the content", "Okay");
                return;
            }
            _messageService.ShowAlertAsync("Subscription Required", "Sorry you do not have any valid subscription.So,Please contact support@coursehub.example", "OK");
        }

        /// <summary>
        /// Expects a TrainingModule. It pauses media, then opens that module's interview questions,
        /// passing the module id and the course subscription flag.
        /// </summary>
        private async void IqClicked(object obj)
        {
            try
            {
                if (obj != null)
                {
                    if (!IsConnected())
                    {
                        showNoInternetAlert();
                        return;
                    }
                    var module = obj as TrainingModule;
                    OnMediaPause("pause");
                    await Application.Current.MainPage.Navigation.PushAsync(new InterviewQuestionsPage(module.PKModuleId, isSubscribed));
                }
            }
            catch (Exception ex)
            {
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        /// <summary>
        /// Raises the event only when a handler is attached. Every caller in this class passes
        /// "pause".
        /// </summary>
        private void OnMediaPause(string controlName)
        {
            MediaPauseEvent?.Invoke(this, controlName);
        }

        private void showNoInternetAlert()
        {
            _messageService.ShowAlertAsync("No internet connection", "Please check your internet connection", "OK");
        }

        /// <summary>
        /// Reads the connectivity plugin's live state on each call. Every action checks it again
        /// rather than using a stored value.
        /// </summary>
        private bool IsConnected()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
