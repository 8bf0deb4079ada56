using System.Windows;
using System.Windows.Controls;

namespace DataPageStats
{
    /// <summary>
    /// Interaction logic for StatusWindow.xaml
    /// </summary>
    public partial class StatusWindow : Window
    {
        /// <summary>
        /// This window only loads its XAML, which defines no content.
        /// </summary>
        public StatusWindow()
        {
            InitializeComponent();
        }
    }
}
