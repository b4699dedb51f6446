/*
 * Modal dialog that lets the user pick one of five answers (Yes, No, All, Quit or Last) and
 * returns it in DlgRet. Every button sets DialogResult to true, so the caller tells the answers
 * apart only through DlgRet. If the window is closed without a button, ShowDialog returns false
 * and DlgRet keeps its default, Yes.
 */
using System.Windows;
using System.Windows.Controls;

namespace VTUIHelper
{
    public partial class SubstConfirmationDlg : Window
    {
        public Rect ParentRect = Rect.Empty;
        public RetValue DlgRet;
        public enum RetValue { Yes, No, All, Quit, Last };
        public SubstConfirmationDlg()
        {
            InitializeComponent();
        }

        private void btYes_Click(object sender, RoutedEventArgs e)
        {
            DlgRet = RetValue.Yes;
            DialogResult = true;
            Close();
        }

        private void btNo_Click(object sender, RoutedEventArgs e)
        {
            DlgRet = RetValue.No;
            DialogResult = true;
            Close();
        }

        private void btAll_Click(object sender, RoutedEventArgs e)
        {
            DlgRet = RetValue.All;
            DialogResult = true;
            Close();
        }

        private void btQuit_Click(object sender, RoutedEventArgs e)
        {
            DlgRet = RetValue.Quit;
            DialogResult = true;
            Close();
        }

        private void btLast_Click(object sender, RoutedEventArgs e)
        {
            DlgRet = RetValue.Last;
            DialogResult = true;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!ParentRect.IsEmpty)
            {
                // Aligns the dialog to the parent's bottom edge and centres it horizontally: with
                // Left 100, Width 800 and Bottom 600 and a 400x150 dialog, Top is 450 and Left is
                // 300.
                Top  = ParentRect.Bottom - this.Height;
                Left = ParentRect.Left + (ParentRect.Width - this.Width) / 2;
            }

        }

    }
}
