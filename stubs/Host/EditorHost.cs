// Stand-in of the editor host (not the real host): the DTE, its commands and its command bars,
// with only the members that the add-in calls, and the host's part in loading the add-in.
using System;
using System.Collections;
using System.Collections.Generic;
using EnvDTE;
using EnvDTE80;
using Extensibility;
using Microsoft.VisualStudio.CommandBars;
using ViEmuSQL;

namespace Host
{
	public class EditorHost
	{
		public readonly DTE Dte;
		public readonly AddIn AddIn;
		public readonly Connect Connect = new Connect();

		/// <summary>
		/// A few commands of the host's own hold Ctrl+letter keys, so SetKeybindings has clashes.
		/// </summary>
		public EditorHost()
		{
			HostCommands commands = new HostCommands();
			commands.Add("Edit.SelectAll", "Select All", "Global::Ctrl+A");
			commands.Add("Edit.Find", "Find", "Global::Ctrl+F", "Global::F3");
			commands.Add("Edit.Replace", "Replace", "Text Editor::Ctrl+H");
			commands.Add("File.SaveAll", "Save All", "Global::Ctrl+Shift+S");

			HostBars bars = new HostBars();
			HostBar menuBar = bars.Add("MenuBar", null);
			foreach (string menu in new string[] { "File", "Edit", "View", "Query", "Tools", "Window", "Help" })
				menuBar.m_controls.Insert(MsoControlType.msoControlPopup, menu, null);
			bars.Add("Standard", null);
			bars.Add("Code Window", null);

			Dte = HostObject.Create<DTE>(new HostDte { Commands = HostObject.Create<Commands2>(commands), CommandBars = HostObject.Create<CommandBars>(bars) });
			AddIn = HostObject.Create<AddIn>(new HostAddIn { ProgID = "ViEmuSQL.Connect" });
		}

		/// <summary>
		/// Loads the add-in after the host's own startup.
		/// </summary>
		public void Start()
		{
			Array custom = new object[0];
			Connect.OnConnection(Dte, ext_ConnectMode.ext_cm_AfterStartup, AddIn, ref custom);
		}

		/// <summary>
		/// Runs one of the add-in's commands by its short name as the host does: its status, then
		/// Exec; returns whether the add-in handled it.
		/// </summary>
		public bool Run(string name)
		{
			string cmdName = AddIn.ProgID + "." + name;
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object text = null, varIn = null, varOut = null;
			bool handled = false;
			Connect.QueryStatus(cmdName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Connect.Exec(cmdName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
			return handled;
		}

		public void Stop(ext_DisconnectMode mode)
		{
			Array custom = new object[0];
			Connect.OnDisconnection(mode, ref custom);
		}
	}

	class HostDte
	{
		public Commands Commands { get; set; }
		public object CommandBars { get; set; }
	}

	class HostAddIn
	{
		public string ProgID { get; set; }
	}

	class HostCommands
	{
		readonly List<Command> m_list = new List<Command>();

		internal Command Add(string name, string buttonText, params object[] bindings)
		{
			HostCommand cmd = new HostCommand { Name = name, ButtonText = buttonText, Bindings = bindings, m_owner = m_list };
			cmd.m_proxy = HostObject.Create<Command>(cmd);
			m_list.Add(cmd.m_proxy);
			return cmd.m_proxy;
		}

		/// <summary>
		/// A name the host doesn't hold throws, as the add-in expects.
		/// </summary>
		public Command Item(object index, int ID)
		{
			Command cmd = m_list.Find(c => c.Name == (string)index);
			if (cmd == null)
				throw new ArgumentException("No command named " + index);
			return cmd;
		}

		public Command AddNamedCommand(AddIn AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton,
			int Bitmap, ref object[] ContextUIGUIDs, int vsCommandDisabledFlagsValue)
		{
			return Add(AddInInstance.ProgID + "." + Name, ButtonText);
		}

		public Command AddNamedCommand2(AddIn AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton,
			object Bitmap, ref object[] ContextUIGUIDs, int vsCommandStatusValue, int CommandStyleFlags, vsCommandControlType ControlType)
		{
			return Add(AddInInstance.ProgID + "." + Name, ButtonText);
		}

		public IEnumerator GetEnumerator()
		{
			return m_list.ToArray().GetEnumerator();
		}
	}

	class HostCommand
	{
		internal List<Command> m_owner;
		internal Command m_proxy;

		public string Name { get; set; }
		public string ButtonText { get; set; }
		public object Bindings { get; set; }

		public void Delete()
		{
			m_owner.Remove(m_proxy);
		}

		public object AddControl(object Owner, int Position)
		{
			HostControl button = ((HostBar)HostObject.ModelOf(Owner)).m_controls.Insert(MsoControlType.msoControlButton, ButtonText, Position);
			return button.m_proxy;
		}
	}

	class HostBars
	{
		readonly List<HostBar> m_list = new List<HostBar>();

		internal HostBar Add(string name, object parent)
		{
			HostBar bar = new HostBar { Name = name, Parent = parent };
			bar.m_controls = new HostControls { m_bars = this };
			bar.m_proxy = HostObject.Create<CommandBar>(bar);
			bar.Controls = HostObject.Create<CommandBarControls>(bar.m_controls);
			m_list.Add(bar);
			return bar;
		}

		public CommandBar this[object index]
		{
			get { return m_list.Find(b => b.Name == (string)index).m_proxy; }
		}
	}

	class HostBar
	{
		internal HostControls m_controls;
		internal CommandBar m_proxy;

		public string Name { get; set; }
		public object Parent { get; set; }
		public CommandBarControls Controls { get; set; }
	}

	class HostControls
	{
		internal HostBars m_bars;
		internal readonly List<HostControl> m_list = new List<HostControl>();

		/// <summary>
		/// A popup gets a command bar of its own, named after its caption, whose parent is the
		/// popup; Before is the 1-based position, or missing for the end.
		/// </summary>
		internal HostControl Insert(MsoControlType type, string caption, object before)
		{
			HostControl control = new HostControl { Type = type, Caption = caption, m_owner = this };
			if (type == MsoControlType.msoControlPopup)
			{
				control.m_proxy = HostObject.Create<CommandBarPopup>(control);
				control.m_bar = m_bars.Add(caption, control.m_proxy);
				control.CommandBar = control.m_bar.m_proxy;
			}
			else
				control.m_proxy = HostObject.Create<CommandBarButton>(control);
			m_list.Insert(before is int ? (int)before - 1 : m_list.Count, control);
			return control;
		}

		/// <summary>
		/// The defaults stand for Type.Missing, which reflection fills in from them.
		/// </summary>
		public CommandBarControl Add(object Type, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
		{
			return Insert((MsoControlType)Type, null, Before).m_proxy;
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_list.ConvertAll(c => c.m_proxy).GetEnumerator();
		}
	}

	class HostControl
	{
		internal HostControls m_owner;
		internal HostBar m_bar;
		internal CommandBarControl m_proxy;

		public MsoControlType Type { get; set; }
		public string Caption { get; set; }
		public bool BeginGroup { get; set; }
		public bool Visible { get; set; }
		public MsoButtonStyle Style { get; set; }
		public CommandBar CommandBar { get; set; }

		public int Index
		{
			get { return m_owner.m_list.IndexOf(this) + 1; }
		}

		public CommandBarControls Controls
		{
			get { return m_bar.Controls; }
		}

		public void Delete(object Temporary)
		{
			m_owner.m_list.Remove(this);
		}
	}
}
