/*
 * Carries five string paths for one blog: edit, preview, image, pageLang and posts. Each is a
 * plain property over a private field with no validation, and a Blog builds one of these in its
 * constructor.
 */
using System.Windows.Forms;
using LMUtilRes10;
using KernelManageObject;

using PBAlertNS;
using LMWebCreatorKernelRes10;
using KernContainerNS;
using KernFileContainerNS;
namespace LMServiceBlog.Model
{
    /// <summary>
    /// Routes of a blog on the web service
    /// </summary>
    public class Route
    {
        /// <summary>
        /// Every path starts as null, and the setters store null or empty strings unchanged, so
        /// code that reads a path must handle null.
        /// </summary>
        private string _edit;
        public string edit
        {
            get { return this._edit; }
            set { this._edit = value; }
        }

        private string _preview;
        public string preview
        {
            get { return this._preview; }
            set { this._preview = value; }
        }

        private string _image;

        public string image
        {
            get { return this._image; }
            set { this._image = value; }
        }

        private string _pageLang;
        public string pageLang
        {
            get { return this._pageLang; }
            set { this._pageLang = value; }
        }

        private string _posts;
        public string posts
        {
            get { return this._posts; }
            set { this._posts = value; }
        }
    }
}
