// Stand-in for the Kinect for Windows SDK 1.x device library (namespace Microsoft.Kinect), which
// NuGet does not serve here. It holds only the types and members that the viewer calls. A device is
// not rebuilt: no KinectSensor is ever created, because KinectSensorChooser finds none.
using System;

namespace Microsoft.Kinect
{
    /// <summary>
    /// A Kinect sensor. Only a connected device would create one; this stand-in never does.
    /// </summary>
    public class KinectSensor
    {
        private KinectSensor()
        {
            SkeletonStream = new SkeletonStream();
            DepthStream = new DepthImageStream();
            ColorStream = new ColorImageStream();
            CoordinateMapper = new CoordinateMapper();
        }

#pragma warning disable 67 // only a connected sensor raises it
        public event EventHandler<SkeletonFrameReadyEventArgs> SkeletonFrameReady;
#pragma warning restore 67

        public SkeletonStream SkeletonStream { get; private set; }
        public DepthImageStream DepthStream { get; private set; }
        public ColorImageStream ColorStream { get; private set; }
        public CoordinateMapper CoordinateMapper { get; private set; }

        public DepthImagePoint MapSkeletonPointToDepth(SkeletonPoint skeletonPoint, DepthImageFormat depthImageFormat)
        {
            // Always throws here; the SDK's sensor maps the skeleton point to a point in the depth
            // image.
            throw new NotSupportedException("No Kinect sensor is connected");
        }
    }

    /// <summary>
    /// Maps between the sensor's image spaces; only a connected device can.
    /// </summary>
    public class CoordinateMapper
    {
        internal CoordinateMapper()
        {
        }

        public ColorImagePoint MapDepthPointToColorPoint(DepthImageFormat depthImageFormat, DepthImagePoint depthImagePoint, ColorImageFormat colorImageFormat)
        {
            throw new NotSupportedException("No Kinect sensor is connected");
        }
    }

    public class SkeletonStream
    {
        internal SkeletonStream()
        {
        }

        /// <summary>
        /// Does nothing here; in the SDK this turns on skeleton tracking, without which frames
        /// carry no skeletons.
        /// </summary>
        public void Enable()
        {
        }
    }

    public class DepthImageStream
    {
        internal DepthImageStream()
        {
        }

        public DepthImageFormat Format { get; private set; }

        public void Enable(DepthImageFormat format)
        {
            Format = format;
        }
    }

    public class ColorImageStream
    {
        internal ColorImageStream()
        {
        }

        public ColorImageFormat Format { get; private set; }

        public void Enable(ColorImageFormat format)
        {
            Format = format;
        }
    }

    public enum DepthImageFormat
    {
        Undefined,
        Resolution320x240Fps30
    }

    public enum ColorImageFormat
    {
        Undefined,
        RgbResolution640x480Fps30
    }

    public struct DepthImagePoint
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public struct ColorImagePoint
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class SkeletonFrameReadyEventArgs : EventArgs
    {
        private readonly SkeletonFrame _frame;

        internal SkeletonFrameReadyEventArgs(SkeletonFrame frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// Returns the frame it was given; in the SDK this gives null when the frame is no longer
        /// available.
        /// </summary>
        public SkeletonFrame OpenSkeletonFrame()
        {
            return _frame;
        }
    }

    /// <summary>
    /// The skeletons of one frame.
    /// </summary>
    public class SkeletonFrame : IDisposable
    {
        private readonly Skeleton[] _skeletons;

        internal SkeletonFrame(Skeleton[] skeletons)
        {
            _skeletons = skeletons;
        }

        public int SkeletonArrayLength
        {
            get { return _skeletons.Length; }
        }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            Array.Copy(_skeletons, skeletonData, _skeletons.Length);
        }

        /// <summary>
        /// Releases nothing here; in the SDK disposing a frame frees it for the sensor.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    public enum JointTrackingState
    {
        NotTracked,
        Inferred,
        Tracked
    }

    public enum JointType
    {
        HipCenter,
        Spine,
        ShoulderCenter,
        Head,
        ElbowLeft,
        HandLeft,
        ElbowRight,
        HandRight,
        HipLeft,
        KneeLeft,
        AnkleLeft,
        FootLeft,
        HipRight,
        KneeRight,
        AnkleRight,
        FootRight
    }

    /// <summary>
    /// A point in skeleton space, in meters.
    /// </summary>
    public struct SkeletonPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public struct Joint
    {
        public SkeletonPoint Position { get; set; }
        public JointTrackingState TrackingState { get; set; }
    }

    /// <summary>
    /// One joint for each <see cref="JointType"/>.
    /// </summary>
    public class JointCollection
    {
        private readonly Joint[] _joints = new Joint[Enum.GetValues(typeof(JointType)).Length];

        public Joint this[JointType jointType]
        {
            get { return _joints[(int)jointType]; }
            set { _joints[(int)jointType] = value; }
        }
    }

    public class Skeleton
    {
        public Skeleton()
        {
            Joints = new JointCollection();
        }

        public SkeletonTrackingState TrackingState { get; set; }
        public JointCollection Joints { get; private set; }
    }
}
