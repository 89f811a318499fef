using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using KernFileIO;
using LMUtilRes10;
using LMHypKernelWrp10;
using LMWebCreatorKernelRes10;
using LMServiceBlog.Model;
using LMServiceBlog.WebService;
using System.Net;
using System.IO;
using KernelManageObject;
using Newtonsoft.Json;

namespace LMServiceBlog
{
#pragma warning disable CS0108

    /// <summary>
    /// Page object that shows a chosen blog. The editor shows a downloaded snapshot of the blog,
    /// and export writes an iframe to the blog's preview route.
    /// </summary>
    public class OBJServiceBlog : CLMManageObject
    {
        public VBHelpers m_vbh = new VBHelpers();

        //Communication Kernel <-> this Component
        private CLMKernel m_kernel;

        //Preset object + Communication Kernel <-> this Component
        public ServiceBlogPropertyClass m_netcomclass;

        public Bitmap m_bmpDraw;

        public Bitmap m_bmpThumbnail;
        private ResourceManager m_ResMan;
        public WebServicesManager m_webservicesManager = null;
        public List<Blog> m_instancesItemsFromRespone;

        //Snappy shot global attributes
        public Bitmap m_snappyShot = null;
        /// <summary>
        /// Guards m_snappyShot between the background download and the UI-thread Draw and
        /// DrawThumbnail calls. Take it before reading or replacing the image.
        /// </summary>
        private readonly object m_snappyShotLock = new object();
        private bool m_snappyShotIsReady = false;
        private bool m_isLoadinSnappyShot = false;
        private BackgroundWorker bgWorkerGetSnappyShot;

        private Blog __CurrentBlog;

        public Blog CurrentBlog
        {
            get
            {
                return __CurrentBlog;
            }
            set
            {
                __CurrentBlog = value;
            }
        }

        private BlogWebService __WebService;

        public BlogWebService WebService
        {
            get
            {
                return __WebService;
            }
            private set
            {
                __WebService = value;
            }
        }

        public void InitializeContent()
        {           
        }

        /// <summary>
        /// Called when the kernel destrorys the object, should make release of all interfaces, objects, and so on
        /// Please, make the call to the base class
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            m_kernel = null;
            m_privateobjectwrp = null;
        }

        /// <summary>
        /// Called after the creation of the object, should make the initialization of interfaces, and so on...
        /// </summary>
        public override void Init(object objet)
        {
            // Resources RES_ABRVNAME, ImageDraw and ImageThumbnail must exist under this base
            // name. A missing ImageThumbnail gives null through the as cast, and MakeTransparent
            // then throws.
            m_ResMan = new ResourceManager("LMServiceBlog.strings", this.GetType().Assembly);
            
            // Must be set before m_objectwrp is read, since that property only casts
            // m_privateobjectwrp.
            m_privateobjectwrp = objet;
            object kernelt;
            m_objectwrp.GetKernel(out kernelt);
            m_kernel = (CLMKernel)kernelt;

            // Needs m_objectwrp, so it comes after the wrapper is stored.
            m_netcomclass = new ServiceBlogPropertyClass(m_objectwrp, this);

            this.WebService = new BlogWebService(ref m_kernel);

            // ReGenerate starts this worker, so it must exist before Load triggers a regeneration.
            bgWorkerGetSnappyShot = new BackgroundWorker();
            bgWorkerGetSnappyShot.DoWork += new DoWorkEventHandler(bgWorkerGetSnappyShot_DoWork);
            bgWorkerGetSnappyShot.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerGetSnappyShot_RunWorkerCompleted);            

            m_bmpDraw = m_ResMan.GetObject("ImageDraw") as Bitmap;
            m_bmpThumbnail = m_ResMan.GetObject("ImageThumbnail") as Bitmap;
            m_bmpThumbnail.MakeTransparent(Color.Magenta);

            SupportsApparition = true;

            // The mobile layout makes the object float at full width with 3-pixel top and bottom
            // margins.
            if (m_kernel.isjQueryMobileVersion())
            {
                m_objectwrp.floating = 1;
                m_objectwrp.IsFullWidth = 1;
                m_objectwrp.margin_top = 3;
                m_objectwrp.margin_bottom = 3;
                m_objectwrp.margin_left = 0;
                m_objectwrp.margin_left = 0;
            }

