using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace DalsaTor.UI.Controls
{
    /// <summary>
    /// 点击效果
    /// </summary>
    public class Clicks
    {
        /// <summary>
        /// The tapped element dims to half and fades back in over 0.2 s.
        /// </summary>
        public static void Effect(UIElement element)
        {
            DoubleAnimation animation = new DoubleAnimation()
            {
                From = 0.5,
                To = 1.0,
                Duration = new Duration(TimeSpan.FromMilliseconds(200))
            };
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }
    }
}
