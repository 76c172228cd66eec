/*
 * Shows a five-page user guide that the user swipes through sideways, snapping a horizontal
 * ScrollViewer to whole 480-pixel pages. Two swipe paths run the same page rule: the ScrollViewer
 * manipulation events and a drag gesture listener. Both read and update the shared PageIndex. A
 * button leaves the guide for the city selection page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Windows.Interop;

using Microsoft.Phone.Shell;
using SyteNia;

using DalsaTor.UI.Controls;
using Files;

namespace DalsaTor.UI
{
    public partial class UserGuide : BasePage
    {
        /// <summary>
        /// PageIndex stays in 0..PageCount-1, so the largest scroll offset used is 480 * 4 = 1920.
        /// </summary>
        private const int PageCount = 5;//总页数
        private int PageIndex = 0;//当前的页数
        /// <summary>
        /// Set when a manipulation starts and cleared when it completes, so the completed handler
        /// acts only on manipulations this page has captured.
        /// </summary>
        private bool isMouseCaptured;
        public UserGuide()
        {
            InitializeComponent();
            PhonePageExtras(this);
            // The flag is set as soon as the page is constructed, before it loads or the user taps
            // anything.
            AppConfig.IsFromGuild = true;
            this.Loaded += new RoutedEventHandler(UserGuide_Loaded);
        }

        void UserGuide_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself on first load, so its body runs once even if the page is
            // loaded again; a new delegate for the same method compares equal, so the removal
            // works.
            this.Loaded -= new RoutedEventHandler(UserGuide_Loaded);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/UI/SelectCity.xaml", UriKind.RelativeOrAbsolute));
        }

        // 完成滑动操作
        private void ScrollViewer_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // 如果鼠标已经Captured，进入操作状态
            if (isMouseCaptured)
            {
                ScrollViewer scrollViewer = sender as ScrollViewer;

                // 「解除」滑动状态，恢复为普通状态
                isMouseCaptured = false;
                // Capture is released before snapping, so later touches outside the viewer are no
                // longer routed to it.
                scrollViewer.ReleaseMouseCapture();

                // Marking the event handled stops it from bubbling to parent elements once this
                // page has taken the swipe.
                e.Handled = true;

                // 获取移动距离
                Point translation = e.TotalManipulation.Translation;

                // 如果移动距离小于-25 ，向左滑动
                if (translation.X < -25)
                {
                    // 如果不是最后1页，移动到下一页
                    if (PageIndex < PageCount - 1)
                    {
                        PageIndex++;
                        // Snaps by page count rather than by how far the finger moved: going from
                        // page 1 to page 2 scrolls to 480 * 2 = 960 whatever the swipe length.
                        UserGuideSv.ScrollToHorizontalOffset(480 * PageIndex);
                    }
                }
                else if (e.TotalManipulation.Translation.X > 25) // 如果移动距离大于25 ，向右滑动
                {
                    // 如果不是第1页，移动到上一页
                    if (PageIndex >= 1)
                    {
                        PageIndex--;
                        UserGuideSv.ScrollToHorizontalOffset(480 * PageIndex);
                    }
                }
                else
                {
                    // 不符合以上两个条件，返回滑动状态开始前
                    UserGuideSv.ScrollToHorizontalOffset(480 * PageIndex);
                }
            }
        }

        // 滑动操作的激活
        private void UserGuideSv_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            // Handled at the start as well, so no other element reacts to this manipulation.
            e.Handled = true;
            ScrollViewer scrollViewer = sender as ScrollViewer;

            // 如果滑动状态为false，触发滑动动作
            if (!isMouseCaptured)
            {
                isMouseCaptured = true;
                // Capture makes the viewer keep getting the pointer input for the rest of the
                // swipe.
                scrollViewer.CaptureMouse();
            }
        }

        private void GestureListener_DragStarted(object sender, Microsoft.Phone.Controls.DragStartedGestureEventArgs e)
        {
        }

        private void GestureListener_DragDelta(object sender, Microsoft.Phone.Controls.DragDeltaGestureEventArgs e)
        {
        }

        /// <summary>
        /// Applies the same rule as the manipulation path using the drag's HorizontalChange. More
        /// than 25 pixels left moves forward, more than 25 right moves back, and anything smaller
        /// re-snaps to the current page. At the first or last page the index is left unchanged.
        /// </summary>
        private void GestureListener_DragCompleted(object sender, Microsoft.Phone.Controls.DragCompletedGestureEventArgs e)
        {
            // 如果移动距离小于-25 ，向左滑动
            if (e.HorizontalChange < -25)
            {
                // 如果不是最后1页，移动到下一页
                if (PageIndex < PageCount - 1)
                {
                    PageIndex++;
                    UserGuideSv.ScrollToHorizontalOffset(480 * PageIndex);
                }
            }
            else if (e.HorizontalChange > 25) // 如果移动距离大于25 ，向右滑动
            {
                // 如果不是第1页，移动到上一页
                if (PageIndex >= 1)
                {
                    PageIndex--;
                    UserGuideSv.ScrollToHorizontalOffset(480 * PageIndex);
                }
            }
            else
            {
                // 不符合以上两个条件，返回滑动状态开始前
                UserGuideSv.ScrollToHorizontalOffset(480 * PageIndex);
            }
        }
    }
}
