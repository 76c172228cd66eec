/*
 * Shows one message box at a time as a Popup added to the end of a page's Grid. A box is either a
 * 480-wide toast strip that fades out on a 200 ms timer, or a panel with a title, the content and
 * up to two buttons. Creating a box closes any box still shown, hides the page's application bar
 * and turns off hit testing on the grid; Close restores both. The static gradualCount also serves
 * as the open flag, where -10 means nothing is shown. The static page, grid and shownBox link each
 * call to the box made last, and SetCallback must come before Show so the OK button or the end of
 * the fade can report true.
 */
#region using block
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Coding4Fun.Phone.Controls.Primitives;
using Coding4Fun.Phone.Controls;
using SyteNia;
 #endregion
namespace DalsaTor.UI.Controls
{
    /// <summary>
    /// 提示框（包含提示样式类型）
    /// </summary>
    public class MessageBoxs
    {
        /// <summary>
        /// Chooses the layout in Display and the buttons in DrawButton. Toast is the only style
        /// that fades and closes itself, and None gets a panel with no buttons.
        /// </summary>
        public enum Style
        {
            None,//没有按钮
            Toast,//带关闭按钮
            CommonOnlyLeft,//左边按钮为：确定
            CommonOnlyRight,//右边按钮为：返回
            CommonLeftRight//左边按钮为：确定  右边按钮为：返回
        }

        /// <summary>
        /// 用于实现渐变效果
        /// </summary>
        private static int gradualCount = -10;
        /// <summary>
        /// Starting value of gradualCount for each new box. Opacity is 0.05 times the count, so 20
        /// starts a toast at full opacity.
        /// </summary>
        private const int gradualTimes = 20; //渐变次数
        private const int severalSecond = 200;

        /// <summary>
        /// These are static, so Close on any instance acts on the page and grid of the box made
        /// last.
        /// </summary>
        private static PhoneApplicationPage thisPage;
        private static Grid thisGrid;
        /// <summary>
        /// The box made last. A toast that a newer box replaced stops its timer on its next tick,
        /// so it no longer counts down gradualCount, closes the newer box or calls back.
        /// </summary>
        private static MessageBoxs shownBox;
        private string title;
        private string content;
        private Style dispStyle;
        /// <summary>
        /// Invoked with true by the 确定 button and at the end of a toast's fade. The 返回 button never
        /// calls it.
        /// </summary>
        private Pages<bool>.Callback Callback;
        /// <summary>
        /// Each box has its own timer, but only toasts start it.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        private Canvas canvas = new Canvas();

        /// <summary>
        /// Close runs first so it still sees the previous box's grid and count before they are
        /// overwritten. For the very first box gradualCount is still -10, so Close returns false
        /// without touching the unset static page and grid.
        /// </summary>
        public MessageBoxs(PhoneApplicationPage page, Grid grid, Style style)
        {
            Close();
            shownBox = this;

            thisPage = page;
            thisGrid = grid;
            dispStyle = style;
            // Marks this box as open for Close and sets where the fade starts.
            gradualCount = gradualTimes;

            if (thisPage.ApplicationBar != null)
                thisPage.ApplicationBar.IsVisible = false;
            // Input to the page content stays off until Close turns it back on.
            thisGrid.IsHitTestVisible = false;
        }

        public void Show(string Title, string Content)
        {
            title = Title;
            content = Content;
            Display();
        }

        public void Show(string Content)
        {
            // With no title, the toast shows the content alone, because concatenating a null
            // string adds nothing.
            title = null;
            content = Content;
            Display();
        }

        /// <summary>
        /// Returns true only when a box was open. It then removes the grid's last child, where
        /// Display appended the popup, resets the open flag and restores the application bar and
        /// grid input. A second call returns false and removes nothing.
        /// </summary>
        public bool Close()
        {
            if (gradualCount > -10)
            {
                int lastIndex = thisGrid.Children.Count - 1;
                if (lastIndex >= 0)
                    thisGrid.Children.RemoveAt(lastIndex);
                gradualCount = -10;
                if (thisPage.ApplicationBar != null)
                    thisPage.ApplicationBar.IsVisible = true;
                thisGrid.IsHitTestVisible = true;
                return true;
            }
            return false;
        }

        public void SetCallback(Pages<bool>.Callback callback)
        {
            Callback = callback;
        }

        /// <summary>
        /// Builds the popup content for dispStyle and appends it to the grid. The popup sits at
        /// offset (5, 300) for panel styles, and a toast moves it to the top-left corner.
        /// </summary>
        private void Display()
        {
            Popup popup = new Popup()
            {
                Margin = new Thickness(5, 300, 0, 0),
                IsOpen = true
            };

            canvas = new Canvas();
            canvas.Margin = new Thickness(0, 0, 0, 0);

            switch (dispStyle)
            {
                case Style.Toast:
                    popup.Margin = new Thickness(0, 0, 0, 0);

                    ToastPopup(canvas);

                    // Only a toast closes when its body is tapped; panel styles close through
                    // their buttons.
                    canvas.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(popup_Tap);
                    // Starts the fade from full opacity; the steps are worked out in timer_Tick.
                    StartTimer();
                    break;
                case Style.None:
                default:
                    DefaultPopup(canvas);
                    break;
            }

            popup.Child = canvas;

            // Appended last so that Close finds it as the grid's final child.
            thisGrid.Children.Add(popup);
        }

        /// <summary>
        /// Tapping the toast closes it early. Its timer runs on and invokes the callback on the
        /// next tick, which the pages rest on (Login re-enables its controls there).
        /// </summary>
        private void popup_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Attaches the tick handler once per toast. When a newer box appears, the old timer
        /// detaches itself on its next tick.
        /// </summary>
        private void StartTimer()
        {
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = new TimeSpan(200 * TimeSpan.TicksPerMillisecond);
            timer.Start();
        }

