/*
 * Supplies the property set for a blog service object. The manage object builds it in Init,
 * passing its object wrapper and itself, and hands it out from GetPropertyClass; it hides four
 * inherited properties.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using KernFileIO;
using LMUtilRes10;
using LMHypKernelWrp10;
using LMWebCreatorKernelRes10;
using LMServiceBlog.Model;
using LMServiceBlog.WebService;
using KernelManageObject;
using Newtonsoft.Json;

namespace LMServiceBlog
{
    #pragma warning disable CS0108

    public class ServiceBlogPropertyClass : ClassBasePropertiesObject
    {
        private OBJServiceBlog m_obj;

        public ServiceBlogPropertyClass(CLMObject objet, CLMManageObject manobjet)
            : base()
        {
            m_obj = null;

            object objt = objet;
            // SetObjectBase takes a ref object, so the wrapper is first copied into a local of
            // type object.
            base.SetObjectBase(ref objt);

            // An explicit cast, so any other manage object type throws InvalidCastException here.
            m_obj = (OBJServiceBlog)manobjet;
        }

        /// <summary>
        /// Browsable(false) keeps this out of the property grid, and the getter-only new member
        /// makes it read-only through this class.
        /// </summary>
        [Browsable(false)]
        public new CLink Link
        {
            get { return base.Link; }
        }

        [Browsable(false)]
        public new string ToolTip
        {
            get { return base.ToolTip; }
        }

        [Browsable(false)]
        public new string RollOver
        {
            get { return base.RollOver; }
        }

        [Browsable(false)]
        public new string Event_Action
        {
            get { return base.Event_Action; }
        }
    }
}
