// Stand-in for the Rg.Plugins.Popup library, which no package registry here serves.
// Only the members the app calls: a popup page, its scale animation settings, a popup stack
// (PopupNavigation) and the INavigation extensions. A pushed popup is shown over the current page
// by whoever reads PopupNavigation.PopupStack (the phone host), with the app's page as Parent.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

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
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public Animations.ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> yigin = new List<PopupPage>();

        public static IReadOnlyList<PopupPage> PopupStack => yigin;

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current?.MainPage;
            yigin.Add(page);
            return Task.CompletedTask;
        }

        public static Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            yigin.Remove(page);
            return Task.CompletedTask;
        }

        public static Task PopAllAsync(bool animate = true)
        {
            yigin.Clear();
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) => PopupNavigation.PushAsync(page, animate);

        public static Task RemovePopupPageAsync(this INavigation navigation, PopupPage page, bool animate = true) => PopupNavigation.RemovePageAsync(page, animate);

        public static Task PopAllPopupAsync(this INavigation navigation, bool animate = true) => PopupNavigation.PopAllAsync(animate);
    }
}
