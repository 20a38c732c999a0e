// Stand-in for the Xamarians.MediaPlayer plug-in (not served here): a video player that keeps its
// state (Stopped, Playing, Paused) and raises FullScreenStatusChanged from its full-screen control.
using System;
using Xamarin.Forms;

namespace Xamarians.MediaPlayer
{
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(VideoPlayer), null, propertyChanged: (b, o, n) => ((VideoPlayer)b).AutoStart());

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), false, propertyChanged: (b, o, n) => ((VideoPlayer)b).AutoStart());

        public event EventHandler<bool> FullScreenStatusChanged;

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool AutoPlay
        {
            get { return (bool)GetValue(AutoPlayProperty); }
            set { SetValue(AutoPlayProperty, value); }
        }

        public string State { get; private set; } = "Stopped";

        public bool IsFullScreen { get; private set; }

        public bool CanPlay
        {
            get { return !string.IsNullOrEmpty(Source); }
        }

        public void Play()
        {
            if (CanPlay)
            {
                State = "Playing";
            }
        }

        public void Pause()
        {
            if (State == "Playing")
            {
                State = "Paused";
            }
        }

        /// <summary>
        /// The player's own full-screen control: each press switches full screen on or off.
        /// </summary>
        public void ToggleFullScreen()
        {
            IsFullScreen = !IsFullScreen;
            FullScreenStatusChanged?.Invoke(this, IsFullScreen);
        }

        void AutoStart()
        {
            if (AutoPlay)
            {
                Play();
            }
        }
    }
}
