using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using SyteNia;
using Files;

namespace DalsaTor.UI.Controls
{
    /// <summary>
    /// 所有页面的基类. The data loaders in ViewModels derive from it too, for its Dispatcher only,
    /// so it needs no XAML.
    /// </summary>
    public class BasePage : PhoneApplicationPage
    {
        /// <summary>
        /// True until the first OnNavigatedTo of this instance.
        /// </summary>
        private bool isNewInstance = true;

        /// <summary>
        /// 设置窗口管理. Each page's XAML already sets its orientation and system tray, so nothing
        /// further is set here.
        /// </summary>
        public void PhonePageExtras(PhoneApplicationPage page)
        {
        }

        public void Messages(MessageBoxs.Style style, string content)
        {
            Messages(style, content, null);
        }

        /// <summary>
        /// Shows a MessageBoxs over the page's LayoutRoot grid; the callback gets true when the
        /// toast has faded or 确定 is tapped.
        /// </summary>
        public void Messages(MessageBoxs.Style style, string content, Pages<bool>.Callback callback)
        {
            MessageBoxs box = new MessageBoxs(this, FindName("LayoutRoot") as Grid, style);
            box.SetCallback(callback);
            box.Show(content);
        }

        /// <summary>
        /// Whether the page left last, the newest back-stack entry, has this URI.
        /// </summary>
        public bool IsComeFrom(string uri)
        {
            var entry = NavigationService.BackStack.FirstOrDefault();
            return entry != null && entry.Source.ToString() == uri;
        }

        /// <summary>
        /// A page instance made anew after the app came back from the tombstone gets its State
        /// back here, before Loaded.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            if (isNewInstance && AppConfig.IsFromTombston)
            {
                OnActivated(State);
            }
            isNewInstance = false;
        }

        /// <summary>
        /// A page left other than by Back stays in the journal and may go to the tombstone with
        /// the app, so it stores its State then.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            if (e.NavigationMode != NavigationMode.Back)
            {
                OnDeactivated(State);
            }
        }

        protected virtual void OnActivated(IDictionary<string, object> state)
        {
        }

        protected virtual void OnDeactivated(IDictionary<string, object> state)
        {
        }
    }
}
