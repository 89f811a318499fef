// Stand-in for the designer program's kernel (the real one can't be had): the base class of a plug-in object,
// with the members that the plug-in overrides or uses; the bodies are neutral.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace KernelManageObject
{
    public class CLMManageObject
    {
        //One tab control per plug-in dll, handed to the next object of the same dll
        public static Dictionary<string, Control> m_tabelems = new Dictionary<string, Control>();

        public object m_privateobjectwrp;

        public bool SupportsApparition;

        public virtual string ObjectName { get { return ""; } }

        public virtual void Init(object objet) { }
        public virtual void Destroy() { }
        public virtual bool Load(KernFileIO.KernFileIO fio) { return true; }
        public virtual bool Save(KernFileIO.KernFileIO fio) { return true; }
        public virtual string SetPageMarkerTag() { return ""; }
        public virtual void Draw(Graphics graf, int xi, int yi, int wi, int hi) { }
        public virtual void DrawThumbnail(Graphics graf, int wi, int hi) { }
        public virtual bool ExportCSSObject(KernFileIO.KernFileIO fio, string strCSSObj, string strCSSFrame, string userid, int zindex, bool visible, int x, int y, int w, int h) { return true; }
        public virtual bool ExportHTMLLayoutObjectPre(KernFileIO.KernFileIO fio, string strFrameStart, string strFrameEnd, string alt, string userid, ref int tab) { return true; }
        public virtual bool ExportToDHTML(KernFileIO.KernFileIO fio, string userid, string strBaseParam) { return true; }
        public virtual string GetPresetName() { return ""; }
        public virtual object GetPropertyClass() { return null; }
        public virtual void ShowTabElement(TabPage tab) { }
        public virtual void SetTabOptions(object tab) { }
        public virtual void SetTabActions(object tab) { }
        public virtual void SetTabPosition(object tab) { }
        public virtual void CopyFrom(CLMManageObject obj) { }
        public virtual void GetDefaultWH(ref int w, ref int h) { }
        public virtual int WantLink() { return 1; }
        public virtual bool WantDefaultMouseEvents() { return true; }
        public virtual bool WantDefaultVisualActions() { return true; }
        public virtual bool WantDefaultControlBarActions() { return true; }
        public virtual void ReGenerate() { }
        public virtual void GetAnchorFlags(ref bool bMove, ref bool bForceProportional, ref bool bLeft, ref bool bTop, ref bool bRight, ref bool bBottom) { }
    }

    /// <summary>
    /// Base of the properties that the designer shows in its property grid
    /// </summary>
    public class ClassBasePropertiesObject
    {
        private object m_objectbase;

        public void SetObjectBase(ref object objet)
        {
            m_objectbase = objet;
        }

        public LMHypKernelWrp10.CLink Link { get; set; }
        public string ToolTip { get; set; }
        public string RollOver { get; set; }
        public string Event_Action { get; set; }
    }
}
