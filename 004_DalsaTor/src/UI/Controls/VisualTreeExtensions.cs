using System.Windows;
using System.Windows.Media;

namespace DalsaTor.UI.Controls
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The first element named name below parent in the visual tree, depth first; null if
        /// there is none (a template not yet applied has no children).
        /// </summary>
        public static FrameworkElement FindVisualChild(this DependencyObject parent, string name)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                FrameworkElement element = child as FrameworkElement;
                if (element != null && element.Name == name)
                {
                    return element;
                }
                FrameworkElement found = child.FindVisualChild(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
