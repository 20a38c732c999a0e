/*
 * Shows a page bound to a view model built from the given module id and flag, and clears the list
 * selection after each pick. Constructor errors are logged, not thrown.
 */
using DalroVia.Models;
using DalroVia.Utlity;
using DalroVia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InterviewQuestionsPage : ContentPage
    {
        public InterviewQuestionsPage(int moduleId, bool isSub)
        {
            try
            {
                InitializeComponent();
                BindingContext = new InterviewQuestionsViewModel(moduleId, isSub);
            }
            catch (Exception ex)
            {
                // If setup throws, the page still opens but may have no binding context.
                Helper.Errorlog(new ErrorLogModel() { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }

        private void lvInterviewQuestions_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null; returning here ends
            // that second call.
            if (e.SelectedItem == null)
            {
                return;
            }
            ((ListView)sender).SelectedItem = null;
        }
    }
}
