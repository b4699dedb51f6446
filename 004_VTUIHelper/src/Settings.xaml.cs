/*
 * A WPF settings window for the editor add-in: it loads preference flags into checkboxes, sets its
 * label texts from the product passed in, and hands the flags back to the caller. After
 * construction the caller may replace the defaults with SetPrefValues and can point the local docs
 * link at a file with SetDocsFile. It then shows the window and reads each flag through its
 * GetPref method once OK has set DialogResult to true. The same product value also picks which
 * license entry the remove-key button deletes.
 */
#pragma warning disable 1591

namespace VTUIHelper
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Set once in the constructor and read by both the label texts and ButtonRemoveKey_Click.
        /// </summary>
        private readonly NGBridge.EProduct m_product;

        public Settings(NGBridge.EProduct _product) {
            InitializeComponent();
            m_product = _product;
            // Must run after InitializeComponent, because it writes to named controls that are
            // only connected by that call.
            UpdateProductDependentTexts();
            // These are the defaults for all thirteen checkboxes. SetPrefValues assigns the same
            // thirteen, so they only remain on screen if the caller never calls it.
            cbEnableViEmu.IsChecked = true;
            cbIgnoreCapslock.IsChecked = true;
            cbDefaultWinClipboard.IsChecked = true;
            cbBeepOnErrors.IsChecked = true;
            cbInsertVSMark.IsChecked = false;
            cbPreventROWarning.IsChecked = false;
            cbUseVSSelection.IsChecked = false;
            cbWindowsWordwrap.IsChecked = false;
            cbTextMarkers.IsChecked = true;
            cbIgnoreCase.IsChecked = true;
            cbSmartCase.IsChecked = true;
            cbHLSearch.IsChecked = true;
            cbIncSearch.IsChecked = true;
        }

        private void UpdateProductDependentTexts() {
            // Any value other than ViEmuSQL, including one this switch does not name, falls
            // through to the Visual Studio texts.
            switch (m_product) {
            case NGBridge.EProduct.ViEmuSQL:
                label1.Content = "ViEmu for SQL Server - Settings";
                label4.Content = "ViEmu 3.0.6 for SQL Server";
                cbInsertVSMark.Content = "Insert a SSMS mark when ViEmu mark is set";
                cbUseVSSelection.Content = "Use SSMS selection for visual mode";
                break;
            case NGBridge.EProduct.ViEmuVS:
            default:
                label1.Content = "ViEmu for Visual Studio - Settings";
                label4.Content = "ViEmu 3.0.6 for Visual Studio";
                cbInsertVSMark.Content = "Insert a VS mark when ViEmu mark is set";
                cbUseVSSelection.Content = "Use VS selection for visual mode";
                break;
            }
        }

        /// <summary>
        /// Does nothing unless the label's content is a Hyperlink. s must be an absolute URI or a
        /// rooted file path, which Uri turns into a file URI; a relative string makes the Uri
        /// constructor throw.
        /// </summary>
        public void SetDocsFile(string s) {
            if (labelLocalDoc.Content.GetType() == typeof(Hyperlink)) {
                Hyperlink link = (Hyperlink)labelLocalDoc.Content;
                link.NavigateUri = new Uri(s);
            }
        }

        /// <summary>
        /// An empty name leaves the label as the XAML defines it; s must not be null, since Length
        /// is read directly.
        /// </summary>
        public void SetLicenseeName(string s) {
            if (s.Length > 0) {
                labelLicense.Content = "Licensed to: " + s;
            }
        }

        public void SetProduct() {
        }

        /// <summary>
        /// Overwrites the constructor defaults; each argument goes to one checkbox in the same
        /// order that the GetPref methods read them back.
        /// </summary>
        public void SetPrefValues(bool enable, bool ignore_capslock, bool defaultwinclipboard, bool beep, bool ins_vs_mark, bool prevent_readonly, bool use_vs_sel, bool winwordwrap, bool _text_markers, bool ignorecase, bool smartcase, bool hlsearch, bool incsearch) {
            cbEnableViEmu.IsChecked = enable;
            cbIgnoreCapslock.IsChecked = ignore_capslock;
            cbDefaultWinClipboard.IsChecked = defaultwinclipboard;
            cbBeepOnErrors.IsChecked = beep;
            cbInsertVSMark.IsChecked = ins_vs_mark;
            cbPreventROWarning.IsChecked = prevent_readonly;
            cbUseVSSelection.IsChecked = use_vs_sel;
            cbWindowsWordwrap.IsChecked = winwordwrap;
            cbTextMarkers.IsChecked = _text_markers;
            cbIgnoreCase.IsChecked = ignorecase;
            cbSmartCase.IsChecked = smartcase;
            cbHLSearch.IsChecked = hlsearch;
            cbIncSearch.IsChecked = incsearch;
        }

        /// <summary>
        /// Each getter reads IsChecked.Value, which throws when IsChecked is null; this class
        /// itself only ever assigns true or false.
        /// </summary>
        public bool GetPrefEnable() {
            return cbEnableViEmu.IsChecked.Value;
        }

        public bool GetPrefIgnoreCapsLock() {
            return cbIgnoreCapslock.IsChecked.Value;
        }

        public bool GetPrefDefaultWinClipboard() {
            return cbDefaultWinClipboard.IsChecked.Value;
        }

        public bool GetPrefBeep() {
            return cbBeepOnErrors.IsChecked.Value;
        }

        public bool GetPrefInsVSMark() {
            return cbInsertVSMark.IsChecked.Value;
        }

        public bool GetPrefPreventReadOnly() {
            return cbPreventROWarning.IsChecked.Value;
        }

        public bool GetPrefUseVSSel() {
            return cbUseVSSelection.IsChecked.Value;
        }

        public bool GetPrefWinWordWrap() {
            return cbWindowsWordwrap.IsChecked.Value;
        }

        public bool GetPrefTextMarkers() {
            return cbTextMarkers.IsChecked.Value;
        }

        public bool GetPrefIgnoreCase() {
            return cbIgnoreCase.IsChecked.Value;
        }

        public bool GetPrefSmartCase() {
            return cbSmartCase.IsChecked.Value;
        }

        public bool GetPrefHLSearch() {
            return cbHLSearch.IsChecked.Value;
        }

        public bool GetPrefIncSearch() {
            return cbIncSearch.IsChecked.Value;
        }

        /// <summary>
        /// Ignores senders that are not a Hyperlink and links with no URI. OriginalString keeps the
        /// text exactly as it was given to Uri, and Process.Start opens it with the system's
        /// default handler.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RoutedEventArgs e) {
            if (sender.GetType() == typeof(Hyperlink)) {
                Hyperlink link = (Hyperlink)sender;
                if (link.NavigateUri != null) {
                    Process.Start(link.NavigateUri.OriginalString);
                }
            }
        }

        /// <summary>
        /// The license dialog is modal, so this window waits until it closes; its result is not
        /// read here.
        /// </summary>
        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e) {
            EnterLicense dialog = new EnterLicense();
            dialog.ShowDialog();
        }

        /// <summary>
        /// Setting DialogResult makes the caller's ShowDialog return true, which tells it the
        /// GetPref values should be kept; closing the window any other way makes ShowDialog return
        /// false.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
            Close();
        }

        private void ButtonRemoveKey_Click(object sender, RoutedEventArgs e) {
            bool removed;
            // Every product value other than ViEmuSQL removes the "ViEmuVS" entry.
            if (m_product == NGBridge.EProduct.ViEmuSQL) {
                removed = NGBridge.LicenseTools.RemoveLicenseKey("ViEmuSQL");
            } else {
                removed = NGBridge.LicenseTools.RemoveLicenseKey("ViEmuVS");
            }
            // A true result means a key was deleted and false means none was stored; either way
            // the running session is unchanged until the next launch.
            if (removed) {
                MessageBox.Show("License key removed from registry. Changes will take effect the next time the application is launched.");
            } else {
                MessageBox.Show("There was no license key in the registry, nothing removed.");
            }
        }
    }
}
