using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using KernelManageObject;
using LMHypKernelWrp10;
using LMServiceBlog.Model;
using Xunit;

namespace LMServiceBlog.Tests
{
    //Each test drives OBJServiceBlog as the designer does, on the kernel stand-in and the BlogServer stand-in
    public class OBJServiceBlogTests
    {
        private static readonly int Grey = Color.FromArgb(200, 200, 200).ToArgb();
        private static readonly int Snapshot = Color.SteelBlue.ToArgb();

        private CLMKernel m_kernel = new CLMKernel { AccessToken = "token-ana", PageLanguage = "fr", UILanguage = "de" };
        private int m_changes;

        static OBJServiceBlogTests()
        {
            BlogServer.Program.Start(BlogServer.Program.DefaultAddress, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "blogs.json"));
        }

        public OBJServiceBlogTests()
        {
            m_kernel.Changed += name => Interlocked.Increment(ref m_changes);
        }

        private OBJServiceBlog Place()
        {
            CLMObject objet = new CLMObject(m_kernel) { objectname = "ServiceBlog1", dllname = "LMServiceBlog" };
            OBJServiceBlog obj = new OBJServiceBlog();
            obj.Init(objet);
            obj.GetDefaultWH(ref objet.w, ref objet.h);
            return obj;
        }

        //The kernel is told twice of a new snapshot: once it is downloaded, then once it is loaded
        private void WaitChanges(int count)
        {
            for (int i = 0; i < 1000 && m_changes < count; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.Equal(count, m_changes);
        }

        private void Choose(OBJServiceBlog obj, Blog blog)
        {
            int count = m_changes + 2;
            obj.CurrentBlog = blog;
            obj.ReGenerate();
            WaitChanges(count);
        }

        private static Bitmap Paint(OBJServiceBlog obj, bool thumbnail = false)
        {
            Bitmap bmp = thumbnail ? new Bitmap(40, 20) : new Bitmap(250, 250);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                if (thumbnail)
                    obj.DrawThumbnail(g, 40, 20);
                else
                    obj.Draw(g, 0, 0, 250, 250);
            }
            return bmp;
        }

        private static string[] Export(OBJServiceBlog obj)
        {
            string file = Path.GetTempFileName();
            using (KernFileIO.KernFileIO fio = new KernFileIO.KernFileIO(file, true))
            {
                int tab = 0;
                obj.ExportCSSObject(fio, "", "", "", 0, true, 0, 0, 250, 250);
                obj.ExportHTMLLayoutObjectPre(fio, "", "", "", "", ref tab);
                obj.ExportToDHTML(fio, "", "");
            }
            return File.ReadAllLines(file);
        }

        [Fact]
        public void Place_GivesDefaultSizeAndMobileLayout()
        {
            CLMObject o = Place().m_objectwrp;
            Assert.Equal(new[] { 250, 250, 0, 0 }, new[] { o.w, o.h, o.floating, o.IsFullWidth });
            m_kernel.jQueryMobile = true;
            o = Place().m_objectwrp;
            Assert.Equal(new[] { 250, 300, 1, 1, 3, 3, 0 }, new[] { o.w, o.h, o.floating, o.IsFullWidth, o.margin_top, o.margin_bottom, o.margin_left });
        }

        [Fact]
        public void Draw_ShowsPlaceholderThenSnapshot()
        {
            OBJServiceBlog obj = Place();
            Bitmap page = Paint(obj);
            Assert.Equal(new[] { Grey, Color.White.ToArgb() }, new[] { page.GetPixel(10, 10).ToArgb(), page.GetPixel(125, 125).ToArgb() });
            Choose(obj, obj.WebService.GetBlogs()[0]);
            Assert.Equal(Snapshot, Paint(obj).GetPixel(10, 10).ToArgb());
        }

        [Fact]
        public void Draw_KeepsPlaceholderWhenSnapshotCannotBeFetched()
        {
            OBJServiceBlog obj = Place();
            Blog blog = obj.WebService.GetBlogs()[0];
            blog.route.image += "/missing";
            Choose(obj, blog);
            Assert.Equal(Grey, Paint(obj).GetPixel(10, 10).ToArgb());

            //The designer goes on drawing while the next download fails and the last snapshot is released
            Choose(obj, obj.WebService.GetBlogs()[0]);
            int count = m_changes + 2;
            obj.CurrentBlog = blog;
            obj.ReGenerate();
            for (int i = 0; i < 1000 && m_changes < count; i++)
                Paint(obj);
            WaitChanges(count);
            Assert.Equal(Grey, Paint(obj).GetPixel(10, 10).ToArgb());
        }

        [Fact]
        public void DrawThumbnail_FitsSnapshot()
        {
            OBJServiceBlog obj = Place();
            Assert.Equal(Color.White.ToArgb(), Paint(obj, true).GetPixel(1, 10).ToArgb());
            Choose(obj, obj.WebService.GetBlogs()[0]);
            Bitmap thumbnail = Paint(obj, true);
            Assert.Equal(new[] { 0, Snapshot, Snapshot, 0 }, new[] { 9, 10, 29, 30 }.Select(x => thumbnail.GetPixel(x, 10).ToArgb()));
        }

