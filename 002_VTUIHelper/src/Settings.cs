/*
 * A WPF window that edits thirteen editor preferences as checkboxes, shows product name, version
 * and licensee, and links to local documentation. The constructor fills the product texts from
 * ProductData and sets default check states. A caller can then overwrite them with SetPrefValues,
 * set the docs link and licensee, and show the window. After OK sets DialogResult to true, the
 * caller reads the results back through the GetPref accessors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NGBridge;

namespace VTUIHelper
{
    public partial class Settings : Window
    {
        /// <summary>
        /// Supplies the names and version shown in the labels, and the short name used to find the
        /// registry license key in ButtonRemoveKey_Click.
        /// </summary>
        readonly ProductData m_productData;

        public Settings(ProductData _productData)
        {
            InitializeComponent();
            m_productData = _productData;
            // Must run after InitializeComponent, because it writes to the labels and checkboxes
            // that the generated code creates.
            UpdateProductDependentTexts();

            // These are only defaults; a later SetPrefValues call replaces every one of them.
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

        void UpdateProductDependentTexts()
        {
            Title = m_productData.FullName() + " - Settings";
            label1.Content = m_productData.FullName() + " - Settings";
            label4.Content = m_productData.FullName() + " - v" + m_productData.ProductVersion();
            cbInsertVSMark.Content = "Insert a " + m_productData.ShortAppName() + " mark when ViEmu mark is set";
            cbUseVSSelection.Content = "Use " + m_productData.ShortAppName() + " selection for visual mode";
        }

        public void SetDocsFile(string s)
        {
            // The link is updated only when the label's content is exactly a Hyperlink; otherwise
            // the call does nothing.
            if (labelLocalDoc.Content.GetType() == typeof(Hyperlink))
            {
                Hyperlink link = (Hyperlink)labelLocalDoc.Content;
                // The single-string Uri constructor throws UriFormatException for a relative or
                // malformed path, so s must be an absolute URI.
                link.NavigateUri = new Uri(s);
            }
        }

        public void SetLicenseeName(string s)
        {
            // An empty name leaves the existing license text unchanged, and a null name throws
            // here.
            if (s.Length > 0)
            {
                labelLicense.Content = "Licensed to: " + s;
            }
        }

        public void SetProduct()
        {

        }

        /// <summary>
        /// Parameters map in order onto the same thirteen checkboxes the constructor defaults and
        /// the GetPref methods read.
        /// </summary>
        public void SetPrefValues(bool enable, bool ignore_capslock, bool defaultwinclipboard, bool beep,
                                  bool ins_vs_mark, bool prevent_readonly, bool use_vs_sel, bool winwordwrap,
                                  bool _text_markers, bool ignorecase, bool smartcase, bool hlsearch, bool incsearch)
        {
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
        /// Each accessor casts bool? to bool, which throws InvalidOperationException if a checkbox
        /// is left in the indeterminate (null) state.
        /// </summary>
        public bool GetPrefEnable() { return (bool)cbEnableViEmu.IsChecked; }
        public bool GetPrefIgnoreCapsLock() { return (bool)cbIgnoreCapslock.IsChecked; }
        public bool GetPrefDefaultWinClipboard() { return (bool)cbDefaultWinClipboard.IsChecked; }
        public bool GetPrefBeep() { return (bool)cbBeepOnErrors.IsChecked; }
        public bool GetPrefInsVSMark() { return (bool)cbInsertVSMark.IsChecked; }
        public bool GetPrefPreventReadOnly() { return (bool)cbPreventROWarning.IsChecked; }
        public bool GetPrefUseVSSel() { return (bool)cbUseVSSelection.IsChecked; }
        public bool GetPrefWinWordWrap() { return (bool)cbWindowsWordwrap.IsChecked; }
        public bool GetPrefTextMarkers() { return (bool)cbTextMarkers.IsChecked; }
        public bool GetPrefIgnoreCase() { return (bool)cbIgnoreCase.IsChecked; }
        public bool GetPrefSmartCase() { return (bool)cbSmartCase.IsChecked; }
        public bool GetPrefHLSearch() { return (bool)cbHLSearch.IsChecked; }
        public bool GetPrefIncSearch() { return (bool)cbIncSearch.IsChecked; }

        private void Hyperlink_RequestNavigate(object sender, RoutedEventArgs e)
        {
            // An exact type match is required, so a subclass of Hyperlink sending this event is
            // ignored.
            if (sender.GetType() == typeof(Hyperlink))
            {
                Hyperlink link = (Hyperlink)sender;
                // OriginalString hands back the text exactly as it was given to SetDocsFile.
                if (link.NavigateUri != null)
                    System.Diagnostics.Process.Start(link.NavigateUri.OriginalString);
            }
        }

        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            EnterLicense enterLicenseDialog = new EnterLicense();
            // Runs modally, and its result is not used here.
            enterLicenseDialog.ShowDialog();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Only this path reports true, which tells the caller to read the preferences; setting
            // DialogResult throws if the window was not opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        private void ButtonRemoveKey_Click(object sender, RoutedEventArgs e)
        {
            // A false result is reported as there having been no key to remove.
            bool success = LicenseTools.RemoveLicenseKey(m_productData.ShortName());
            if (success)
                MessageBox.Show("License key removed from registry. Changes will take effect the next time the application is launched.");
            else
                MessageBox.Show("There was no license key in the registry, nothing removed.");
        }
    }
}
