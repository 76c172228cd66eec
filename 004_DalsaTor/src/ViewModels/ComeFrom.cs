using System.Windows.Controls;
namespace DalsaTor.ViewModels
{
    /// <summary>
    /// The values are implicit, from 0 for SubCategory to 5 for SearchBySecondaryTile. Inserting a
    /// member shifts the number of every member after it.
    /// </summary>
    public enum ComeFrom
    {
        SubCategory,
        /// <summary>
        /// Search
        /// </summary>
        Search,
        SubCategoryByFilter,
        SearchByFilter,
        /// <summary>
        /// SearchBySelectCategory
        /// </summary>
        SearchBySelectCategory,
        /// <summary>
        /// SearchBySecondaryTile
        /// </summary>
        SearchBySecondaryTile
    }
}
