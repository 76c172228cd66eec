/*
 * Holds one sub-category entry as strings: its names, directory names, parent, post count, state
 * and id.
 */
namespace DalsaTor.ViewModels
{
    public class SubCategoryData
    {
        public string parentDirName;
        public string parentName;
        public string name;
        public string dirName;
        public string postCount { get; set; }
        public string state { get; set; }
        public string id;

        public SubCategoryData()
        {
        }
    }
}
