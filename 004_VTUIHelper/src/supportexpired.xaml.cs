/*
 * Code-behind for a support-expired notice window: two hyperlink handlers each start a process for
 * a fixed web address, OK closes the window, and the license-key button opens an EnterLicense
 * dialog modally.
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

        /// <summary>
        /// The hyperlink's own target and the event args are ignored, so the address opened is the
        /// one written here.
        /// </summary>
        private void Hyperlink_RequestNavigate_CustomerArea(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example/customer-area");
        }

        private void Hyperlink_RequestNavigate_OlderVersions(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.editor-emulator.example/older-versions");
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            EnterLicense dialog = new EnterLicense();
            dialog.ShowDialog();
        }
    }
}
