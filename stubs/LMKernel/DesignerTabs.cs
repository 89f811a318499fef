// Stand-in for the designer program's kernel (the real one can't be had): its own Options, Actions and Position
// tabs, which it hands to the object; each shows what it was given.
using System.Windows.Forms;
using LMHypKernelWrp10;

namespace KernelManageObject
{
    public class TabOptions : UserControl
    {
        public void Init(CLMObject objet, string name)
        {
            Controls.Clear();
            Controls.Add(new Label { AutoSize = true, Text = objet.objectname + " (" + name + ")" });
        }
    }

    public class TabActions : UserControl
    {
    }

    public class TabPosition : UserControl
    {
        public bool[] m_flags;

        public void InitTP(CLMObject objet, params bool[] flags)
        {
            m_flags = flags;
            Controls.Clear();
            Controls.Add(new Label { AutoSize = true, Text = objet.objectname + ": " + string.Join(", ", flags) });
        }
    }
}
