/*
 * Window with a link passed to Process.Start, an OK button that only closes it, and a button that
 * opens EnterLicense modally.
 */
using System.Windows;
using System.Windows.Controls;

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
            System.Diagnostics.Process.Start("http://www.editor-addin.example/purchase.html");
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            // This window remains open after EnterLicense closes, whatever that dialog did.
            EnterLicense enterLicenseDialog = new EnterLicense();
            enterLicenseDialog.ShowDialog();
        }
    }
}
