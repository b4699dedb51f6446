// Stand-in of the editor host (not the real host): does the host's part and no more. It loads
// the add-in, prints the ViEmu menu, runs each add-in command named on its command line, and
// unloads the add-in.
using System;
using System.Collections.Generic;
using EnvDTE;
using Extensibility;
using Microsoft.VisualStudio.CommandBars;
using VSHub;

namespace Host
{
	class Program
	{
		static int Main(string[] args)
		{
			EditorHost host = new EditorHost();
			host.Start();
			CommandBar menuBar = ((CommandBars)host.Dte.CommandBars)["MenuBar"];
			Console.WriteLine("Menu bar: " + Captions(menuBar.Controls));
			foreach (CommandBarControl control in menuBar.Controls)
			{
				if (control.Caption == "ViEm&u")
				{
					Console.WriteLine("ViEmu menu at position " + control.Index + ":");
					foreach (CommandBarButton button in ((CommandBarPopup)control).Controls)
						Console.WriteLine((button.BeginGroup ? "  --- group ---\n" : "") + "  " + button.Index + " " + button.Caption + " [" + button.Style + "]");
				}
			}

			foreach (string name in args)
			{
				List<string> before = Describe(host);
				try
				{
					Console.WriteLine(name + ": handled " + host.Run(name));
				}
				catch (Exception e)
				{
					Console.WriteLine(name + ": threw " + e.GetType().Name + ": " + e.Message);
				}
				foreach (string line in Describe(host))
				{
					if (!before.Contains(line))
						Console.WriteLine("  now " + line);
				}
			}

			host.Stop(ext_DisconnectMode.ext_dm_UserClosed);
			Console.WriteLine("After OnDisconnection(ext_dm_UserClosed):");
			Console.WriteLine("Menu bar: " + Captions(menuBar.Controls));
			List<string> names = new List<string>();
			foreach (Command cmd in host.Dte.Commands)
				names.Add(cmd.Name);
			Console.WriteLine("Commands: " + string.Join(", ", names));
			return 0;
		}

		static string Captions(CommandBarControls controls)
		{
			List<string> captions = new List<string>();
			foreach (CommandBarControl control in controls)
				captions.Add(control.Caption);
			return string.Join(", ", captions);
		}

		/// <summary>
		/// What a command can change: the enabled state, the toggle's style, every binding.
		/// </summary>
		static List<string> Describe(EditorHost host)
		{
			List<string> lines = new List<string>();
			lines.Add("ViEmu enabled: " + Hub.Get().IsViEmuEnabled());
			foreach (CommandBarControl control in ((CommandBars)host.Dte.CommandBars)["ViEmuMenu"].Controls)
			{
				lines.Add("toggle style: " + ((CommandBarButton)control).Style);
				break;
			}
			foreach (Command cmd in host.Dte.Commands)
				lines.Add(cmd.Name + " bound to: " + string.Join(", ", (object[])cmd.Bindings));
			return lines;
		}
	}
}
