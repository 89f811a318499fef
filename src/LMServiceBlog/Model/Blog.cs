/*
 * Holds one blog's numeric id, its name and a Route object with the blog's paths on the web
 * service; each property is a plain get/set over a private field with no checks.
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
    public class Blog
    {
        private int _id;
        public int id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        private string _name;
        public string name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        private Route _route;
        public Route route
        {
            get { return this._route; }
            set { this._route = value; }
        }

        /// <summary>
        /// The constructor creates an empty Route, so route is non-null on a new Blog, though its
        /// strings stay null until set and a caller may still assign null to route.
        /// </summary>
        public  Blog()
        {
            this.route = new Route();
        }
    }
}
