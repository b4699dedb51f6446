/*
 * Window that collects a license key, prefills it from the clipboard, checks it with LicenseTools
 * against LicenseData.FullNameForNewKey and saves it under the LicenseData names. Both names are
 * static fields read on activation and on OK, so they must be assigned before the window is shown.
 * After a successful save the user is told to restart and the window closes; every failure path
 * keeps it open so the text can be corrected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NGBridge;

namespace VTUIHelper
{
    /// <summary>
    /// Interaction logic for EnterLicense.xaml
    /// </summary>
    public partial class EnterLicense : Window
    {
        public EnterLicense()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.editor-addin.example/support.html");
        }

        /// <summary>
        /// Runs on every activation but only fills an empty field, so text the user has already
        /// typed is never replaced; when the clipboard text passes the check, textBlockNotice is
        /// revealed along with it.
        /// </summary>
        private void Window_OnActivate(object sender, EventArgs e)
        {
            if (licenseField.Text.Length == 0 && Clipboard.ContainsText())
            {
                string s = Clipboard.GetText();

                if (LicenseTools.LooksLikeLicense(s, LicenseData.FullNameForNewKey))
                {
                    licenseField.Text = s;
                    textBlockNotice.Visibility = Visibility.Visible;
                }
            }
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            bool proceed = true; // proceed to write license key
            // Filled through the ref argument; it only matters when EditBoxHasLicenseKey returns
            // true.
            bool match_product = false;
            if (LicenseTools.EditBoxHasLicenseKey(licenseField.Text, LicenseData.FullNameForNewKey, ref match_product))
            {
                // we have a license key
                if (match_product == false)
                {
                    // Any answer other than Yes cancels the save and leaves the dialog open.
                    proceed = MessageBox.Show("License key seems to be for another product. Are you sure you want to save it?", "ViEmu", MessageBoxButton.YesNo)
                            == MessageBoxResult.Yes;
                }

                if (proceed)
                {
                    if (LicenseTools.SaveLicenseKey(licenseField.Text, LicenseData.ShortNameForNewKey, LicenseData.FullNameForNewKey))
                    {
                        MessageBox.Show("License key saved. Please restart the application in order to apply it.");
                        Close(); // the user is now licensed so no need to ask again
                    }
                    else
                    {
                        // A failed save leaves the window open so the user can try again.
                        MessageBox.Show("Error writing to registry, key not saved.");
                    }
                }
            }
            else
            {
                // Rejected text leaves the dialog open with the field unchanged.
                MessageBox.Show("The license doesn't appear to be valid, please copy and paste it again.\nPlease note that you must copy ALL the license key text, from the user name to the encoded text");
            }
        }
    }
}
