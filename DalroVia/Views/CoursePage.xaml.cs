/*
 * Builds the course page from its compiled XAML and binds it to a view model given the page,
 * category id and callback.
 */
using System;
using DalroVia.Models;
using DalroVia.Utlity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalroVia.ViewModels;

namespace DalroVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoursePage : ContentPage
    {
        public CoursePage(int catId, EventHandler<bool> func)
        {
            try
            { 
                InitializeComponent();
                BindingContext = new CoursePageViewModel(this,catId, func);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the page can still open without a view
                // model.
                Helper.Errorlog(new ErrorLogModel { ExceptionMessage = ex.Message, StackTrace = ex.StackTrace });
            }
        }
	    }
}
