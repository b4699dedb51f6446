/*
 * Two near-identical windows, TrialExpired and TrialAboutToExpire, each offering a link passed to
 * Process.Start, an OK button that only closes the window, and a button that opens EnterLicense
 * modally. Neither window reads anything back from EnterLicense, so each stays open behind it and
 * remains up after it closes.
 */
using System.Windows;
using System.Windows.Controls;
using NGBridge;

namespace VTUIHelper
{
    /// <summary>
    /// Interaction logic for TrialExpired.xaml
    /// </summary>
    public partial class TrialExpired : Window
    {
        public TrialExpired()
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
            EnterLicense enterLicenseDialog = new EnterLicense();
            // ShowDialog blocks until EnterLicense closes; nothing checks whether a key was saved,
            // so this window is not closed afterwards.
            enterLicenseDialog.ShowDialog();
        }
    }

    /// <summary>
    /// Interaction logic for TrialAboutToExpire.xaml
    /// </summary>
    public partial class TrialAboutToExpire : Window
    {
        public TrialAboutToExpire()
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
            EnterLicense enterLicenseDialog = new EnterLicense();
            enterLicenseDialog.ShowDialog();
        }
    }
}
