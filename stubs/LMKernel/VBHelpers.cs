// Stand-in for the designer program's kernel (the real one can't be had): its drawing helpers.
namespace LMUtilRes10
{
    public class VBHelpers
    {
        /// <summary>
        /// The largest rectangle of the source's proportions, centred in the destination
        /// </summary>
        public static void GetBestFitRect(int srcW, int srcH, int dstW, int dstH, ref int x, ref int y, ref int w, ref int h)
        {
            if (srcW * dstH > srcH * dstW)
            {
                w = dstW;
                h = srcH * dstW / srcW;
            }
            else
            {
                h = dstH;
                w = srcW * dstH / srcH;
            }
            x = (dstW - w) / 2;
            y = (dstH - h) / 2;
        }
    }
}

//Namespaces that the plug-in only imports
namespace LMWebCreatorKernelRes10 { internal class NamespaceStandIn { } }
namespace PBAlertNS { internal class NamespaceStandIn { } }
namespace KernContainerNS { internal class NamespaceStandIn { } }
namespace KernFileContainerNS { internal class NamespaceStandIn { } }
