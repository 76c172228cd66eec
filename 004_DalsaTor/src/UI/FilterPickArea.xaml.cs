/*
 * Area picker for the remote filter. The user taps an area in a grouped LongListSelector, and the
 * page records a display text and a directory name for it and then goes back. On leaving,
 * OnNavigatedFrom hands both strings to the Filter page if that is the destination. The tap
 * handler detaches itself on every tap, and only CloseLonglist attaches it again and turns hit
 * testing back on. Opening and closing the group jump view plays swivel storyboards on each group
 * tile's Border projection. Closing is cancelled until the hide animation completes, and then
 * CloseLonglist closes the view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Datas.Common;
using SyteNia;
using Microsoft.Phone.Controls;
using DalsaTor.UI.Controls;
namespace DalsaTor.UI
{
    /// <summary>
    /// 远程过滤器地区选择界面
    /// </summary>
    public partial class FilterPickArea : BasePage
    {
        /// <summary>
        /// The picked area's dirName, appended with +=. It stays null until an item is tapped and
        /// is handed to Filter.areaContent on leaving.
        /// </summary>
        public string seleData;
        /// <summary>
        /// Display text for the pick: "parent-name" when the item has a parent, otherwise just the
        /// name. It is handed to Filter.areaDispContent.
        /// </summary>
        public string selectForDispData;
        /// <summary>
        /// The selector whose group view is open. It is set in PickArea_GroupViewOpened, used by
        /// the closing handler to scroll, and cleared by CloseLonglist.
        /// </summary>
        LongListSelector currentSelector;
        public FilterPickArea()
        {
            Debugs.Print("Begin:FilterPickArea");
            InitializeComponent();
            PhonePageExtras(this);
            // Attached here and detached on each tap. CloseLonglist is the only place that
            // attaches it again.
            PickAreaLonglist.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(PickAreaLonglist_Tap);
            Debugs.Print("End:FilterPickArea");
        }
        #region "事件函数"
        protected override void OnNavigatedFrom(NavigationEventArgs args)
        {
            Debugs.Print("Begin:FilterPickArea_OnNavigatedFrom");
            // Runs on every navigation away, but only a Filter destination receives the values.
            // They may still be null if nothing was picked.
            if (args != null && args.Content != null)
            {
                if (args.Content is Filter)
                {
                    ((Filter)args.Content).areaContent = seleData;
                    ((Filter)args.Content).areaDispContent = selectForDispData;
                }
            }
        }

        /// <summary>
        /// 地区选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PickAreaLonglist_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Debugs.Print("Begin:PickAreaLonglist_SelectionChanged");
            // Detaching blocks further taps while the back navigation is under way.
            PickAreaLonglist.Tap -= new EventHandler<System.Windows.Input.GestureEventArgs>(PickAreaLonglist_Tap);
            LongListSelector l = sender as LongListSelector;
            TBusinessAreaItem selectedItem = l.SelectedItem as TBusinessAreaItem;
            // With no area item selected, the page stops taking input and the handler stays
            // detached. Both are restored only when CloseLonglist runs.
            if (selectedItem == null)
            {
                LayoutRoot.IsHitTestVisible = false;
                return;
            }
            // Group members carry their group head's name as parent. For parent "A" and name "B"
            // the display becomes "A-B". The whole-city entry has a null parent and shows only its
            // name.
            if (!string.IsNullOrEmpty(selectedItem.parent))
            {
                selectForDispData = selectedItem.parent;
                selectForDispData += "-";
            }
            selectForDispData += selectedItem.name;
            // The field starts null and the page is left after one pick, so this normally holds a
            // single dirName.
            seleData += selectedItem.dirName;
            if (NavigationService.CanGoBack)
            {
                // Going back triggers OnNavigatedFrom, which passes the pick to the Filter page.
                NavigationService.GoBack();
            }
            Debugs.Print("End:PickAreaLonglist_SelectionChanged");
        }
        private void PickArea_GroupViewOpened(object sender, GroupViewOpenedEventArgs e)
        {
            try
            {
                // Kept so that the closing handler and CloseLonglist can scroll and close the same
                // selector.
                currentSelector = sender as LongListSelector;
                Border dateTimeBox;
                ItemsControl sicUpcomingDates = e.ItemsControl;
                Storyboard _swivelAndSlide = new Storyboard();
                IEasingFunction _swivelEasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };

                // Items without a generated container, or whose first visual child is not a
                // Border, are skipped and not animated.
                foreach (object item in sicUpcomingDates.Items)
                {
                    UIElement element = sicUpcomingDates.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                    if (element == null)
                        continue;

                    dateTimeBox = VisualTreeHelper.GetChild(element, 0) as Border;
                    if (dateTimeBox == null)
                        continue;

                    DoubleAnimationUsingKeyFrames _swivelAnimation = new DoubleAnimationUsingKeyFrames();

                    // Each tile swings about its X axis from -60 to 0 degrees over 85 ms, with an
                    // ease-out, so it turns flat into view.
                    EasingDoubleKeyFrame startSwivel = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(0.0), Value = -60, EasingFunction = _swivelEasingFunction };
                    EasingDoubleKeyFrame endSwivel = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(85), Value = 0.0, EasingFunction = _swivelEasingFunction };

                    _swivelAnimation.KeyFrames.Add(startSwivel);
                    _swivelAnimation.KeyFrames.Add(endSwivel);

                    Storyboard.SetTargetProperty(_swivelAnimation, new PropertyPath(PlaneProjection.RotationXProperty));
                    Storyboard.SetTarget(_swivelAnimation, dateTimeBox.Projection);

                    _swivelAndSlide.Children.Add(_swivelAnimation);
                }

                // All tile animations sit in one storyboard and start together.
                _swivelAndSlide.Begin();
            }
            catch (Exception ex)
            {
                // Any failure while building the animation closes the group view and restores
                // tapping through CloseLonglist.
                CloseLonglist();
                string t = ex.Message;
            }
        }
        private void PickArea_GroupViewClosing(object sender, GroupViewClosingEventArgs e)
        {
            try
            {
                // Cancelling keeps the group view open while the hide animation plays. It is
                // closed later by CloseLonglist through CloseGroupView.
                e.Cancel = true;

                if (e.SelectedGroup != null)
                {
                    // When a group was chosen, the list scrolls to it before the hide animation.
                    currentSelector.ScrollToGroup(e.SelectedGroup);
                }

                // The hide animation is queued on the dispatcher, so it starts after this event
                // handler has returned.
                Dispatcher.BeginInvoke(() =>
                {
                    try
                    {
                        Border dateTimeBox;
                        ItemsControl sicUpcomingDates = e.ItemsControl;
                        Storyboard _swivelAndSlide = new Storyboard();
                        IEasingFunction _swivelEasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };

                        foreach (object item in sicUpcomingDates.Items)
                        {
                            UIElement element = sicUpcomingDates.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                            if (element == null)
                                continue;

                            dateTimeBox = VisualTreeHelper.GetChild(element, 0) as Border;
                            if (dateTimeBox == null)
                                continue;

                            DoubleAnimationUsingKeyFrames _swivelAnimation = new DoubleAnimationUsingKeyFrames();

                            EasingDoubleKeyFrame startSwivel = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(0), Value = 0, EasingFunction = _swivelEasingFunction };
                            // The reverse swing runs from 0 to 90 degrees over 125 ms and leaves
                            // each tile edge-on.
                            EasingDoubleKeyFrame endSwivel = new EasingDoubleKeyFrame() { KeyTime = TimeSpan.FromMilliseconds(125), Value = 90, EasingFunction = _swivelEasingFunction };

                            _swivelAnimation.KeyFrames.Add(startSwivel);
                            _swivelAnimation.KeyFrames.Add(endSwivel);

                            Storyboard.SetTargetProperty(_swivelAnimation, new PropertyPath(PlaneProjection.RotationXProperty));
                            Storyboard.SetTarget(_swivelAnimation, dateTimeBox.Projection);

                            _swivelAndSlide.Children.Add(_swivelAnimation);
                        }

                        // The group view actually closes only when this storyboard completes.
                        _swivelAndSlide.Completed += _swivelHide_Completed;
                        _swivelAndSlide.Begin();
                    }
                    catch (Exception exx)
                    {
                        // If the deferred animation fails, the view is closed at once rather than
                        // left open by the cancelled close.
                        CloseLonglist();
                        string t = exx.Message;
                    }

                });
            }
            catch (Exception ex)
            {
                string t = ex.Message;
                CloseLonglist();
            }
        }
        /// <summary>
        /// Finishes the cancelled close once the hide storyboard ends.
        /// </summary>
        private void _swivelHide_Completed(object sender, EventArgs e)
        {
            CloseLonglist();
        }
        #endregion
        /// <summary>
        /// Closes the open group view and clears currentSelector, so a repeated call skips the
        /// close. It then re-attaches the tap handler and re-enables input.
        /// </summary>
        private void CloseLonglist()
        {
            if (currentSelector != null)
            {
                currentSelector.CloseGroupView();
                currentSelector = null;
            }
            PickAreaLonglist.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(PickAreaLonglist_Tap);
            LayoutRoot.IsHitTestVisible = true;
        }
    }
}
