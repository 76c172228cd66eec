/*
 * Spins one UI element through a repeating cycle of toolkit rotate transitions. All state is
 * static, so only one element rotates at a time and a new Initial call takes over the timer. Every
 * 250 ms the tick picks the next of four modes, plays it and restarts the timer until about 30
 * seconds have passed; Closes stops it early.
 */
using System;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Threading;

namespace DalsaTor.UI.Controls
{
    /// <summary>
    /// 图片旋转类
    /// </summary>
    public class ImageRotate
    {
        #region 旋转变量
        private static UIElement image;
        private static DispatcherTimer timer = new DispatcherTimer();
        private static RotateTransitionMode mode = RotateTransitionMode.In90Counterclockwise;
        /// <summary>
        /// Counts ticks since Initial; it selects the mode and limits how long the rotation runs.
        /// </summary>
        private static int count = 0;
        #endregion

        //初始化
        public static void Initial(UIElement element)
        {
            image = element;
            // A rotation still running drops its Tick handler first, so only one stays attached.
            Closes();
            Starts();
            count = 0;
        }

        #region 方法
        private static void Starts()
        {
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = new TimeSpan(250 * TimeSpan.TicksPerMillisecond);
            timer.Start();
        }

        public static void Closes()
        {
            timer.Tick -= new EventHandler(timer_Tick);
            timer.Stop();
        }

        /// <summary>
        /// The mode order repeats every four ticks: In90, In180, Out90, Out180, all
        /// counterclockwise. The timer is stopped and restarted on each tick, and it goes on while
        /// 0.25 s times count stays under 30, so it stops after the 120th tick.
        /// </summary>
        private static void timer_Tick(object sender, EventArgs e)
        {
            switch (count++ % 4)
            {
                case 0:
                    mode = RotateTransitionMode.In90Counterclockwise;
                    break;
                case 1:
                    mode = RotateTransitionMode.In180Counterclockwise;
                    break;
                case 2:
                    mode = RotateTransitionMode.Out90Counterclockwise;
                    break;
                case 3:
                    mode = RotateTransitionMode.Out180Counterclockwise;
                    break;
            }
            Rotate();
            Closes();
            if ((timer.Interval.TotalSeconds) * count < 30)
            {
                Starts();
            }
        }

        private static void Rotate()
        {
            // Each tick makes a new transition for the current mode, and that transition stops
            // itself when it completes.
            TransitionElement transition = new RotateTransition { Mode = mode };
            ITransition rotate = transition.GetTransition(image);
            rotate.Completed += (o, args) =>
            {
                rotate.Stop();
            };
            rotate.Begin();
        }
        #endregion
    }
}
