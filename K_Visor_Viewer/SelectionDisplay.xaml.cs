/*
 * Full-size button showing the given image; a click removes the control from its parent panel,
 * setting the panel's Tag to "1" first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K_Visor_Viewer
{
    public partial class SelectionDisplay : UserControl
    {
        public SelectionDisplay(ImageBrush background)
        {
            InitializeComponent();

            bigButton.Background = background;
        }

        private void bigButton_Click(object sender, RoutedEventArgs e)
        {
            // Parent must be a Panel, or the cast throws.
            var parent = (Panel) Parent;
            parent.Tag = "1";
            parent.Children.Remove(this);
        }
    }
}
