/*
 * Same as Welcome but without the license-entry button: it shows the greeting and, on OK, writes
 * the ShowWelcome preference before closing.
 */
using System.Windows;
using System.Windows.Controls;

using NGBridge;

namespace VTUIHelper
{
    /// <summary>
    /// Interaction logic for WelcomeWithLicense.xaml
    /// </summary>
    public partial class WelcomeWithLicense : Window
    {
        private ProductData m_productData;

        public WelcomeWithLicense(ProductData _productData)
        {
            InitializeComponent();
            m_productData = _productData;
            // Set after InitializeComponent because textBlock1 exists only once the XAML has been
            // loaded.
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
            Microsoft.Win32.RegistryKey hk = root.OpenSubKey(keyPath, true);
            if (hk == null)
                hk = root.CreateSubKey(keyPath);

            if (hk != null)
            {
                // Checking DontShowWelcome stores false as a DWORD; hk is closed right after,
                // which releases the registry handle.
                hk.SetValue("ShowWelcome", !DontShowWelcome.IsChecked, Microsoft.Win32.RegistryValueKind.DWord);
                hk.Close();
            }

            Close();
        }
    }
}
