// Stand-in for Silverlight's System.Windows.Controls.TextBlock as Strings.GetStringWidth uses it:
// a renderer is not rebuilt, so ActualWidth approximates the laid-out width of one line of text:
// a CJK or other full-width character counts the font size, any other character half of it.
namespace System.Windows.Controls
{
    public class TextBlock
    {
        public string Text { get; set; }

        public double FontSize { get; set; } = 20;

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
