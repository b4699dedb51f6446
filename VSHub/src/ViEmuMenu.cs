/*
 * Carries out the ViEmu menu commands against the shared Hub: toggling enablement, rebinding
 * keystrokes, opening pages and showing the license and settings dialogs. The prefix stored by
 * SetViEmuCmdsPrefix starts every command name that SetViEmuKeybindings looks up. Preference
 * changes go through Hub.SetPref, which updates the registry and the hub's in-memory array
 * together.
 */
using System;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using System.IO;
using EnvDTE;
using NGBridge;
using VTUIHelper;

namespace VSHub
{
	/// <summary>
	/// What the commands of the add-in's ViEmu menu do.
	/// </summary>
	public static class ViEmuMenu
	{
		static string m_cmdsPrefix;

		public static void SetViEmuCmdsPrefix(string prefix)
		{
			m_cmdsPrefix = prefix;
		}

		public static void EnableDisable()
		{
			// Index 0 is Enable in Hub's preference order, so IsViEmuEnabled reflects the flip at
			// once.
			Hub.Get().SetPref(0, !Hub.Get().IsViEmuEnabled());
		}

		/// <summary>
		/// Removes the keystrokes' keys from every host command, then binds each keystroke command
		/// to its keys in the text editor.
		/// </summary>
		public static void SetViEmuKeybindings()
		{
			List<ViEmuKeystrokeCommand> listKeyCmds = CmdHelperClass.EnumKeystrokeCommands();
			List<string> clashes = new List<string>();
			foreach (ViEmuKeystrokeCommand keyCmd in listKeyCmds)
			{
				// Each key goes in as both a Text Editor and a Global binding, so a host command
				// holding it in either scope loses it, e.g. Global::Ctrl+A on Edit.SelectAll.
				clashes.Add("Text Editor::" + keyCmd.Keys);
				clashes.Add("Global::" + keyCmd.Keys);
			}

			Commands commands = Hub.Get().m_dte.Commands;
			foreach (Command cmd in commands)
			{
				object[] bindings = (object[])cmd.Bindings;
				object[] kept = Array.FindAll(bindings, b => !clashes.Contains((string)b));
				// Bindings are written back only when something was removed.
				if (kept.Length != bindings.Length)
					cmd.Bindings = kept;
			}
			// This runs after the clearing loop, so the new Text Editor bindings are not stripped
			// again.
			foreach (ViEmuKeystrokeCommand keyCmd in listKeyCmds)
				commands.Item(m_cmdsPrefix + ".Keypress" + keyCmd.Name, -1).Bindings = new object[] { "Text Editor::" + keyCmd.Keys };
		}

		public static void ViEmuDoc()
		{
			Process.Start(DocsFile());
		}

		public static void ViEmuWebsite()
		{
			Process.Start("http://www.editor-addin.example");
		}

		public static void ViEmuSupport()
		{
			Process.Start("http://www.editor-addin.example/support.html");
		}

		public static void ViEmuCustomerArea()
		{
			Process.Start("http://www.vendor.example/customer-area");
		}

		public static void ViEmuPurchase()
		{
			Process.Start("http://www.editor-addin.example/purchase.html");
		}

		public static void ViEmuEnterLicense()
		{
			new EnterLicense().ShowDialog();
		}

		/// <summary>
		/// On OK every preference is stored, and the hub uses them from then on.
		/// </summary>
		public static void ViEmuSettings()
		{
			Hub hub = Hub.Get();
			bool[] p = hub.m_prefs;
			Settings dlg = new Settings(hub.m_productData);
			// The arguments follow Hub's PrefNames order, from Enable at index 0 to IncSearch at
			// 12.
			dlg.SetPrefValues(p[0], p[1], p[2], p[3], p[4], p[5], p[6], p[7], p[8], p[9], p[10], p[11], p[12]);
			dlg.SetDocsFile(DocsFile());
			dlg.SetLicenseeName(LicenseTools.GetLicenseeName(hub.m_productData.ShortName()));
			if (dlg.ShowDialog() == true)
			{
				bool[] values = { dlg.GetPrefEnable(), dlg.GetPrefIgnoreCapsLock(), dlg.GetPrefDefaultWinClipboard(),
					dlg.GetPrefBeep(), dlg.GetPrefInsVSMark(), dlg.GetPrefPreventReadOnly(), dlg.GetPrefUseVSSel(),
					dlg.GetPrefWinWordWrap(), dlg.GetPrefTextMarkers(), dlg.GetPrefIgnoreCase(), dlg.GetPrefSmartCase(),
					dlg.GetPrefHLSearch(), dlg.GetPrefIncSearch() };
				// Every value is written, changed or not, as a DWord of 1 or 0.
				for (int i = 0; i < values.Length; i++)
					hub.SetPref(i, values[i]);
			}
		}

		/// <summary>
		/// The local documentation page, shipped beside the add-in.
		/// </summary>
		static string DocsFile()
		{
			return Path.Combine(Path.GetDirectoryName(typeof(ViEmuMenu).Assembly.Location), "ViEmuDoc.html");
		}
	}
}
