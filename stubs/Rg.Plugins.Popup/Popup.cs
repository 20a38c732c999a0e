// Stand-in for the Rg.Plugins.Popup plug-in (not served here): a popup page, its scale animation
// settings, and the popup stack that PushPopupAsync/PopPopupAsync keep and the screen shows on top.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static List<PopupPage> PopupStack { get; } = new List<PopupPage>();
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        /// <summary>
        /// animate is ignored in this stub and the page just joins PopupStack; Rg.Plugins.Popup
        /// runs the page's Animation when animate is true.
        /// </summary>
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            PopupNavigation.PopupStack.Add(page);
            return Task.CompletedTask;
        }

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
        {
            var stack = PopupNavigation.PopupStack;
            // An empty stack is passed over here, whereas Rg.Plugins.Popup throws when there is no
            // popup to pop.
            if (stack.Count > 0)
            {
                stack[stack.Count - 1].Parent = null;
                stack.RemoveAt(stack.Count - 1);
            }
            return Task.CompletedTask;
        }
    }
}
