/*
 * Plain field containers for a post's detail result. DetailData bundles the subcategory, list
 * entry, post fields and poster's chat user info. Every field is public, and there is no logic.
 */
namespace DalsaTor.ViewModels
{
    /// <summary>
    /// Post fields, all held as strings, including coordinates, price and counts.
    /// </summary>
    public class Apps
    {
        public string phone;
        public string people;
        public string longtude;
        public string latitude;
        public string price;
        public string address;
        public string browseCount;
        public string publishDate;
        public string house;
        public string qq;
        public string picture;
        public string content;
        public string contentExt;
        public string title;
        public string company;
        public string companyDetails;
        public string notes;
        public string realcate;
    }
    public class ImUserInfo
    {
        public string username;
        /// <summary>
        /// Online state is stored as a string, not a bool.
        /// </summary>
        public string isonline;
        public string usernickname;
        public string userid;
    }
    /// <summary>
    /// The aggregate that ties one post's parts together.
    /// </summary>
    public class DetailData
    {
        public SubCategoryData subcategory;
        public PostListData list;
        public Apps app;
        public ImUserInfo users;
    }
}