        /// <summary>
        /// From 20 the count drops by one per tick down to 10, then by three per tick: 9, 6, 3, 0.
        /// Opacity is set before the extra drop, giving 0.45, 0.3, 0.15 and 0. That makes 14 ticks
        /// of 200 ms, about 2.8 seconds, after which the callback gets true and the box closes.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (shownBox != this)
            {
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Stop();
                return;
            }
            gradualCount--;
            canvas.Opacity = 0.05 * gradualCount;
            if (gradualCount < 10)
                gradualCount -= 2;
            if (gradualCount < 1)
            {
                // Called before Close, so the toast is still in the grid while the callback runs.
                if (Callback != null)
                    Callback.Invoke(true);
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Stop();
                Close();
            }
        }

        /// <summary>
        /// The 返回 button closes the box without invoking the callback.
        /// </summary>
        private void listener_right_Tap(object sender, GestureEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The 确定 button reports true to the callback, then closes the box.
        /// </summary>
        private void listener_left_Tap(object sender, GestureEventArgs e)
        {
            if (Callback != null)
                Callback.Invoke(true);

            Close();
        }

        /// <summary>
        /// Draws a full-width, 50-pixel orange strip with the title and content on one centred
        /// white line that does not wrap.
        /// </summary>
        private void ToastPopup(Canvas canvas)
        {
            canvas.Height = 50;
            canvas.Width = 480;
            canvas.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xF9, 0x7D, 0x03));

            #region ContentText
            Border TextBorder = new Border()
            {
                Margin = new Thickness(0, 0, 0, 0),
                Width = 480,
            };
            TextBlock TextBlock;
            TextBlock = new TextBlock()
            {
                Margin = new Thickness(0, 12, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top,
                Text = title + content,
                TextWrapping = TextWrapping.NoWrap,
                FontSize = 20,
                Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF))
            };
            TextBorder.Child = TextBlock;
            #endregion

            canvas.Children.Add(TextBorder);
        }

        /// <summary>
        /// Stacks a 200-high title and content panel above an 80-high button panel. The button
        /// panel's top margin is the title panel's height, so it starts at y 200 on the canvas.
        /// </summary>
        private void DefaultPopup(Canvas canvas)
        {
            StackPanel stackpanalTitle = new StackPanel();
            DrawStackPanel(stackpanalTitle, Orientation.Vertical, 0, 200);
            DrawTitle(stackpanalTitle);
            DrawContent(stackpanalTitle);
            canvas.Children.Add(stackpanalTitle);

            StackPanel stackpanalButton = new StackPanel();
            DrawStackPanel(stackpanalButton, Orientation.Horizontal, stackpanalTitle.Height, 80);
            DrawButton(stackpanalButton);
            canvas.Children.Add(stackpanalButton);
        }

        /// <summary>
        /// Sets position, direction and height; both panels share the width of 469 and the
        /// semi-transparent dark fill.
        /// </summary>
        private void DrawStackPanel(StackPanel stackPanal, Orientation orientation, double y, double height)
        {
            stackPanal.Margin = new Thickness(0, y, 0, 0);
            stackPanal.Orientation = orientation;
            stackPanal.Height = height;
            stackPanal.Width = 469;
            stackPanal.Background = new SolidColorBrush(Color.FromArgb(0x9B, 0x00, 0x00, 0x2E));
        }

        private void DrawTitle(StackPanel stackpanal)
        {
            TextBlock TextBlock = new TextBlock()
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top,
                Text = title,
                TextWrapping = TextWrapping.NoWrap,
                FontSize = 36,
                Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFE))
            };
            stackpanal.Children.Add(TextBlock);
        }

        /// <summary>
        /// The content gets four leading spaces as an indent and wraps, unlike the single-line
        /// title.
        /// </summary>
        private void DrawContent(StackPanel stackpanal)
        {
            TextBlock TextBlock = new TextBlock()
            {
                Margin = new Thickness(10, 10, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Text = "    " + content,
                FontSize = 28,
                TextWrapping = TextWrapping.Wrap,
                Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF))
            };
            stackpanal.Children.Add(TextBlock);
        }

        /// <summary>
        /// CommonOnlyLeft gets 确定, CommonOnlyRight gets 返回, and CommonLeftRight gets both side by
        /// side at 230 wide each. Taps are handled through the toolkit GestureListener, not the
        /// Button's Click event.
        /// </summary>
        private void DrawButton(StackPanel stackpanal)
        {
            if (dispStyle == Style.None)
            {
                return;
            }
            if (dispStyle == Style.CommonLeftRight || dispStyle == Style.CommonOnlyLeft)
            {
                Button okButton = new Button()
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Width = 230,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Bottom,
                    Content = "确定",
                    FontSize = 28,
                    Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF))
                };
                GestureListener okGestureListener = GestureService.GetGestureListener(okButton);
                okGestureListener.Tap += new EventHandler<GestureEventArgs>(listener_left_Tap);
                stackpanal.Children.Add(okButton);
            }

            if (dispStyle == Style.CommonLeftRight || dispStyle == Style.CommonOnlyRight)
            {
                Button backButton = new Button()
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    Width = 230,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Bottom,
                    Content = "返回",
                    FontSize = 28,
                    Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF))
                };
                GestureListener backGestureListener = GestureService.GetGestureListener(backButton);
                backGestureListener.Tap += new EventHandler<GestureEventArgs>(listener_right_Tap);
                stackpanal.Children.Add(backButton);
            }
        }
    }
}
