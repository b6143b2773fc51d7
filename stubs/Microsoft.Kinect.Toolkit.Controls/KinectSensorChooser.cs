// Stand-in for the Kinect toolkit's KinectSensorChooser (namespace Microsoft.Kinect.Toolkit), which
// NuGet does not serve here. No sensor is ever found, so Kinect stays null.
namespace Microsoft.Kinect.Toolkit
{
    /// <summary>
    /// Picks the Kinect sensor that the program uses.
    /// </summary>
    public class KinectSensorChooser
    {
        /// <summary>
        /// The chosen sensor, or null while none is connected.
        /// </summary>
        public KinectSensor Kinect { get; private set; }

        /// <summary>
        /// Starts looking for a sensor. This stand-in has none to find.
        /// </summary>
        public void Start()
        {
        }
    }
}
