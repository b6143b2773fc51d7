/*
 * Lets WPF animations drive a ScrollViewer's horizontal position: the viewer's offset can't be
 * animated directly, so an animation targets ScrollOffset and its change callback passes each
 * value to ScrollToHorizontalOffset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace K_Visor_Viewer.ImageGallery
{
    class ScrollBarAnimater : UIElement
    {
        private ScrollViewer _scrollViewer;

        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }

        public static readonly DependencyProperty ScrollOffsetProperty =
                DependencyProperty.Register("ScrollOffset", typeof(double), typeof(ScrollBarAnimater),
                new FrameworkPropertyMetadata(0.0, OnScrollOffsetChanged));

        private static void OnScrollOffsetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var controller = obj as ScrollBarAnimater;
            if (controller != null) controller._scrollViewer.ScrollToHorizontalOffset(controller.ScrollOffset);
        }

        public ScrollBarAnimater(ScrollViewer scrollViewer)
        {
            _scrollViewer = scrollViewer;
        }

        /// <summary>
        /// Replaces any animation already running on ScrollOffset, since BeginAnimation uses the
        /// default SnapshotAndReplace handoff.
        /// </summary>
        public void BeginHorizontalScrollAnimation(DoubleAnimation animation)
        {
            BeginAnimation(ScrollOffsetProperty, animation);
        } 
    }
}
