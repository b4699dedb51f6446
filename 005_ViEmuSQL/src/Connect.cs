using System;
using Microsoft.VisualStudio.CommandBars;
using Extensibility;
using EnvDTE;
using EnvDTE80;
using VSHub;
using Microsoft.Win32;

namespace ViEmuSQL
{
	public class Connect :
		IDTExtensibility2
		,IDTCommandTarget
	{
		DTE applicationObject;
		AddIn addInInstance;

		Command m_qToggleViEmuCmd;
		Command m_qSetKeybindingsCmd;
		Command m_qDocumentationCmd;
		Command m_qWebSiteCmd;
		Command m_qSupportCmd;
		Command m_qCustomerAreaCmd;
		Command m_qOnlineStoreCmd;
		Command m_qEnterLicenseCmd;
		Command m_qSettingsCmd;

		string m_qEnableDisableCmdName = "ToggleViEmu";
		string m_qSetKeybindingsCmdName = "SetKeybindings";
		string m_qDocumentationCmdName = "ShowDocumentation";
		string m_qWebSiteCmdName = "GoToWebSite";
		string m_qSupportCmdName = "CustomerSupport";
		string m_qCustomerAreaCmdName = "CustomerArea";
		string m_qOnlineStoreCmdName = "OnlineStore";
		string m_qEnterLicenseCmdName = "EnterLicense";
		string m_qSettingsCmdName = "SettingsDialog";

		private CommandBarPopup m_qViEmuMenu = null;
		private CommandBarButton m_qToggleViEmuBt = null;

		/// <summary>
		///Implements the constructor for the Add-in object.
		///Place your initialization code within this method.
		/// </summary>
		public Connect()
		{
			m_qToggleViEmuCmd = null;
			m_qSetKeybindingsCmd = null;
			m_qDocumentationCmd = null;
			m_qWebSiteCmd = null;
			m_qSupportCmd = null;
			m_qCustomerAreaCmd = null;
			m_qOnlineStoreCmd = null;
			m_qEnterLicenseCmd = null;
			m_qSettingsCmd = null;
		}

		/// <summary>
		///Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
		///Receives notification when the collection of Add-ins has changed.
		/// </summary>		
		/// <param name='custom'>Array of parameters that are host application specific.</param>
		public virtual void OnAddInsUpdate(ref Array custom)
		{
		}

		/// <summary>
		///Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
		///Receives notification that the host application is being unloaded.
		/// </summary>
		/// <param name='custom'>Array of parameters that are host application specific.</param>
		public virtual void OnBeginShutdown(ref Array custom)
		{
		}

		/// <summary>
		///Implements the OnConnection method of the IDTExtensibility2 interface.
		///Receives notification that the Add-in is being loaded.
		/// </summary>
		/// <param name='Application'>
		///Root object of the host application.
		/// <para>Type: EnvDTE._DTE</para>
		///</param>
		/// <param name='ConnectMode'>Describes how the Add-in is being loaded.
		/// <para>Type: Extensibility.ext_ConnectMode</para>
		///</param>
		/// <param name='AddInInst'>Object representing this Add-in.
		/// <para>Type: EnvDTE.AddIn</para>
		///</param>
		/// <param name='custom'>Array of parameters that are host application specific.</param>
		public virtual void OnConnection(Object Application, ext_ConnectMode ConnectMode, Object AddInInst,
			ref Array custom)
		{
			// Exceptions during connection are swallowed so that a failure does not stop the host
			// from loading.
			try
			{
				applicationObject = (DTE)Application;
				addInInstance = (AddIn)AddInInst;
				// When the add-in is loaded after the host has started, OnStartupComplete does not
				// run, so the UI is built here instead. At normal startup, OnStartupComplete
				// builds the UI.
				if (ConnectMode == ext_ConnectMode.ext_cm_AfterStartup)
				{
					AddUI();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		///Implements the OnStartupComplete method of the IDTExtensibility2 interface.
		///Receives notification that the host application has completed loading.
		/// </summary>
		/// <param name='custom'>Array of parameters that are host application specific.</param>
		public virtual void OnStartupComplete(ref Array custom)
		{
			AddUI();
		}

		/// <summary>
		///Implements the OnDisconnection method of the IDTExtensibility2 interface.
		///Receives notification that the Add-in is being unloaded.
		/// </summary>
		/// <param name='removeMode'>Describes how the Add-in is being unloaded.
		/// <para>Type: Extensibility.ext_DisconnectMode</para>
		///</param>
		/// <param name='custom'>Array of parameters that are host application specific.</param>
		public virtual void OnDisconnection(ext_DisconnectMode removeMode, ref Array custom)
		{
			try
			{
				// Menu items and commands are removed only when the host shuts down or the user
				// unloads the add-in. Other disconnect modes leave them in place. The menu popup
				// is deleted first, and then each command that was created or found.
				if (removeMode == ext_DisconnectMode.ext_dm_HostShutdown 
				    || removeMode == ext_DisconnectMode.ext_dm_UserClosed)
				{
					// Delete(true) removes the popup only for this session, so it is not saved
					// into the host's persisted menu layout.
					if (m_qViEmuMenu != null)
						m_qViEmuMenu.Delete(true);
					if (m_qToggleViEmuCmd != null)
						m_qToggleViEmuCmd.Delete();
					if (m_qSetKeybindingsCmd != null)
						m_qSetKeybindingsCmd.Delete();
					if (m_qDocumentationCmd != null)
						m_qDocumentationCmd.Delete();
					if (m_qWebSiteCmd != null)
						m_qWebSiteCmd.Delete();
					if (m_qSupportCmd != null)
						m_qSupportCmd.Delete();
					if (m_qCustomerAreaCmd != null)
						m_qCustomerAreaCmd.Delete();
					if (m_qOnlineStoreCmd != null)
						m_qOnlineStoreCmd.Delete();
					if (m_qEnterLicenseCmd != null)
						m_qEnterLicenseCmd.Delete();
					if (m_qSettingsCmd != null)
						m_qSettingsCmd.Delete();
				}
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		///Implements the Exec method of the IDTCommandTarget interface.
		///This is called when the command is invoked.
		/// </summary>
		/// <param name='CmdName'>The name of the command to execute.</param>
		/// <param name='ExecuteOption'>Describes how the command should be run.</param>
		/// <param name='VariantIn'>Parameters passed from the caller to the command handler.</param>
		/// <param name='VariantOut'>Parameters passed from the command handler to the caller.</param>
		/// <param name='handled'>Informs the caller if the command was handled or not.</param>
		/// <seealso class='Exec' />
		public virtual void Exec(string CmdName, vsCommandExecOption ExecuteOption, ref object VariantIn, ref object VariantOut, ref bool handled)
		{
			// Anything other than DoDefault execution, or any name not matched below, leaves
			// handled false. The host then passes the command on to other handlers.
			handled = false;
			if (ExecuteOption == vsCommandExecOption.vsCommandExecOptionDoDefault)
			{
				// Command names reach this method fully qualified as ProgID plus "." plus the
				// short name. Every comparison here therefore rebuilds that form.
				if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qEnableDisableCmdName) == 0)
				{
					ViEmuMenu.EnableDisable();
					CheckAndSetEnableCmdIcon();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qSetKeybindingsCmdName) == 0)
				{
					ViEmuMenu.SetViEmuKeybindings();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qDocumentationCmdName) == 0)
				{
					ViEmuMenu.ViEmuDoc();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qWebSiteCmdName) == 0)
				{
					ViEmuMenu.ViEmuWebsite();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qSupportCmdName) == 0)
				{
					ViEmuMenu.ViEmuSupport();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qCustomerAreaCmdName) == 0)
				{
					ViEmuMenu.ViEmuCustomerArea();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qOnlineStoreCmdName) == 0)
				{
					ViEmuMenu.ViEmuPurchase();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qEnterLicenseCmdName) == 0)
				{
					ViEmuMenu.ViEmuEnterLicense();
					handled = true;
				}
				else if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qSettingsCmdName) == 0)
				{
					ViEmuMenu.ViEmuSettings();
					handled = true;
				}
				else if (CmdName.IndexOf(addInInstance.ProgID + ".Keypress") != -1)
				{
					handled = Hub.Get().HandleNamedCommand(CmdName);
				}
			}
		}
		
		/// <summary>
		///Implements the QueryStatus method of the IDTCommandTarget interface.
		///This is called when the client is determining whether a given command is enabled.
		/// </summary>
		/// <param name='CmdName'>The name of the command to determine state for.</param>
		/// <param name='NeededText'>Text that is needed for the command.</param>
		/// <param name='StatusOption'>The state of the command in the client.</param>
		/// <param name='CommandText'>Text requested by the NeededText parameter.</param>
		/// <seealso class='Exec' />
		public virtual void QueryStatus(string CmdName, vsCommandStatusTextWanted NeededText, ref vsCommandStatus StatusOption, ref object CommandText)
		{
			if (NeededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
			{
				if (CmdName.CompareTo(addInInstance.ProgID + "." + m_qEnableDisableCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qSetKeybindingsCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qDocumentationCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qWebSiteCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qSupportCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qCustomerAreaCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qOnlineStoreCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qEnterLicenseCmdName) == 0 ||
				    CmdName.CompareTo(addInInstance.ProgID + "." + m_qSettingsCmdName) == 0)
				{
					// The toggle button's style is refreshed on every status query for a menu
					// command, once the button exists. This keeps the icon in step with the enabled
					// state even when emulation is changed somewhere other than this menu.
					StatusOption = vsCommandStatus.vsCommandStatusEnabled | vsCommandStatus.vsCommandStatusSupported;
					CheckAndSetEnableCmdIcon();
				}
				else if (CmdName.IndexOf(addInInstance.ProgID + ".Keypress") != -1)
				{
					StatusOption = vsCommandStatus.vsCommandStatusEnabled | vsCommandStatus.vsCommandStatusSupported;
				}
			}
		}
		
		public void AddUI()
		{
			int iPos;
			string sMenuBarCmd = "MenuBar";
			string sMenuBarToolsCmd = "Tools";
			string sEditorMenuCmd = "Code Window";
			string sStandardCmd = "Standard";

			// The hub is initialized before any UI is built. It runs outside the try block, so a
			// failure here escapes AddUI and is not silently ignored.
			Hub.Get().Initialize(applicationObject);
			try
			{
				CommandBars dteCommandBars = (CommandBars)applicationObject.CommandBars;

				CommandBar oStandardCommandBar = dteCommandBars[sStandardCmd];
				CommandBar activeMenuBar = dteCommandBars[sMenuBarCmd]; // this is the main VS menu
				CommandBar oToolsCommandBar = GetCommandBarPopup(activeMenuBar, sMenuBarToolsCmd);
				CommandBar oEditorContextCommandBar = dteCommandBars[sEditorMenuCmd];
				
				// The new popup goes one slot to the right of the Tools menu. The Tools command
				// bar's Parent is its popup control on the main menu bar, so its Index gives the
				// position; for example, Tools at index 7 puts the ViEmu menu at 8.
				iPos = ((CommandBarControl)oToolsCommandBar.Parent).Index + 1;

			    CommandBarControls controls = activeMenuBar.Controls;
			    m_qViEmuMenu = (CommandBarPopup)controls.Add(MsoControlType.msoControlPopup,
			        Type.Missing, Type.Missing, iPos, true);

				// Naming the popup's command bar lets other code find this menu by name, in the
				// same way GetCommandBarPopup finds Tools.
				m_qViEmuMenu.CommandBar.Name = "ViEmuMenu";
				m_qViEmuMenu.Caption = "ViEm&u";

				// The prefix given to ViEmuMenu is the same ProgID that qualifies every command
				// name created below.
				ViEmuMenu.SetViEmuCmdsPrefix(addInInstance.ProgID);

				// main menu item:
				// enable/disable
				m_qToggleViEmuBt = CreateMenuCommand(ref m_qToggleViEmuCmd, m_qEnableDisableCmdName, "&Enable/Disable ViEmu", "", 1087);
				// set keybindings
				CommandBarButton oSetKeybindingsBt = CreateMenuCommand(ref m_qSetKeybindingsCmd, m_qSetKeybindingsCmdName,
				                                      "Set &Keybindings...",
				                                      "Removes keybindings that clash with viemu commands and sets viemu command keybindings", null);
				CommandBarButton oDocumentationBt = CreateMenuCommand(ref m_qDocumentationCmd, m_qDocumentationCmdName, "&Documentation", "", null);
				CommandBarButton oWebSiteBt = CreateMenuCommand(ref m_qWebSiteCmd, m_qWebSiteCmdName, "ViEmu &web site", "", null);
				CommandBarButton oSupportBt = CreateMenuCommand(ref m_qSupportCmd, m_qSupportCmdName, "&Customer support", "", null);
				CommandBarButton oCustomerAreaBt = CreateMenuCommand(ref m_qCustomerAreaCmd, m_qCustomerAreaCmdName, "Customer &area", "", null);
				CommandBarButton oOnlineStoreBt = CreateMenuCommand(ref m_qOnlineStoreCmd, m_qOnlineStoreCmdName, "&Online store", "", null);
				CommandBarButton oEnterLicenseBt = CreateMenuCommand(ref m_qEnterLicenseCmd, m_qEnterLicenseCmdName, "Enter &License Key", "", null);
				CommandBarButton oSettingsBt = CreateMenuCommand(ref m_qSettingsCmd, m_qSettingsCmdName, "ViEmu &Settings", "", null);

				// Group separators split the menu into three blocks: the emulator controls, the
				// online links, and licensing with settings.
				oWebSiteBt.BeginGroup = true;
				oEnterLicenseBt.BeginGroup = true;
				// make buttons icon style if ViEmu is enabled
				CheckAndSetEnableCmdIcon();

				// The binding is set in its own try block. If assigning the shortcut fails, for
				// example because the binding string is rejected, the keystroke commands below are
				// still created.
				try
				{
					// Binding strings take the form "scope::keys". Global scope makes
					// Ctrl+Alt+Shift+V toggle emulation from any window.
					m_qToggleViEmuCmd.Bindings = new object[] {"Global::Ctrl+Alt+Shift+V"};
				}
				catch (Exception)
				{
				}
				
				CreateKeyboardCommands();
			}
			catch (Exception )
			{
			}
		}

		/// <summary>
		/// This returns the command bar of the first popup directly under the parent whose bar name
		/// matches, or null if there is none. Only popup controls are inspected.
		/// </summary>
		CommandBar GetCommandBarPopup(CommandBar parentCommandBar, string commandBarPopupName)
		{
			CommandBar returnCommandBar = null;
			foreach (CommandBarControl parentCommandControl in parentCommandBar.Controls)
			{
				if (parentCommandControl.Type == MsoControlType.msoControlPopup)
				{
					CommandBarPopup parentCommandPopup = (CommandBarPopup)parentCommandControl;

					if (parentCommandPopup.CommandBar.Name == commandBarPopupName)
					{
						returnCommandBar = parentCommandPopup.CommandBar;
						break;
					}
				}
			}
			return returnCommandBar;
		}

		CommandBarButton CreateMenuCommand(ref Command _command, string _name, string _caption, string _tooltip, object _bitmap)
		{
			Commands2 commands = applicationObject.Commands as Commands2;
			object[] commandsArray = null;
			// When a command with this full name already exists, it is kept and no new command is
			// added, but the new menu still gets a control for it. A failed lookup throws, and that
			// exception is only the signal to create the command.
			try // if this exists then we use it, otherwise we create it
			{
				_command = applicationObject.Commands.Item(addInInstance.ProgID + "." + _name, -1);
				if (_command != null)
				{
					CommandBarButton existingButton = (CommandBarButton)_command.AddControl(m_qViEmuMenu.CommandBar, m_qViEmuMenu.Controls.Count + 1);
					existingButton.Visible = true;
					return existingButton;
				}
			}
			catch (Exception)
			{}

			commandsArray = new object[] { };
			// A command gets a picture only when a bitmap is passed. Only the Enable/Disable
			// command passes one, so it is the only button that can show an icon. It is added with
			// PictAndText style so that its Style can later switch between icon-and-caption and
			// caption only.
			_command = commands.AddNamedCommand2(addInInstance, _name, _caption, _tooltip, _bitmap != null, _bitmap,
			    ref commandsArray, (int)vsCommandStatus.vsCommandStatusSupported | (int)vsCommandStatus.vsCommandStatusEnabled,
			    (int)vsCommandStyle.vsCommandStylePictAndText, vsCommandControlType.vsCommandControlTypeButton);
			// Count + 1 appends the control after the ones already on the menu. The menu order
			// therefore follows the order of the CreateMenuCommand calls in AddUI.
			CommandBarButton retButton = (CommandBarButton)_command.AddControl(m_qViEmuMenu.CommandBar, m_qViEmuMenu.Controls.Count + 1);
			retButton.Visible = true;
			return retButton;
		}

		/// <summary>
		/// The toggle button shows its icon only while emulation is enabled. The caption alone
		/// means emulation is off.
		/// </summary>
		void CheckAndSetEnableCmdIcon()
		{
			if (m_qToggleViEmuBt == null)
				return;
			if (Hub.Get().IsViEmuEnabled())
				m_qToggleViEmuBt.Style = MsoButtonStyle.msoButtonIconAndCaption;
			else
				m_qToggleViEmuBt.Style = MsoButtonStyle.msoButtonCaption;
		}

		void CreateKeyboardCommands()
		{
			string sKeypressName;

			Commands2 commands = applicationObject.Commands as Commands2;
			var listKeyCmds = CmdHelperClass.EnumKeystrokeCommands();
			object[] commandsArray = new object[] { };

			foreach (ViEmuKeystrokeCommand keyCmd in listKeyCmds)
			{
				sKeypressName = "Keypress" + keyCmd.Name;

				// Keystroke commands survive in the host between sessions. A lookup that finds one
				// skips creation, because adding the same name again would fail. A lookup that
				// throws means the command is missing.
				try // if this exists then we use it and that's it, otherwise we create it
				{
					if (applicationObject.Commands.Item(addInInstance.ProgID + "." + sKeypressName, -1 /* any language */) != null)
						continue;
				}
				catch (Exception)
				{
				}

				// These commands are registered as Supported and Invisible, so they never appear
				// in menus. They exist only so that key bindings can target them. Exec routes each
				// one to the hub by its "Keypress" name prefix.
				applicationObject.Commands.AddNamedCommand(
					addInInstance, 
					sKeypressName, 
					sKeypressName, 
					"",
					true,
					0,
					ref commandsArray,
					(int)vsCommandStatus.vsCommandStatusSupported | (int)vsCommandStatus.vsCommandStatusInvisible);
			}
		}

		/// <summary>
		/// This deletes every keystroke command that CreateKeyboardCommands registers, looking each
		/// one up by the same "Keypress" plus name.
		/// </summary>
		void DeleteKeyboardCommands()
		{
			var listKeyCmds = CmdHelperClass.EnumKeystrokeCommands();

			Command cmd;
			foreach (ViEmuKeystrokeCommand keyCmd in listKeyCmds)
			{
				cmd = applicationObject.Commands.Item(addInInstance.ProgID + ".Keypress" + keyCmd.Name, -1 /* any language */);
				if (cmd != null)
					cmd.Delete();
			}
		}
	}
}
