/*
 * Backs a video list page. The constructor wires the selection command and fills TrainingVideos
 * with fixed entries written in code, not fetched from a service. Choosing a video copies its
 * VideoUrl into VideoSource and switches on availability and autoplay. Every bindable setter
 * stores the value and raises PropertyChanged with its own name, so bound views refresh on each
 * assignment, even when the value is unchanged.
 */
using DalroVia.Models;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroVia.ViewModels
{
    public class TrainingVideoViewModels : ViewModelBase
    {
        private List<TrainingVideos> trainingVideos;
        private bool _IsVideoAvailable;
        private bool _IsAutoPlay;

        public TrainingVideoViewModels(Page page)
        {
            CurrentPage = page;
            SelectedVideo_ClickedCommand = new Command(SelectedVideo_Clicked);
            // Load runs synchronously, so TrainingVideos is filled by the time the constructor
            // returns.
            Load();
            
        }

        /// <summary>
        /// A List&lt;T&gt; raises no collection change events, so views update only when the whole
        /// list is reassigned through this setter.
        /// </summary>
        public List<TrainingVideos> TrainingVideos
        {
            get { return trainingVideos; }
            set
            {
                trainingVideos = value;
                OnPropertyChanged(nameof(TrainingVideos));
            }
        }

        public Page CurrentPage { get; set; }

        public bool IsVideoAvailable
        {
            get { return _IsVideoAvailable; }
            set
            {
                _IsVideoAvailable = value;
                OnPropertyChanged(nameof(IsVideoAvailable));
            }
        }

        private string _VideoSource;

        public string VideoSource
        {
            get { return _VideoSource; }
            set
            {
                _VideoSource = value;
                OnPropertyChanged(nameof(VideoSource));
            }
        }

        public bool IsAutoPlay
        {
            get { return _IsAutoPlay; }
            set
            {
                _IsAutoPlay = value;
                OnPropertyChanged(nameof(IsAutoPlay));
            }
        }

        TrainingVideos _video;

        /// <summary>
        /// Holds the current selection; SelectedVideo_Clicked reads this property and ignores the
        /// command parameter.
        /// </summary>
        public TrainingVideos TrainingVideo
        {
            get { return _video; }
            set
            {
                _video = value;
                OnPropertyChanged(nameof(TrainingVideo));
            }
        }


        void Load()
        {
            // All four entries share IsDemo true, a 60-minute duration, the same description and
            // the same YouTubeUrl image. They differ only in VideoUrl.
            TrainingVideos = new List<TrainingVideos>()
            {
                    new TrainingVideos()
                {
                    IsDemo=true,
                    YouTubeUrl="https://s-media-cache-ak0.pinimg.com/originals/50/55/f3/5055f39455f80f81f22dcf9fd59bff89.jpg",
                    VideoDurationInMinutes=60,
                    Description="Introduction To Genrics",
                    VideoUrl="http://techslides.com/demos/sample-videos/small.mp4"
                },

                   new TrainingVideos()
                {
                    IsDemo=true,
                    YouTubeUrl="https://s-media-cache-ak0.pinimg.com/originals/50/55/f3/5055f39455f80f81f22dcf9fd59bff89.jpg",
                    VideoDurationInMinutes=60,
                    Description="Introduction To Genrics",
                    VideoUrl="http://clips.vorwaerts-gmbh.de/VfE_html5.mp4"
                }, new TrainingVideos()
                {
                    IsDemo=true,
                    YouTubeUrl="https://s-media-cache-ak0.pinimg.com/originals/50/55/f3/5055f39455f80f81f22dcf9fd59bff89.jpg",
                    VideoDurationInMinutes=60,
                    Description="Introduction To Genrics",
                    VideoUrl="https://www.rmp-streaming.com/media/bbb-360p.mp4"
                },new TrainingVideos()
                {
                    IsDemo=true,
                    YouTubeUrl="https://s-media-cache-ak0.pinimg.com/originals/50/55/f3/5055f39455f80f81f22dcf9fd59bff89.jpg",
                    VideoDurationInMinutes=60,
                    Description="Introduction To Genrics",
                    VideoUrl="https://media.courseportal.example/videosource/CPP/1_Introduction_and_First_CPP_Program.mp4?sv=2016-05-31&sr=b&sig=YOUR_SAS_SIGNATURE&se=2018-07-20T13%3A10%3A26Z&sp=r"
                }
            };
        }

        private void SelectedVideo_Clicked(object obj)
        {
            // With no selection the command does nothing and the player state stays as it was.
            if (TrainingVideo != null)
            {
                // The source is set before the flags, so when IsVideoAvailable and IsAutoPlay
                // announce their changes, VideoSource already holds the new URL.
                VideoSource = TrainingVideo.VideoUrl;
                IsVideoAvailable = true;
                IsAutoPlay = true;
            }
        }

        /// <summary>
        /// Get-only and assigned in the constructor, so the command instance bound to the view
        /// never changes.
        /// </summary>
        public ICommand SelectedVideo_ClickedCommand { get; }
    }
}
