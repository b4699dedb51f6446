/*
 * Drives the loaded add-in end to end through EditorHost. Each test gets a fresh host, whose
 * constructor registers a few host commands and menus, and Start loads the add-in into it. The
 * tests then inspect command bars, bindings, Hub state and the stored preference. Hub.Get returns
 * one static instance, so every host in a test, and every test, sees the same enabled state. The
 * xUnit "Registry" collection keeps these tests from running in parallel with the other registry
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnvDTE;
using Extensibility;
using Host;
using Microsoft.VisualStudio.CommandBars;
using Microsoft.Win32;
using VSHub;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The add-in as the stand-in host loads and drives it. The stored Enable preference is
    /// cleared before and after each test.
    /// </summary>
    [Collection("Registry")]
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// The same path ProductData(EProduct.ViEmuSQL).RegistryKey() returns, where Hub keeps each
        /// preference as a DWord.
        /// </summary>
        const string PreferencesKey = "Software\\Dranoto\\ViEmuSQL\\Preferences";
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test starts with its own
        /// host, menus and commands.
        /// </summary>
        readonly EditorHost m_host = new EditorHost();

        public AddInTests()
        {
            // Clearing first means a value left behind by an earlier run can't start a test
            // disabled, since a missing Enable falls back to its default of true.
            Dispose();
            // Start calls Connect.OnConnection in ext_cm_AfterStartup mode, which builds the ViEmu
            // menu and commands before any test body runs.
            m_host.Start();
        }

        public void Dispose()
        {
            // Opened writable because DeleteValue needs it; the key is null if no test has stored
            // a preference yet.
            using (RegistryKey hk = Registry.CurrentUser.OpenSubKey(PreferencesKey, true))
            {
                // Passing false makes a missing value a no-op instead of an exception.
                if (hk != null)
                    hk.DeleteValue("Enable", false);
            }
        }

        /// <summary>
        /// The bar is looked up by name through the CommandBars indexer, and its controls come back
        /// in position order.
        /// </summary>
        List<CommandBarControl> Controls(string barName)
        {
            return ((CommandBars)m_host.Dte.CommandBars)[barName].Controls.Cast<CommandBarControl>().ToList();
        }

        object[] Bindings(string cmdName)
        {
            // Item throws ArgumentException for a name the host doesn't hold; each binding is a
            // "scope::keys" string.
            return (object[])m_host.Dte.Commands.Item(cmdName, -1).Bindings;
        }

        [Fact]
        public void MenuLandsRightOfToolsWithItsCommandsInOrder()
        {
            List<CommandBarControl> menuBar = Controls("MenuBar");
            // The menu bar starts as File, Edit, View, Query, Tools, Window, Help, so Tools sits
            // at index 4 and ViEm&u must land at index 5, before Window.
            Assert.Equal("ViEm&u", menuBar[menuBar.FindIndex(c => c.Caption == "Tools") + 1].Caption);
            List<CommandBarControl> items = Controls("ViEmuMenu");
            Assert.Equal(new[] { "&Enable/Disable ViEmu", "Set &Keybindings...", "&Documentation", "ViEmu &web site",
                "&Customer support", "Customer &area", "&Online store", "Enter &License Key", "ViEmu &Settings" },
                items.Select(c => c.Caption));
            // BeginGroup draws a separator above an item, which splits the menu into three groups.
            Assert.Equal(new[] { "ViEmu &web site", "Enter &License Key" }, items.Where(c => c.BeginGroup).Select(c => c.Caption));
            Assert.Equal(new object[] { "Global::Ctrl+Alt+Shift+V" }, Bindings("ViEmuSQL.Connect.ToggleViEmu"));
        }

        [Fact]
        public void ToggleFlipsEnabledStateButtonStyleAndStoredPreference()
        {
            // The toggle is the menu's first item.
            CommandBarButton toggle = (CommandBarButton)Controls("ViEmuMenu")[0];
            Assert.True(Hub.Get().IsViEmuEnabled());
            Assert.True(m_host.Run("ToggleViEmu"));
            Assert.False(Hub.Get().IsViEmuEnabled());
            // The caption-only style marks the disabled state; enabled shows icon and caption.
            Assert.Equal(MsoButtonStyle.msoButtonCaption, toggle.Style);
            // SetPref stores a DWord, which GetValue returns as a boxed int, so it compares equal
            // to the int 0 here.
            Assert.Equal(0, Registry.CurrentUser.OpenSubKey(PreferencesKey).GetValue("Enable"));
            // A second host loads the add-in again; it must still read disabled, so the stored 0
            // is what a later load sees.
            new EditorHost().Start();
            Assert.False(Hub.Get().IsViEmuEnabled());

            Assert.True(m_host.Run("ToggleViEmu"));
            Assert.True(Hub.Get().IsViEmuEnabled());
            Assert.Equal(MsoButtonStyle.msoButtonIconAndCaption, toggle.Style);
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(PreferencesKey).GetValue("Enable"));
        }

        [Fact]
        public void KeystrokeIsHandledOnlyWhileEnabled()
        {
            // HandleNamedCommand claims any name ending in ".Keypress" plus one of CtrlA to CtrlZ,
            // but only while enabled.
            Assert.True(m_host.Run("KeypressCtrlR"));
            m_host.Run("ToggleViEmu");
            // Once disabled, the keystroke is left to the host.
            Assert.False(m_host.Run("KeypressCtrlR"));
        }

        [Fact]
        public void SetKeybindingsMovesAClashingBinding()
        {
            Assert.True(m_host.Run("SetKeybindings"));
            // Edit.Find held Global::Ctrl+F and Global::F3; only F3 stays with it, and the
            // add-in's Ctrl+F command takes Ctrl+F in the Text Editor scope.
            Assert.Equal(new object[] { "Global::F3" }, Bindings("Edit.Find"));
            Assert.Equal(new object[] { "Text Editor::Ctrl+F" }, Bindings("ViEmuSQL.Connect.KeypressCtrlF"));
        }

        [Fact]
        public void ReloadOverCommandsLeftFromAnEarlierSessionRebuildsTheMenu()
        {
            // The commands outlive a session that did not remove them; the temporary menu does not.
            Controls("MenuBar").Find(c => c.Caption == "ViEm&u").Delete(true);
            // A second Start on the same host finds its commands already registered from the
            // first, while the menu has been removed from the menu bar.
            m_host.Start();
            CommandBarPopup menu = (CommandBarPopup)Controls("MenuBar").Find(c => c.Caption == "ViEm&u");
            List<CommandBarControl> items = menu.Controls.Cast<CommandBarControl>().ToList();
            // Nine items, as on a first load, so no item is left out or added twice.
            Assert.Equal(9, items.Count);
            Assert.Equal(new[] { "ViEmu &web site", "Enter &License Key" }, items.Where(c => c.BeginGroup).Select(c => c.Caption));
            Assert.True(m_host.Run("ToggleViEmu"));
            // The rebuilt toggle button is the one the command restyles.
            Assert.Equal(MsoButtonStyle.msoButtonCaption, ((CommandBarButton)items[0]).Style);
        }

        [Fact]
        public void CommandsAnswerWhenTheMenuCouldNotBeBuilt()
        {
            // A separate host, so removing Tools, the menu's anchor, leaves m_host untouched; Hub
            // is still shared between them.
            EditorHost host = new EditorHost();
            ((CommandBars)host.Dte.CommandBars)["MenuBar"].Controls.Cast<CommandBarControl>().First(c => c.Caption == "Tools").Delete(true);
            host.Start();
            // The toggle command must work even though no menu could be placed.
            Assert.True(host.Run("ToggleViEmu"));
            Assert.False(Hub.Get().IsViEmuEnabled());
        }

        [Fact]
        public void OnlyUserClosedRemovesTheMenuAndItsCommands()
        {
            // Closing a solution leaves both the menu and the commands in place.
            m_host.Stop(ext_DisconnectMode.ext_dm_SolutionClosed);
            Assert.Contains(Controls("MenuBar"), c => c.Caption == "ViEm&u");
            Assert.NotNull(m_host.Dte.Commands.Item("ViEmuSQL.Connect.SettingsDialog", -1));

            // Only a user close removes the menu and deletes the add-in's commands, so looking
            // them up by name then throws.
            m_host.Stop(ext_DisconnectMode.ext_dm_UserClosed);
            Assert.DoesNotContain(Controls("MenuBar"), c => c.Caption == "ViEm&u");
            Assert.Throws<ArgumentException>(() => m_host.Dte.Commands.Item("ViEmuSQL.Connect.SettingsDialog", -1));
            Assert.Throws<ArgumentException>(() => m_host.Dte.Commands.Item("ViEmuSQL.Connect.ToggleViEmu", -1));
        }
    }
}
