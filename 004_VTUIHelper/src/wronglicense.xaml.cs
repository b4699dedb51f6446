/*
 * Code-behind for a wrong-license window: the hyperlink starts a process for a fixed web address,
 * OK closes it, and the license-key button opens EnterLicense.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace VTUIHelper
{
    /// <summary>
    /// Interaction logic for WrongLicense.xaml
    /// </summary>
    public partial class WrongLicense : Window
    {
        public WrongLicense()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.editor-emulator.example/purchase.html");
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Nothing entered in EnterLicense is read back here, and this window remains open after
        /// that dialog closes.
        /// </summary>
        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            EnterLicense dialog = new EnterLicense();
            dialog.ShowDialog();
        }
    }
}
