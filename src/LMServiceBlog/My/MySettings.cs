/*
 * Exposes application settings through one shared instance. MySettings.Default is built once when
 * the class initializes, and MySettingsProperty.Settings returns that same object.
 * WebServiceAddress is read-only and is looked up by name in the settings store. When the config
 * file gives no value, it falls back to the attribute's default.
 */
using System.Windows.Forms;
using LMUtilRes10;
using KernelManageObject;

using PBAlertNS;
using LMWebCreatorKernelRes10;
using KernContainerNS;
using KernFileContainerNS;
using System.Diagnostics;
using System.ComponentModel;

namespace LMServiceBlog.My
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
	internal sealed class MySettings : global::System.Configuration.ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the instance so that reads and writes of setting values from several
		/// threads are serialized.
		/// </summary>
		private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));
		
		public static MySettings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		//Address of the blog web service; a program's .config can point it elsewhere
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/")]
		public string WebServiceAddress
		{
			get
			{
				// The indexer key must match the property name exactly, or the lookup throws
				// SettingsPropertyNotFoundException at runtime.
				return ((string)(this["WebServiceAddress"]));
			}
		}
	}
	
	[global::Microsoft.VisualBasic.HideModuleNameAttribute()]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal static class MySettingsProperty
	{
		[global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
		internal static global::LMServiceBlog.My.MySettings Settings
		{
			get
			{
				return global::LMServiceBlog.My.MySettings.Default;
			}
		}
	}
}