        [Fact]
        public void Tab_ListsBlogsAndChoosesOne_ThenServesTheNextObject()
        {
            CLMManageObject.m_tabelems.Clear();
            OBJServiceBlog obj = Place();
            TabPage page = new TabPage();
            obj.ShowTabElement(page);
            ComboBox combo = page.Controls[0].Controls.OfType<ComboBox>().Single();
            Assert.Equal(new[] { "Ana's travels", "Ana's recipes" }, combo.Items.Cast<Blog>().Select(b => b.name));
            combo.SelectedIndex = 1;
            WaitChanges(2);
            Assert.Equal(2, obj.CurrentBlog.id);

            OBJServiceBlog next = Place();
            next.CurrentBlog = new Blog { id = 1 };
            TabPage nextPage = new TabPage();
            next.ShowTabElement(nextPage);
            Assert.Same(combo.Parent, nextPage.Controls[0]);
            Assert.Equal(0, combo.SelectedIndex);
            Assert.Equal(2, m_changes);
        }

        [Fact]
        public void EditURL_InjectsTokenAndLocale()
        {
            OBJServiceBlog obj = Place();
            Assert.Equal("http://localhost:8731/blogs/new?access_token=token-ana&locale=de", obj.getInstancesEditURL());
            obj.CurrentBlog = obj.WebService.GetBlogs()[1];
            string url = obj.getInstancesEditURL();
            Assert.Equal("http://localhost:8731/blogs/2/fr/edit?access_token=token-ana&locale=de", url);
            Assert.Contains("Ana&#39;s recipes", new WebClient().DownloadString(url));
        }

        [Fact]
        public void SaveAndLoad_KeepTheBlogWithTheRoutesOfThePageLanguage()
        {
            OBJServiceBlog obj = Place();
            obj.CurrentBlog = obj.WebService.GetBlogs()[1];
            m_kernel.PageLanguage = "es";
            string file = Path.GetTempFileName();
            using (KernFileIO.KernFileIO fio = new KernFileIO.KernFileIO(file, true))
                Assert.True(obj.Save(fio));

            OBJServiceBlog loaded = Place();
            using (KernFileIO.KernFileIO fio = new KernFileIO.KernFileIO(file, false))
                Assert.True(loaded.Load(fio));
            Assert.Equal(2, loaded.CurrentBlog.id);
            Assert.Equal("http://localhost:8731/blogs/2/es/preview", loaded.CurrentBlog.route.preview);
            WaitChanges(2);
            Assert.Equal(Snapshot, Paint(loaded).GetPixel(10, 10).ToArgb());
        }

        [Fact]
        public void Load_OfUnreadableDataFails()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "{ not a blog\n");
            using (KernFileIO.KernFileIO fio = new KernFileIO.KernFileIO(file, false))
                Assert.False(Place().Load(fio));
        }

        [Fact]
        public void Export_WritesPlaceholderOrPreviewFrame()
        {
            OBJServiceBlog obj = Place();
            string[] lines = Export(obj);
            Assert.Equal("#ServiceBlog1 .webservice-instance-container{height: 100%; width: 100%; background: transparent;}", lines[0]);
            string prefix = "<div id='ServiceBlog1'><img src='data:image/png;base64,";
            Assert.StartsWith(prefix, lines[1]);
            byte[] png = Convert.FromBase64String(lines[1].Substring(prefix.Length, lines[1].Length - prefix.Length - "'/></div>".Length));
            Assert.Equal(obj.m_bmpDraw.Size, new Bitmap(new MemoryStream(png)).Size);

            obj.CurrentBlog = obj.WebService.GetBlogs()[0];
            lines = Export(obj);
            Assert.Equal(2, lines.Length);
            Assert.Equal("<div id='ServiceBlog1'><iframe src='http://localhost:8731/blogs/1/fr/preview' class='webservice-instance-container' frameborder='0' allowTransparency='true'></iframe></div>", lines[1]);
        }

        [Fact]
        public void CopyFrom_ClonesTheOtherObjectsBlog()
        {
            OBJServiceBlog other = Place();
            other.CurrentBlog = other.WebService.GetBlogs()[1];
            OBJServiceBlog obj = Place();
            obj.CopyFrom(other);
            Assert.Equal(new[] { "Ana's recipes", other.CurrentBlog.route.preview }, new[] { obj.CurrentBlog.name, obj.CurrentBlog.route.preview });
            Assert.NotSame(other.CurrentBlog, obj.CurrentBlog);
        }

        [Fact]
        public void DesignerIntegration()
        {
            OBJServiceBlog obj = Place();
            Assert.Equal("Service Blog", obj.GetPresetName());
            Assert.Equal("ServiceBlog {", obj.SetPageMarkerTag());
            Assert.Equal(new object[] { 0, false, true, false }, new object[] { obj.WantLink(), obj.WantDefaultMouseEvents(), obj.WantDefaultVisualActions(), obj.WantDefaultControlBarActions() });
            PropertyDescriptorCollection browsable = TypeDescriptor.GetProperties(obj.GetPropertyClass(), new Attribute[] { BrowsableAttribute.Yes });
            Assert.DoesNotContain(browsable.Cast<PropertyDescriptor>(), p => new[] { "Link", "ToolTip", "RollOver", "Event_Action" }.Contains(p.Name));

            TabOptions options = new TabOptions();
            TabActions actions = new TabActions();
            TabPosition position = new TabPosition();
            obj.SetTabOptions(options);
            obj.SetTabActions(actions);
            obj.SetTabPosition(position);
            Assert.Equal("ServiceBlog1 (Service Blog)", options.Controls[0].Text);
            Assert.False(actions.Visible);
            Assert.Equal(new[] { true, true, true, false, false, true, true, true, true }, position.m_flags);

            obj.Destroy();
            Assert.Equal("", obj.ObjectName);
        }
    }
}
