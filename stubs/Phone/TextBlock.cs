// Stand-in for Silverlight's System.Windows.Controls.TextBlock as Strings.GetStringWidth uses it:
// a renderer is not rebuilt, so ActualWidth approximates the laid-out width of one line of text:
// a CJK or other full-width character counts the font size, any other character half of it.
// The app's pages also set layout properties; they are only kept, typed object where their
// platform types (Thickness, the alignments, TextWrapping, Brush) are not here.
namespace System.Windows.Controls
{
    public class TextBlock
    {
        public string Text { get; set; }

        public double FontSize { get; set; } = 20;

        public double Width { get; set; }

        public double LineHeight { get; set; }

        public object Tag { get; set; }

        public object Margin { get; set; }

        public object HorizontalAlignment { get; set; }

        public object VerticalAlignment { get; set; }

        public object TextWrapping { get; set; }

        public object Foreground { get; set; }

        public double ActualWidth
        {
            get
            {
                double width = 0;
                foreach (char c in Text ?? "")
                    width += c >= '\u2E80' ? FontSize : FontSize / 2;
                return width;
            }
        }
    }
}
