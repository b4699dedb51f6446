using System.Collections.Generic;

namespace VSHub
{
	/// <summary>
	/// A keystroke the add-in registers as the hidden command "Keypress" + Name, bound to Keys.
	/// </summary>
	public class ViEmuKeystrokeCommand
	{
		public readonly string Name;
		public readonly string Keys;

		public ViEmuKeystrokeCommand(string _name, string _keys)
		{
			Name = _name;
			Keys = _keys;
		}
	}

	public class CmdHelperClass
	{
		/// <summary>
		/// Ctrl+A to Ctrl+Z, named CtrlA to CtrlZ.
		/// </summary>
		public static List<ViEmuKeystrokeCommand> EnumKeystrokeCommands()
		{
			List<ViEmuKeystrokeCommand> listKeyCmds = new List<ViEmuKeystrokeCommand>();
			for (char c = 'A'; c <= 'Z'; c++)
				listKeyCmds.Add(new ViEmuKeystrokeCommand("Ctrl" + c, "Ctrl+" + c));
			return listKeyCmds;
		}
	}
}
