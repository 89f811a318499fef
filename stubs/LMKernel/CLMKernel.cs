// Stand-in for the designer program's kernel (the real one can't be had): the kernel, the object wrapper and a link.
using System;

namespace LMHypKernelWrp10
{
    public class CLMKernel
    {
        //Set by the designer program: its jQuery Mobile mode, the signed-in account's token (sign-in is not rebuilt),
        //the page's language and the designer's UI language
        public bool jQueryMobile;
        public string AccessToken = "";
        public string PageLanguage = "en";
        public string UILanguage = "en";

        //The designer program repaints the object when it is told of a change
        public event Action<string> Changed;

        public bool isjQueryMobileVersion()
        {
            return jQueryMobile;
        }

        public void ReflectPropertyChange(string name)
        {
            if (Changed != null)
                Changed(name);
        }

        public void ReflectSizeChange(string name)
        {
            ReflectPropertyChange(name);
        }
    }

    public class CLMObject
    {
        private CLMKernel m_kernel;

        public string objectname;
        public string dllname;
        public int w, h, floating, IsFullWidth, margin_top, margin_bottom, margin_left;

        public CLMObject(CLMKernel kernel)
        {
            m_kernel = kernel;
        }

        public void GetKernel(out object kernel)
        {
            kernel = m_kernel;
        }
    }

    public class CLink
    {
    }
}
