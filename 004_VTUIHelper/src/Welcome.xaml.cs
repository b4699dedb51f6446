/*
 * A first-run welcome window whose greeting depends on the product passed in. OK stores a
 * ShowWelcome flag under the product's key in the current user's registry hive, then closes the
 * window. The link opens a fixed web page, and the license button shows the license dialog
 * modally.
 */
#pragma warning disable 1591

namespace VTUIHelper {
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using Microsoft.Win32;

    
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Kept so ButtonOk_Click can look up this product's registry key path.
        /// </summary>
        private NGBridge.EProduct m_product;

        public Welcome(NGBridge.EProduct _product) {
            InitializeComponent();
            m_product = _product;
            switch (_product) {
            case NGBridge.EProduct.ViEmuSQL:
                textBlock1.Text = "We hope you enjoy vi/vim editing in SQL Server!";
                break;
            case NGBridge.EProduct.ViEmuVS:
            default:
                textBlock1.Text = "We hope you enjoy vi/vim editing in Visual Studio!";
                break;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RoutedEventArgs e) {
            // Opens the same fixed address whichever hyperlink raised the event.
            Process.Start("http://www.editor-addin.example");
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e) {
            string keyPath = NGBridge.Product.GetRegKeyForProduct(m_product);
            RegistryKey root = Registry.CurrentUser;
            // Opened writable; if the key is missing it is created. If both steps give null, the
            // flag is not written but the window still closes.
            RegistryKey key = root.OpenSubKey(keyPath, true);
            if (key == null) {
                key = root.CreateSubKey(keyPath);
            }
            if (key != null) {
                // Negating the nullable checkbox state gives false when checked and true when
                // unchecked, stored as DWord 0 or 1.
                key.SetValue("ShowWelcome", !DontShowWelcome.IsChecked, RegistryValueKind.DWord);
                key.Close();
            }
            Close();
        }

        /// <summary>
        /// Modal: the welcome window waits for the license dialog to close.
        /// </summary>
        private void ButtonEnterLicenseKey_Click(object sender, RoutedEventArgs e) {
            EnterLicense dialog = new EnterLicense();
            dialog.ShowDialog();
        }
    }
}
