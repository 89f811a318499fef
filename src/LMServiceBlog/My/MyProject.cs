/*
 * Gives lazy, per-thread access to Visual Basic application services. Each of the three properties
 * creates its object on first read and returns that same object on later reads. Because the
 * backing fields are thread-static, every thread gets its own instances, and the first read on a
 * new thread builds fresh ones.
 */
using System;
using System.Windows.Forms;
using LMUtilRes10;
using KernelManageObject;

using PBAlertNS;
using LMWebCreatorKernelRes10;
using KernContainerNS;
using KernFileContainerNS;
using System.Diagnostics;

namespace LMServiceBlog.My
{
	internal sealed class MyProject
	{
		/// <summary>
		/// ThreadStatic plus the null check needs no lock, because no thread ever reads or writes
		/// another thread's field.
		/// </summary>
		[global::System.ThreadStaticAttribute()]
		private static MyApplication application;
		
		public static MyApplication Application
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if (MyProject.application == null)
				{
					MyProject.application = new MyApplication();
				}
				return MyProject.application;
			}
		}
		
		[global::System.ThreadStaticAttribute()]
		private static MyComputer computer;
		
		public static MyComputer Computer
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if (MyProject.computer == null)
				{
					MyProject.computer = new MyComputer();
				}
				return MyProject.computer;
			}
		}
		
		[global::System.ThreadStaticAttribute()]
		private static global::Microsoft.VisualBasic.ApplicationServices.User user;

		public static global::Microsoft.VisualBasic.ApplicationServices.User User
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if (MyProject.user == null)
				{
					MyProject.user = new global::Microsoft.VisualBasic.ApplicationServices.User();
				}
				return MyProject.user;
			}
		}
	}
}
namespace LMServiceBlog.My
{
	/// <summary>
	/// Adds nothing to ApplicationBase; its constructor only runs the base constructor.
	/// </summary>
	internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase
	{
		public MyApplication()
		{
		}
	}
}
namespace LMServiceBlog.My
{
	/// <summary>
	/// Adds nothing to Computer; its constructor only runs the base constructor.
	/// </summary>
	internal class MyComputer : global::Microsoft.VisualBasic.Devices.Computer
	{
		public MyComputer()
		{
		}
	}
}
