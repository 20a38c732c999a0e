/*
 * The training video page. Its view model receives the page itself, and selecting a row copies
 * that video into the view model and runs its command.
 */
using DalroVia.Models;
using DalroVia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingVideoPage : ContentPage
    {
        public TrainingVideoPage()
        {
            InitializeComponent();
            var vm = new TrainingVideoViewModels(this);
            BindingContext = vm;
            lstVideos.ItemSelected += (s, e) =>
            {
                // The as cast gives null when the selection is cleared, and the command still runs
                // in that case.
                vm.TrainingVideo = e.SelectedItem as TrainingVideos;
                vm.SelectedVideo_ClickedCommand.Execute(null);
            };
        }
    }
}
