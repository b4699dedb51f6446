using EnvDTE;
using Microsoft.Win32;
using NGBridge;
using VTUIHelper;

namespace VSHub
{
	/// <summary>
	/// The add-in's one hub: the host's DTE, the product data, and the preferences that Settings
	/// shows.
	/// </summary>
	public class Hub
	{
		/// <summary>
		/// The registry value names, after the Settings GetPref getters and in the order of
		/// SetPrefValues; the defaults are those the Settings constructor sets.
		/// </summary>
		static readonly string[] PrefNames = { "Enable", "IgnoreCapsLock", "DefaultWinClipboard", "Beep",
			"InsVSMark", "PreventReadOnly", "UseVSSel", "WinWordWrap", "TextMarkers", "IgnoreCase", "SmartCase",
			"HLSearch", "IncSearch" };
		static readonly bool[] PrefDefaults = { true, true, true, true, false, false, false, false, true, true, true, true, true };

		static readonly Hub s_hub = new Hub();

		internal DTE m_dte;
		internal ProductData m_productData;
		internal bool[] m_prefs = new bool[PrefNames.Length];

		public static Hub Get()
		{
			return s_hub;
		}

		/// <summary>
		/// Both LicenseData names are set here, so EnterLicense can open from any window.
		/// </summary>
		public void Initialize(object host)
		{
			m_dte = host as DTE;
			m_productData = new ProductData(EProduct.ViEmuSQL);
			LicenseData.ShortNameForNewKey = m_productData.ShortName();
			LicenseData.FullNameForNewKey = m_productData.FullName();

			using (RegistryKey hk = Registry.CurrentUser.OpenSubKey(m_productData.RegistryKey()))
			{
				for (int i = 0; i < PrefNames.Length; i++)
				{
					object value = hk == null ? null : hk.GetValue(PrefNames[i]);
					m_prefs[i] = value == null ? PrefDefaults[i] : (int)value != 0;
				}
			}
		}

		public bool IsViEmuEnabled()
		{
			return m_prefs[0];
		}

		/// <summary>
		/// Stores one preference beside ShowWelcome and uses it from then on.
		/// </summary>
		internal void SetPref(int index, bool value)
		{
			using (RegistryKey hk = Registry.CurrentUser.CreateSubKey(m_productData.RegistryKey()))
				hk.SetValue(PrefNames[index], value ? 1 : 0, RegistryValueKind.DWord);
			m_prefs[index] = value;
		}

		/// <summary>
		/// True when the keystroke is ViEmu's; false lets the host go on with it.
		/// </summary>
		public bool HandleNamedCommand(string cmdName)
		{
			if (!IsViEmuEnabled())
				return false;
			foreach (ViEmuKeystrokeCommand keyCmd in CmdHelperClass.EnumKeystrokeCommands())
			{
				if (cmdName.EndsWith(".Keypress" + keyCmd.Name))
					return true;
			}
			return false;
		}
	}
}
