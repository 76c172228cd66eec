/*
 * Two plain data holders: a subcategory label, and an index-text pair.
 */
namespace DalsaTor.UI
{
    public class SubCatItem
    {
        public string SubCategoryText { get; set; }
    }

    public class SubCategoryWrapPanelData
    {
        public int index;
        public string text;
    }
}
