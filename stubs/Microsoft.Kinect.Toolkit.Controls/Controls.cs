// Stand-in for the Kinect toolkit's WPF controls (assembly and namespace
// Microsoft.Kinect.Toolkit.Controls), which NuGet does not serve here. Hand pointers come from a
// sensor, and none is ever connected: a press of the left mouse button stands for a gripping hand.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/kinect/2013", "Microsoft.Kinect.Toolkit.Controls")]

namespace Microsoft.Kinect.Toolkit.Controls
{
    /// <summary>
    /// The area in which a sensor's hand pointers act on the controls.
    /// </summary>
    public class KinectRegion : ContentControl
    {
        public static readonly DependencyProperty KinectSensorProperty =
            DependencyProperty.Register("KinectSensor", typeof(KinectSensor), typeof(KinectRegion));

        /// <summary>
        /// Whether the hand cursor is drawn. This stand-in draws none.
        /// </summary>
        public bool IsCursorVisible { get; set; }
    }

    /// <summary>
    /// A button that a hand pointer presses.
    /// </summary>
    public class KinectTileButton : Button
    {
    }

    /// <summary>
    /// A scroll viewer that a gripping hand drags.
    /// </summary>
    public class KinectScrollViewer : ScrollViewer
    {
        /// <summary>
        /// A hand grips the scroller: raised on a left mouse button press over it.
        /// </summary>
        public event EventHandler HandPointerCaptured;

        /// <summary>
        /// The hand lets go: raised when the left mouse button is released over it.
        /// </summary>
        public event EventHandler HandPointerLostCapture;

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (HandPointerCaptured != null)
                HandPointerCaptured(this, EventArgs.Empty);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (HandPointerLostCapture != null)
                HandPointerLostCapture(this, EventArgs.Empty);
        }
    }
}
