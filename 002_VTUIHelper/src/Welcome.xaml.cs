/*
 * Welcome window for the product described by ProductData, greeting the user with the
 * application's full name. OK stores the inverse of the DontShowWelcome box as the ShowWelcome
 * value under the product's key in HKEY_CURRENT_USER, then closes. A second button opens
 * EnterLicense modally.
 */
using System.Windows;
using System.Windows.Controls;
using NGBridge;

namespace VTUIHelper
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : Window
    {
        private ProductData m_productData;

        public Welcome(ProductData _productData)
        {
            InitializeComponent();
            m_productData = _productData;
            textBlock1.Text = "We hope you enjoy vi/vim editing in " + m_productData.FullAppName() + "!";
        }

        private void Hyperlink_RequestNavigate(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.editor-addin.example");
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            string keyPath = m_productData.RegistryKey();
            Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.CurrentUser;
            // The key is opened writable because SetValue follows, and it is created if missing;
            // if even creation yields null, the write is skipped but the window still closes.
            Microsoft.Win32.RegistryKey hk = root.OpenSubKey(keyPath, true);
            if (hk == null)
                hk = root.CreateSubKey(keyPath);

            if (hk != null)
            {
                hk.SetValue("ShowWelcome", !DontShowWelcome.IsChecked, Microsoft.Win32.RegistryValueKind.DWord);
                hk.Close();
            }

            Close();
        }

        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            EnterLicense enterLicenseDialog = new EnterLicense();
            enterLicenseDialog.ShowDialog();
        }
    }
}
