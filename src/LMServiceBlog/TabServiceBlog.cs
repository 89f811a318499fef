using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using LMHypKernelWrp10;

namespace LMServiceBlog
{
    /// <summary>
    /// Tab of the object: chooses the blog to show among the account's blogs, and opens it in the blog editor
    /// </summary>
    public class TabServiceBlog : UserControl
    {
        private OBJServiceBlog m_obj;
        private ComboBox m_comboBlogs = new ComboBox();
        private Button m_buttonEdit = new Button();
        private bool m_isFilling = false;

        public TabServiceBlog(OBJServiceBlog obj, CLMObject objectwrp)
        {
            m_obj = obj;

            m_comboBlogs.DropDownStyle = ComboBoxStyle.DropDownList;
            m_comboBlogs.DisplayMember = "name";
            m_comboBlogs.SetBounds(8, 8, 220, 21);
            m_comboBlogs.SelectedIndexChanged += new EventHandler(comboBlogs_SelectedIndexChanged);
            m_buttonEdit.SetBounds(8, 40, 220, 23);
            m_buttonEdit.Text = new ResourceManager("LMServiceBlog.strings", GetType().Assembly).GetString("RES_EDITBLOG");
            m_buttonEdit.Click += new EventHandler(buttonEdit_Click);
            Controls.Add(m_comboBlogs);
            Controls.Add(m_buttonEdit);
        }

        /// <summary>
        /// Lists the account's blogs and selects the object's one
        /// </summary>
        public void Init()
        {
            m_isFilling = true;
            m_obj.m_instancesItemsFromRespone = m_obj.WebService.GetBlogs();
            m_comboBlogs.Items.Clear();
            m_comboBlogs.Items.AddRange(m_obj.m_instancesItemsFromRespone.ToArray());
            m_comboBlogs.SelectedIndex = (m_obj.CurrentBlog == null) ? -1 : m_obj.m_instancesItemsFromRespone.FindIndex(b => b.id == m_obj.CurrentBlog.id);
            m_isFilling = false;
        }

        /// <summary>
        /// The designer hands this tab to the next object of the same dll
        /// </summary>
        public void Reset(OBJServiceBlog obj, CLMObject objectwrp)
        {
            m_obj = obj;
            Init();
        }

        private void comboBlogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_isFilling || m_comboBlogs.SelectedIndex < 0)
                return;

            m_obj.CurrentBlog = m_obj.m_instancesItemsFromRespone[m_comboBlogs.SelectedIndex];
            m_obj.ReGenerate();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            Process.Start(m_obj.getInstancesEditURL());
        }
    }
}
