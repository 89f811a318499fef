using System.Collections.Generic;
using LMHypKernelWrp10;
using LMServiceBlog.Model;

namespace LMServiceBlog.WebService
{
    /// <summary>
    /// Client of the blog web service
    /// </summary>
    public class BlogWebService : WebServicesManager
    {
        public BlogWebService(ref CLMKernel kernel)
            : base(ref kernel)
        {
        }

        /// <summary>
        /// The account's blogs, with their routes for the page's language
        /// </summary>
        public List<Blog> GetBlogs()
        {
            return GetJson<List<Blog>>("blogs?lang=" + GetPageLanguage());
        }

        /// <summary>
        /// The service's route to create a new blog
        /// </summary>
        public string GetDefaultEditRoute()
        {
            return InjectLocale(InjectAccessToken(GetRouteURL("blogs/new")));
        }
    }
}
