/*
 * A notice window offering two fixed web links, opened through Process.Start, plus buttons that
 * open the license-key entry dialog or close the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace VTUIHelper
{
    /// <summary>
    /// Interaction logic for SupportExpired.xaml
    /// </summary>
    public partial class SupportExpired : Window
    {
        public SupportExpired()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate_CustomerArea(object sender, RoutedEventArgs e)
        {
            // Uses RoutedEventArgs instead of the link's own URI, so the target is fixed here and
            // not taken from the markup.
            Process.Start("http://www.vendor.example/customer-area");
        }

        private void Hyperlink_RequestNavigate_OlderVersions(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.product.example/older-versions");
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            // The window shows modally, and whatever it returns is ignored; this window stays open
            // afterwards.
            EnterLicense enterLicenseDialog = new EnterLicense();
            enterLicenseDialog.ShowDialog();
        }
    }
}
