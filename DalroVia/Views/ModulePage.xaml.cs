/*
 * Shows a training course's modules in a list next to a media player, and connects the page to a
 * view model that handles module selection and playback. The constructor builds the view model and
 * hands it a callback through which it can pause or play the media control. It also subscribes to
 * the player's full-screen changes and to list selection. Entering full screen hides the list and
 * navigation bar, and leaving restores them. Constructor failures are logged rather than thrown.
 */
using DalroVia.DependencyServices;
using DalroVia.Models;
using DalroVia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ModulePage : ContentPage
    {
        ModulePageViewModel vm;
		public ModulePage (TrainingCourse trainingCourses)
		{
            try
            {
                InitializeComponent();
                vm = new ModulePageViewModel(this, trainingCourses, OnMediaPauseChanged);
                BindingContext = vm;
                Media.FullScreenStatusChanged += Media_FullScreenStatusChanged;
                lstModules.ItemSelected += LstModules_ItemSelected;
            }
            catch (Exception ex)
            {
                Utlity.Helper.Errorlog(new ErrorLogModel
                {
                    ExceptionMessage = ex.Message,
                    StackTrace = ex.StackTrace
                });
            }
        }

        /// <summary>
        /// Only the exact strings "pause" and "play" act; any other name is ignored. Play runs only
        /// when the control reports CanPlay.
        /// </summary>
        private void OnMediaPauseChanged(object sender, string controlName)
        {
            if (controlName == "pause")
            {
                Media.Pause();
            }
            if (controlName == "play")
            {
                if (Media.CanPlay)
                {
                    Media.Play();
                }
            }
        }

        private void LstModules_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, which this
            // return skips.
            if (e.SelectedItem == null)
            {
                return;
            }
            // The row is deselected after forwarding so that tapping the same module again fires
            // the event.
            vm.UpdateModule(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }

        private void Media_FullScreenStatusChanged(object sender, bool e)
        {
            if (e)
            {
                lstModules.IsVisible = false;
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
                lstModules.IsVisible = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The list is hidden only in full screen, so this calls the rotation service before
            // the normal back handling.
            if (!lstModules.IsVisible)
            {

                DependencyService.Get<IScreenRotation>().Screen();
            }
            return base.OnBackButtonPressed();
        }
        
    }
}
