namespace DalsaTor.ViewModels
{
    /// <summary>
    /// Where the post list now shown was reached from.
    /// </summary>
    public class PostPage
    {
        public static ComeFrom ComeFrom;
    }
}
