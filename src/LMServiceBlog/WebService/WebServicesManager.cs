using System;
using System.Net;
using System.Text;
using LMHypKernelWrp10;
using Newtonsoft.Json;

namespace LMServiceBlog.WebService
{
    /// <summary>
    /// Common client of the online web services: the account and the languages come from the kernel
    /// </summary>
    public class WebServicesManager
    {
        protected CLMKernel m_kernel;

        public WebServicesManager(ref CLMKernel kernel)
        {
            m_kernel = kernel;
        }

        public string GetPageLanguage()
        {
            return m_kernel.PageLanguage;
        }

        public string InjectAccessToken(string url)
        {
            return InjectParameter(url, "access_token", m_kernel.AccessToken);
        }

        public string InjectLocale(string url)
        {
            return InjectParameter(url, "locale", m_kernel.UILanguage);
        }

        private string InjectParameter(string url, string name, string value)
        {
            return url + (url.Contains("?") ? "&" : "?") + name + "=" + Uri.EscapeDataString(value);
        }

        /// <summary>
        /// The full URL of a route of the web service
        /// </summary>
        protected string GetRouteURL(string route)
        {
            return My.MySettings.Default.WebServiceAddress + route;
        }

        /// <summary>
        /// Reads a JSON route of the web service, for the signed-in account
        /// </summary>
        protected T GetJson<T>(string route)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                return JsonConvert.DeserializeObject<T>(wc.DownloadString(InjectAccessToken(GetRouteURL(route))));
            }
        }
    }
}