            InitializeContent();
        }

        #region Properties

        /// <summary>
        /// Should return the name of the object associated (can be not the same as dll) 
        /// </summary>
        public override string ObjectName
        {
            get
            {
                // Before Init there is no wrapper, so the name is empty.
                if (m_objectwrp == null)
                    return "";
                return m_objectwrp.objectname;
            }
        }

        #endregion

        #region Converting functions

        /// <summary>
        /// Wrapper function to convert the object wrapper
        /// </summary>
        public CLMObject m_objectwrp
        {
            get { return m_privateobjectwrp as CLMObject; }
        }

        #endregion

        #region Save/Load functions

        /// <summary>
        /// Called when the object has to be loaded, it must be designed to call just onece after Init()
        /// </summary>
        public override bool Load(KernFileIO.KernFileIO fio)
        {
                             
            // Any failure in reading, in JSON parsing or in ReGenerate makes Load return false. A
            // file written with no blog holds "null", which loads back as a null CurrentBlog.
            try
            {
                string jsonString = "";

                fio.LoadStringW(ref jsonString);

                CurrentBlog = JsonConvert.DeserializeObject<Blog>(jsonString);

                ReGenerate();
            }
            catch
            {
                return false;
            }
                       
            return true;
        }

        public override string SetPageMarkerTag()
        {
            return "ServiceBlog {";
        }


        /// <summary>
        /// Called when the object has to be saved in the file
        /// </summary>
        public override bool Save(KernFileIO.KernFileIO fio)
        {
            // If the page language no longer matches the stored route's language, the route is
            // refreshed from the service's blog with the same id. With no match the old route is
            // kept, and with several matches the last one wins.
            if ((this.CurrentBlog != null) && (this.WebService.GetPageLanguage() != this.CurrentBlog.route.pageLang))
            {
                foreach (var item in this.WebService.GetBlogs())
                {
                    if (item.id == this.CurrentBlog.id)
                    {
                        this.CurrentBlog.route = item.route;
                    }
                }
            }

            // A null CurrentBlog is written as the JSON text "null".
            string jsonString = JsonConvert.SerializeObject(CurrentBlog);
            fio.WriteString(jsonString);
            
            
            return true;
        }

        #endregion

        #region Graphic functions code

        /// <summary>
        /// Returns a pixelated copy of the given image
        /// </summary>
        private Bitmap PixelateImage(ref Bitmap originalBitmap)
        {

            // Works on a copy so the caller's bitmap keeps its full detail.
            Bitmap copyOriginalBitmap = new Bitmap(originalBitmap);
            Graphics g = Graphics.FromImage(copyOriginalBitmap);

            for (int intX = 0; intX <= originalBitmap.Width; intX += 20)
            {
                for (int intY = 0; intY <= originalBitmap.Height; intY += 10)
                {
                    // Blocks are 20×10. Edge blocks shrink so they end one pixel inside the
                    // border. For example, at width 105 the block at x=100 becomes 4 wide, and at
                    // width 100 the block at x=100 is skipped.
                    int avgWidth = 20;
                    int avgHeight = 10;

                    int iX = intX;
                    if (iX < 0)
                    {
                        iX = 0;
                    }
                    if (iX + avgWidth >= originalBitmap.Width)
                    {
                        avgWidth = originalBitmap.Width - iX - 1;
                    }
                    if (avgWidth <= 0)
                    {
                        continue;
                    }

                    int iY = intY;
                    if (iY < 0)
                    {
                        iY = 0;
                    }
                    if (iY + avgHeight >= originalBitmap.Height)
                    {
                        avgHeight = originalBitmap.Height - iY - 1;
                    }
                    if (avgHeight <= 0)
                    {
                        continue;
                    }


                    //getting avg:
                    Color pixel = Color.Empty;
                    int a = 0;
                    int r = 0;
                    int G = 0;
                    int b = 0;
                    int x, y;
                    try
                    {
                        for (y = 0; y <= (avgHeight - 1); y++)
                        {
                            for (x = 0; x <= (avgWidth - 1); x++)
                            {
                                pixel = originalBitmap.GetPixel(iX + x, iY + y);
                                a = a + pixel.A;
                                r = r + pixel.R;
                                G = G + pixel.G;
                                b = b + pixel.B;
                            }
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    // The earlier continue checks keep the block area at least 1, so the divisions
                    // cannot be by zero.
                    a = a / (avgWidth * avgHeight);
                    r = r / (avgWidth * avgHeight);
                    G = G / (avgWidth * avgHeight);
                    b = b / (avgWidth * avgHeight);

                    if (a > 0xff)
                    {
                        a = 0xff;
                    }
                    if (a > 0xff)
                    {
                        a = 0xff;
                    }

                    if (r > 0xff)
                    {
                        r = 0xff;
                    }
                    if (G > 0xff)
                    {
                        G = 0xff;
                    }
                    if (b > 0xff)
                    {
                        b = 0xff;
                    }

                    SolidBrush sb = new SolidBrush(Color.FromArgb(a, r, G, b));
                    g.FillRectangle(sb, iX, iY, avgWidth, avgHeight);

                    sb.Dispose();
                }
            }

            return copyOriginalBitmap;
        }


        /// <summary>
        /// Called to draw the object on screen, it has to be desgined for quickness
        /// </summary>
        public override void Draw(Graphics graf, int xi, int yi, int wi, int hi)
        {
            //The snapshot worker releases the snapshot under the same lock
            lock (m_snappyShotLock)
            {
                // The snapshot is shown only while a blog is chosen. During a reload the previous
                // image is still present but not ready, so it is drawn pixelated.
                if (CurrentBlog != null && m_snappyShot != null)
                {
                    if(m_snappyShotIsReady)
                        graf.DrawImage(m_snappyShot, xi, yi, wi, hi);
                    else
                        graf.DrawImage(PixelateImage(ref m_snappyShot), xi, yi, wi, hi);
                }
                else
                {
                    //Draw a colored rectangle for the service
                    graf.FillRectangle(new SolidBrush(Color.FromArgb(255, 200, 200, 200)), xi, yi, wi, hi);
                    // DrawRectangle covers width+1 pixels, so 1 is taken off to keep the border
                    // inside the area.
                    graf.DrawRectangle(Pens.Black, xi, yi, wi - 1, hi - 1);

                    // Centers the icon on the object's own size. With +0.5 and Convert.ToInt32
                    // rounding half to even, a 250-wide object and a 48-wide icon give 101.5,
                    // which becomes 102.
                    int centerW = Convert.ToInt32((double)(m_objectwrp.w - m_bmpDraw.Width) / 2 + 0.5);
                    int centerH = Convert.ToInt32((double)(m_objectwrp.h - m_bmpDraw.Height) / 2 + 0.5);
                    graf.DrawImage(m_bmpDraw, xi + centerW, yi + centerH);
                }
            }
        }
        #endregion

        #region Graphic thumbnails

        /// <summary>
        /// Function used for the thumbnails used in toolbars, or preset lists
        /// </summary>
        public override void DrawThumbnail(Graphics graf, int wi, int hi)
        {
            
            lock (m_snappyShotLock)
            {
                //Image take the spot.
                if (m_snappyShot != null)
                {
                    int x, y, w, h;
                    x = y = w = h = 0;
                    // Fits the snapshot into the thumbnail area with the object's aspect ratio.
                    VBHelpers.GetBestFitRect(m_objectwrp.w, m_objectwrp.h, wi, hi, ref x, ref y, ref w, ref h);

                    graf.DrawImage(m_snappyShot, x, y, w, h);
                }
                //Default thumbnail
                else
                {
                    if (m_bmpThumbnail != null)
                        graf.DrawImage(m_bmpThumbnail, 0, 0, wi, hi);
                }
            }
            
        }
        #endregion

        #region Export

        /// <summary>
        /// Appends a rule that makes the iframe fill its container. It only matches if
        /// BuildHTMLString uses the same ObjectName as the div id.
        /// </summary>
        public string BuildCSSString(string strCSSObj)
        {
                        
            //include Object css
            strCSSObj += "#" + this.ObjectName + " .webservice-instance-container" +
                "{height: 100%; width: 100%; background: transparent;}";
            return strCSSObj;
        }

        /// <summary>
        /// Export CSS if object support it
        /// </summary>
        public override bool ExportCSSObject(KernFileIO.KernFileIO fio, string strCSSObj, string strCSSFrame, string userid, int zindex, bool visible, int x, int y, int w, int h)
        {
            strCSSObj = BuildCSSString(strCSSObj);
            fio.WriteString(strCSSObj);
            return true;
        }

        

        public string BuildHTMLString()
        {
            string strTextObj = "<div id='" + ObjectName + "'>";

            if (this.CurrentBlog != null)
            {
                // The preview route is embedded. The edit route is used only by the editor, and
                // the image route only for snapshots.
                strTextObj += "<iframe src='" + this.CurrentBlog.route.preview + "' class='webservice-instance-container' frameborder='0' allowTransparency='true'></iframe>";
            }
            else
            {
                string bidonBlogPath = this.GetBidonImagePathForHTML();
                strTextObj += "<img src='" + bidonBlogPath + "'/>";
            }
            strTextObj += "</div>";

            return strTextObj;
        }

        /// <summary>
        /// The placeholder picture for the exported HTML while no blog is chosen
        /// </summary>
        public string GetBidonImagePathForHTML()
        {
            // The placeholder is inlined as a PNG data URI, so the export needs no extra image
            // file.
            MemoryStream ms = new MemoryStream();
            m_bmpDraw.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return "data:image/png;base64," + Convert.ToBase64String(ms.ToArray());
        }

        public override bool ExportHTMLLayoutObjectPre(KernFileIO.KernFileIO fio, string strFrameStart, string strFrameEnd, string alt, string userid, ref int tab)
        {
            fio.WriteString(BuildHTMLString());

            return true;
        }

        /// <summary>
        /// All markup is written by ExportHTMLLayoutObjectPre.
        /// </summary>
        public override bool ExportToDHTML(KernFileIO.KernFileIO fio, string userid, string strBaseParam)
        {
            //do nothing here
            return true;
        }

        #endregion

        #region Tab functions

        public override string GetPresetName()
        {
            return m_ResMan.GetString("RES_ABRVNAME");
        }


        public override object GetPropertyClass()
        {
            return m_netcomclass;
        }

        /// <summary>
        /// Called to access the tabs for the manage object
        /// </summary>
        public override void ShowTabElement(System.Windows.Forms.TabPage tab)
        {
            TabServiceBlog tabctrl = null;

            // One tab control per DLL name is cached and reused across objects of this type. Reset
            // rebinds it to the current object.
            if (m_tabelems.ContainsKey(m_objectwrp.dllname) == false)
            {
                tabctrl = new TabServiceBlog(this, m_objectwrp);
                tabctrl.BackColor = Color.FromKnownColor(KnownColor.Control);
                tabctrl.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
                tabctrl.Dock = System.Windows.Forms.DockStyle.Fill;
                tabctrl.Init();
                m_tabelems.Add(m_objectwrp.dllname, tabctrl);
            }
            else
            {
                tabctrl = (TabServiceBlog)m_tabelems[m_objectwrp.dllname];
                tabctrl.Reset(this, m_objectwrp);
            }
            tab.Controls.Add(tabctrl);
        }

        /// <summary>
        /// Called to access the tabs for the manage object
        /// </summary>
        public override void SetTabOptions(object tab)
        {
            ((dynamic)tab).Init(m_objectwrp, m_ResMan.GetString("RES_ABRVNAME"));
            ((dynamic)tab).Visible = true;
        }

        /// <summary>
        /// Called to copy the useful things between manage objects
        /// </summary>
        public override void CopyFrom(CLMManageObject obj)
        {
            // obj must be an OBJServiceBlog. Any other type gives null here, and the next line
            // throws.
            OBJServiceBlog srcobj = obj as OBJServiceBlog;

            //retrieve copy to make a perfect clone
            string jsonString = JsonConvert.SerializeObject(srcobj.CurrentBlog);
            // The JSON round trip gives a separate Blog, so edits to the copy leave the source
            // untouched. A null blog copies as null.
            CurrentBlog = JsonConvert.DeserializeObject<Blog>(jsonString);
        }

        public override void GetDefaultWH(ref int w, ref int h)
        {
            // The default size is 250×250, or 250×300 in the mobile version.
            if (m_kernel.isjQueryMobileVersion() == false)
            {
                //Standard
                w = 250;
                h = 250;
            }
            else
            {
                //Mobile
                w = 250;
                h = 300;
            }
        }

        #endregion

        #region DefaultActions

        public override int WantLink()
        {
            return 0;
        }

        public override bool WantDefaultMouseEvents()
        {
            return false;
        }

        public override bool WantDefaultVisualActions()
        {
            return true;
        }

        public override bool WantDefaultControlBarActions()
        {
            return false;
        }

        public override void SetTabActions(object tab)
        {
            ((dynamic)tab).Visible = false;
        }

        public override void SetTabPosition(object tab)
        {
            ((dynamic)tab).InitTP(m_objectwrp, true, true, true, false, false, true, true, true, true);
            ((dynamic)tab).Visible = true;
        }

        #endregion

        #region Json functions

        public string getInstancesEditURL()
        {
            // With no blog chosen, the service's default edit page is used. Otherwise the blog's
            // edit route gets the access token, then the locale.
            if (CurrentBlog == null)
            {
                return this.WebService.GetDefaultEditRoute();
            }
            else
            {
                return this.WebService.InjectLocale(this.WebService.InjectAccessToken(CurrentBlog.route.edit));
            }
        }

        #endregion

        #region SnappyShot functions

        public override void ReGenerate()
        {
            // Before Init there is no kernel or wrapper, so nothing is fetched.
            if (m_kernel == null || m_objectwrp == null)
                return;

            //Do it in more slow mode
            if (bgWorkerGetSnappyShot.IsBusy == false)
                bgWorkerGetSnappyShot.RunWorkerAsync();
        }

        // ================================================
        /// <summary>
        /// When we enter in the edition mode, we can make actions to the functional view.
        /// This function indicates which anchors to move or not 
        /// </summary>
        /// <param name="bMove">True if we can change the position, False instead</param>
        /// <param name="bForceProportional">True if we want a object with a fixed ratio aspect, False otherwise</param>
        /// <param name="bLeft">True if the left anchor can change the position of the object, False if we can't drag the anchor</param>
        /// <param name="bTop">True if the top anchor can change the position of the object, False if we can't drag the anchor</param>
        /// <param name="bRight">True if the right anchor can change the position of the object, False if we can't drag the anchor</param>
        /// <param name="bBottom">True if the bottom anchor can change the position of the object, False if we can't drag the anchor</param>
        public override void GetAnchorFlags(ref bool bMove, ref bool bForceProportional, ref bool bLeft, ref bool bTop, ref bool bRight, ref bool bBottom)
        {
            bMove = true;
            bForceProportional = false;
            // Resizing is locked while a snapshot downloads, since the image is requested at the
            // current width and height.
            bLeft = !m_isLoadinSnappyShot;
            bTop = !m_isLoadinSnappyShot;
            bRight = !m_isLoadinSnappyShot;
            bBottom = !m_isLoadinSnappyShot;
        }

        /// <summary>
        /// Async work
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgWorkerGetSnappyShot_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Marking the image not ready makes Draw show the old snapshot pixelated until the
                // new one arrives.
                m_isLoadinSnappyShot = true;
                m_snappyShotIsReady = false;

                var strURL = this.getInstanceSnappyShotUrl();
                WebClient wc = new WebClient();
                m_snappyShot = (Bitmap)Image.FromStream(new MemoryStream(wc.DownloadData(strURL)));
                m_snappyShotIsReady = true;
            }
            catch
            {
                m_isLoadinSnappyShot = false;
                lock (m_snappyShotLock)
                {
                    if (m_snappyShot != null)
                        m_snappyShot.Dispose();
                    m_snappyShot = null;
                }
                m_snappyShotIsReady = false;
            }

            try
            {
                // Errors while notifying the kernel are ignored so the worker still completes.
                m_kernel.ReflectPropertyChange(m_objectwrp.objectname);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called when the snapshot download has completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgWorkerGetSnappyShot_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // This handler runs back on the thread that started the worker. Clearing the flag
                // there re-enables the resize anchors.
                m_isLoadinSnappyShot = false;
                m_kernel.ReflectSizeChange(m_objectwrp.objectname);
            }
            catch
            {
            }
        }

        private string getInstanceSnappyShotUrl()
        {
            // Throwing here is how a missing blog aborts the download in DoWork.
            if(this.CurrentBlog == null)
                throw new
                    Exception("CurrentBlog is null");

            // The image route must carry no query of its own, since '?' is appended. For example,
            // w=250 and h=300 give "…?width=250px&height=300px&quality=0".
            String url = string.Format("{0}?width={1}px&height={2}px&quality=0",
                                        this.CurrentBlog.route.image,
                                        m_objectwrp.w.ToString(),
                                        m_objectwrp.h.ToString());

            return url;
        }
        #endregion

    }
}
