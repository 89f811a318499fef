// The start: a short program that plays the designer program's part for one Service Blog object.
// PageDesigner.exe PAGEFILE TOKEN [PAGELANGUAGE]
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using KernelManageObject;
using LMHypKernelWrp10;
using LMServiceBlog;

namespace PageDesigner
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string pageFile = args[0];
            CLMKernel kernel = new CLMKernel { AccessToken = args[1], PageLanguage = (args.Length > 2) ? args[2] : "en" };
            CLMObject objet = new CLMObject(kernel) { objectname = "ServiceBlog1", dllname = "LMServiceBlog" };
            OBJServiceBlog obj = new OBJServiceBlog();
            obj.Init(objet);
            obj.GetDefaultWH(ref objet.w, ref objet.h);
            if (File.Exists(pageFile))
            {
                using (KernFileIO.KernFileIO fio = new KernFileIO.KernFileIO(pageFile, false))
                    obj.Load(fio);
            }

            Form form = new Form { Text = "Page designer - " + pageFile, ClientSize = new Size(objet.w + 440, Math.Max(objet.h, 300) + 16) };
            Panel page = new Panel { Bounds = new Rectangle(8, 8, objet.w, objet.h) };
            page.Paint += (s, e) => obj.Draw(e.Graphics, 0, 0, objet.w, objet.h);
            Panel thumbnail = new Panel { Bounds = new Rectangle(objet.w + 16, 8, 48, 48) };
            thumbnail.Paint += (s, e) => obj.DrawThumbnail(e.Graphics, 48, 48);
            TabControl tabs = new TabControl { Bounds = new Rectangle(objet.w + 72, 8, 360, 300) };
            TabPage tabObject = new TabPage(obj.GetPresetName());
            obj.ShowTabElement(tabObject);
            tabs.TabPages.Add(tabObject);
            Control[] designerTabs = { new TabOptions(), new TabActions(), new TabPosition() };
            obj.SetTabOptions(designerTabs[0]);
            obj.SetTabActions(designerTabs[1]);
            obj.SetTabPosition(designerTabs[2]);
            foreach (Control designerTab in designerTabs)
            {
                TabPage tabPage = new TabPage(designerTab.GetType().Name.Substring(3));
                designerTab.Dock = DockStyle.Fill;
                tabPage.Controls.Add(designerTab);
                tabs.TabPages.Add(tabPage);
            }
            form.Controls.AddRange(new Control[] { page, thumbnail, tabs });

            //The kernel tells the designer of the object's changes: repaint it
            kernel.Changed += name => form.BeginInvoke((Action)(() => { page.Invalidate(); thumbnail.Invalidate(); }));

            form.FormClosed += (s, e) =>
            {
                using (KernFileIO.KernFileIO fio = new KernFileIO.KernFileIO(pageFile, true))
                    obj.Save(fio);
                using (KernFileIO.KernFileIO fio = new KernFileIO.KernFileIO(pageFile + ".html", true))
                {
                    int tab = 0;
                    fio.WriteString("<html><head><style>");
                    obj.ExportCSSObject(fio, "#" + obj.ObjectName + " {position: absolute; left: 8px; top: 8px; width: " + objet.w + "px; height: " + objet.h + "px;}", "", "", 0, true, 8, 8, objet.w, objet.h);
                    fio.WriteString("</style></head><body>");
                    obj.ExportHTMLLayoutObjectPre(fio, "", "", "", "", ref tab);
                    obj.ExportToDHTML(fio, "", "");
                    fio.WriteString("</body></html>");
                }
                obj.Destroy();
            };
            Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message, form.Text);
            Application.Run(form);
        }
    }
}
