/*
 * Full-screen Kinect viewer for one media node of the categories XML: a video when the node's type
 * child is "1", otherwise a horizontal strip of images. The window is a singleton, built only
 * after Instantiate has supplied the sensor chooser, idle timer, popup language and hint flag.
 * ShowViewer binds the region to the sensor and displays the node. In idle mode it also collects
 * all partner nodes with content and chains through them whenever a video or slideshow ends.
 * Skeleton frames track visitors, restart the idle timer and drive a two-hand stretch gesture that
 * opens the current image in a zoom view scaled between 1 and 3. CloseViewer undoes the bindings
 * and reports back to the main window.
 */
namespace K_Visor_Viewer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using Microsoft.Kinect;
    using System.Windows.Interop;
    using Microsoft.Kinect.Toolkit;
    using Microsoft.Kinect.Toolkit.Controls;
    using K_Visor_Libs;
    using K_Visor_Viewer.HelpPopup;
    using System.Windows.Controls;
    using System.Timers;
    using System.Windows.Media.Imaging;
    using System.IO;
    using K_Visor_Viewer.ImageGallery;

    /// <summary>
    /// ViewerWindow logic
    /// </summary>
    public partial class ViewerWindow
    {
        /// <summary>
        /// -1 means no earlier frame has been measured yet. After the first tracked image-mode
        /// frame it holds the previous frame's hand spread and is never set back to -1.
        /// </summary>
        private double _lastHandDiff = -1;

        /// <summary>
        /// The values equal the type strings "1" and "2" that SetNode and the frame handler compare
        /// the node's type child against.
        /// </summary>
        public enum MediaMode
        {
            Movie = 1,
            ImageSlides = 2
        }

        /// <summary>
        /// Set at the end of each tracked image-mode frame to whether that hand is above its elbow.
        /// The gesture check therefore reads the previous frame's values.
        /// </summary>
        private bool _leftOn, _rightOn;
        private double _diff;
        /// <summary>
        /// Filled once by ShowViewer in idle mode; VPlayerMediaEnded picks the next node from this
        /// list.
        /// </summary>
        private List<XmlNode> _nodesIdle;
        private bool _idleMode;
        /// <summary>
        /// The node on screen. Its third child holds the type and its fourth the content, either a
        /// video file name or ';'-separated image names.
        /// </summary>
        private XmlNode _node;
        private SlideGallery _slideGallery;
        /// <summary>
        /// Both fractions are set back to 0 whenever the zoom is undone.
        /// </summary>
        private double _RelScrollX, _RelScrollY; //Relative portion that should be scrolled to of the whole image, defines the zoom position

        public static KinectSensorChooser SensorChooser;
        public static Timer IdleTimer;

        public static Language LanguagePopups = K_Visor_Libs.Language.Undefined;
        /// <summary>
        /// -1 marks the flag as unset. A value of 1 lets a returning visitor restart the tutorial.
        /// </summary>
        public static int Hints = -1;
        private int _visitorState;
        private readonly XmlDocument _languageViewerData;

        #region singleton implementation

        /// <summary>
        /// Becomes true after the first successful read of Instance; nothing shown ever resets it.
        /// </summary>
        public static bool GetState()   
        {
            return (_instance != null);
        }

        private static ViewerWindow _instance;

        /// <summary>
        /// Lazily creates the window on first access; later reads return the same object.
        /// LanguagePopups is only read by the constructor, so a later Instantiate call changes the
        /// sensor, timer and hints the window uses but not its loaded language texts.
        /// </summary>
        public static ViewerWindow Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                // Undefined and -1 are the unset markers, so the window cannot be built before
                // Instantiate has stored all four values.
                if (SensorChooser == null || IdleTimer == null || LanguagePopups == K_Visor_Libs.Language.Undefined || Hints == -1)
                    throw new Exception("Call 'Instantiate' method first");

                _instance = new ViewerWindow();

                return _instance;
            }
        }

        /// <summary>
        /// Only stores the values; it does not create the window.
        /// </summary>
        public static void Instantiate(KinectSensorChooser sensorChooser, Timer idleTimer, Language languagePopups, int hints)
        {
            SensorChooser = sensorChooser;
            IdleTimer = idleTimer;
            LanguagePopups = languagePopups;
            Hints = hints;
        }

        #endregion

        private ViewerWindow()
        {
            // The tag names this window as the viewer tutorial screen for the help popup code.
            Tag = HelpPopupController.TutorialScreen.Viewer;
            InitializeComponent();

            CloseViewerButton.Click += (sender, args) => CloseViewer();
            Loaded += OnLoaded;

            VPlayer.MediaEnded += VPlayerMediaEnded;

            // The zoom image starts at exactly one work area, the same size as each image tile.
            zoomI.Width = SystemParameters.WorkArea.Width;
            zoomI.Height = SystemParameters.WorkArea.Height;

            // The language document goes into the "Lang" XmlDataProvider resource with XPath
            // "App", so XAML bindings resolve against that element. It is kept in a field for the
            // "NoContent" text.
            _languageViewerData = WorkWithXml.GetLanguageXmlDocument(KVisorAppType.Viewer, LanguagePopups);
            var lang = (XmlDataProvider)FindResource("Lang");
            lang.Document = _languageViewerData;
            lang.XPath = "App";

        }

        /// <summary>
        /// Binds viewer to window and shows the viewer
        /// </summary>
        /// <param name="node">XmlNode with media</param>  
        /// <param name="idleMode">idleMode: true -> chains on end, false -> return back on end</param>   
        public void ShowViewer(XmlNode node, bool idleMode)
        {
            // Rebound on every show because CloseViewer clears this binding.
            BindingOperations.SetBinding(MainKinectRegion, KinectRegion.KinectSensorProperty, new Binding("Kinect") { Source = SensorChooser });

            Show();

            _node = node;
            _idleMode = idleMode;

            // _node is assigned before this call because GetNodes, called next in idle mode, walks
            // _node's owner document.
            SetNode(node);

            //Get nodes only once for speedup and to save space
            //Not really a problem cause viewer in idle mode shows just a few images
            //or shows same partner in endless chain
            if (_idleMode)
                _nodesIdle = GetNodes();
            // Tutorial popups left unfinished for the viewer screen continue where they stopped.
            TutorialPopupMap.Instance.ResumeUnfinishedPopups(HelpPopupController.TutorialScreen.Viewer);
        }

        /// <summary>
        /// Unbind viewer from window and close it
        /// </summary>
        public void CloseViewer()
        {
            //Unbind from sensor
            BindingOperations.ClearBinding(MainKinectRegion, KinectRegion.KinectSensorProperty);
            // Kinect is null when no sensor is available, so the frame handler is only detached
            // when a sensor exists.
            if(SensorChooser.Kinect != null)
                SensorChooser.Kinect.SkeletonFrameReady -= NuiSkeletonFrameReady;

            // Clearing the source before stopping drops the media so the next video starts from a
            // fresh source.
            VPlayer.Source = null;
            VPlayer.Stop();
            // An idle slideshow left running would keep sliding and close the viewer at its end.
            if (_slideGallery != null)
                _slideGallery.StopSlide();

            Hide();
            // A non-null zoom source means the zoom view is open. It is reset so the next show
            // starts unzoomed, on the default grid, with the hand cursor back.
            if (zoomI.Source != null)
            {
                imageScale.ScaleX = 1;
                imageScale.ScaleY = 1;

                _RelScrollX = 0;
                _RelScrollY = 0;

                zoomI.Source = null;

                defaultGrid.Visibility = Visibility.Visible;
                zoomGrid.Visibility = Visibility.Collapsed;
                MainKinectRegion.IsCursorVisible = true;
            }

            ((MainWindow)Application.Current.MainWindow).VideoClosed();
        }

        /// <summary>
        /// Called on every frame with a tracked skeleton. Stop followed by Start restarts the idle
        /// countdown, so it only fires after the visitor has been gone for a full interval. A
        /// visitor appearing during idle playback ends idle mode and closes the viewer.
        /// </summary>
        public void SetIdleTimerStateOff()
        {
            // An interval of 100 (within 0.1) is treated as a special value for which the timer is
            // left alone, both here and in the frame handler.
            if (Math.Abs(IdleTimer.Interval - 100) > 0.1)
            {
                IdleTimer.Stop();
                IdleTimer.Start();
            }

            if (_idleMode)
            {
                _idleMode = false;
                CloseViewer();
            }
        }

        #region handlerSlideGallery
        /// <summary>
        /// Sends the end of an idle slideshow down the same path as the end of a video, which picks
        /// the next idle node.
        /// </summary>
        private void SlideGalleryOnLastPictureSlided(object sender, EventArgs eventArgs)
        {
            VPlayerMediaEnded(null, null);
        }
        #endregion

        #region eventhandler

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Alpha 150 of 255 gives a partly transparent black overlay behind the hints.
            HelpPopupController.Instance.DarkenBackgroundWhenHintWereShown(this, new SolidColorBrush(Color.FromArgb(150, 0, 0, 0)));
        }

        #endregion

        /// <summary>
        /// Fallback when the media cannot be shown. Both players are hidden and the close button
        /// becomes a full-screen message with the language's "NoContent" text; pressing it closes
        /// the viewer.
        /// </summary>
        private void ShowCloseViewerButton()
        {
            VPlayer.Visibility = Visibility.Collapsed;
            ImageScrollViewer.Visibility = Visibility.Collapsed;
            CloseViewerButton.Background = new SolidColorBrush(Color.FromRgb(157, 119, 165));
            CloseViewerButton.Foreground = Brushes.White;
            CloseViewerButton.Content = WorkWithXml.GetNodeFromLanguageData("NoContent", _languageViewerData);
            CloseViewerButton.FontFamily = new FontFamily("Arial");
            CloseViewerButton.FontSize = 32;
            CloseViewerButton.Width = SystemParameters.WorkArea.Width;
            CloseViewerButton.Height = SystemParameters.WorkArea.Height;
            CloseViewerButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Collects every partner node whose fourth child (its content) is non-empty. The walk goes
        /// through the document's second child, then each category's sixth child. These positions
        /// are fixed, so a reordered XML layout returns the wrong nodes. The list is empty when the
        /// node has no owner document.
        /// </summary>
        private List<XmlNode> GetNodes()
        {
            var res = new List<XmlNode>();

            //Only create nodes if current document is set
            if (_node.OwnerDocument != null)
            {
                foreach (XmlNode currentCategory in _node.OwnerDocument.ChildNodes[1].ChildNodes)
                    foreach (XmlNode node in currentCategory.ChildNodes[5].ChildNodes) //childnodes with partners
                         if (!node.ChildNodes[3].InnerXml.Equals(""))
                             res.Add(node);
                            
            }

            return res;
        }

        /// <summary>
        /// Shows one node and is called again for each node chained in idle mode. The skeleton
        /// handler is detached before it is attached so that repeated calls never subscribe it
        /// twice.
        /// </summary>
        private void SetNode(XmlNode node)
        {
            //Bind to current sensor
            if (SensorChooser.Kinect != null)
            {
                SensorChooser.Kinect.SkeletonFrameReady -= NuiSkeletonFrameReady;
                SensorChooser.Kinect.SkeletonFrameReady += NuiSkeletonFrameReady;
            }

            // A new gallery is built for each node.
            _slideGallery = new SlideGallery(ImageScrollViewer);

            var nodeContent = node.ChildNodes[3].InnerXml;
            var nodeType = node.ChildNodes[2].InnerXml;
            _node = node;

            //VIDEO
            if (nodeType.Equals("1"))
            {
                ImageScrollViewer.Visibility = Visibility.Collapsed;
                CloseViewerButton.Visibility = Visibility.Visible;
                VPlayer.Visibility = Visibility.Visible;

                // Making the button 500 units larger than the work area lets it cover the whole
                // screen, so a press anywhere over the video closes the viewer.
                CloseViewerButton.Width = SystemParameters.WorkArea.Width + 500;
                CloseViewerButton.Height = SystemParameters.WorkArea.Height + 500;

                try
                {
                    // Content without ":\" is treated as a file name in the "Video" folder beside
                    // the executable; for example "clip.wmv" becomes "<exe
                    // folder>\Video\clip.wmv".
                    if (!nodeContent.Contains(":\\"))
                        nodeContent = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Video") + "\\" + nodeContent;

                    //Only display media when file exists
                    if (File.Exists(nodeContent))
                    {
                        // The source is set between BeginInit and EndInit, and Play then starts
                        // it.
                        VPlayer.BeginInit();
                        VPlayer.Source = new Uri(nodeContent, UriKind.RelativeOrAbsolute);
                        VPlayer.EndInit();
                        VPlayer.Play();

                        CloseViewerButton.Width = SystemParameters.WorkArea.Width + 500;
                        CloseViewerButton.Height = SystemParameters.WorkArea.Height + 500;
                    }
                    else
                        ShowCloseViewerButton();
                }
                catch (Exception)
                {
                    ShowCloseViewerButton();
                }
            }
                //IMAGES
            else
            {
                VPlayer.Visibility = Visibility.Collapsed;
                CloseViewerButton.Visibility = Visibility.Collapsed;
                ImageScrollViewer.Visibility = Visibility.Visible;

                // Old tiles are removed and the strip is scrolled back to its first tile.
                ImageListBox.Items.Clear();
                ImageScrollViewer.ScrollToLeftEnd();

                if (!nodeContent.Equals(""))
                {
                    // Each ';'-separated entry becomes one tile. A tile is added even when its
                    // image fails to load, so tile positions stay equal to the split indices the
                    // zoom code looks up.
                    var imageNames = nodeContent.Split(';');

                    foreach (var imageName in imageNames)
                    {
                        // Every tile is one work area wide, which GetScrollItemNum relies on to
                        // turn a scroll offset into a tile index.
                        var currentImage = new KinectTileButton
                        {
                            Style = FindResource("KinectButtonStyle") as Style,
                            Height = SystemParameters.WorkArea.Height,
                            Width = SystemParameters.WorkArea.Width
                        };
                        currentImage.Click += (sender, args) => CloseViewer();

                        try
                        {
                            var imgPath = imageName;

                            //Check if node has absolute path
                            if (!imageName.Contains(":\\"))
                                imgPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Image") + "\\" + imageName;

                            currentImage.Background = new ImageBrush
                                {
                                    ImageSource = new BitmapImage(new Uri(imgPath)),
                                    Stretch = Stretch.Uniform
                                };
                        }
                        catch
                        {
                        }

                        ImageListBox.Items.Add(currentImage);
                    }
                }

                // In idle mode the gallery slides by itself and raises LastPictureSlided at the
                // end to chain the next node. The early return skips the second
                // ScrollViewerOnLoaded call below.
                if (_idleMode)
                {
                    _slideGallery.ScrollViewerOnLoaded();
                    _slideGallery.LastPictureSlided += SlideGalleryOnLastPictureSlided;
                    _slideGallery.StartSlide(3);
                    return;
                }
            }

            // Reached by videos and by image strips outside idle mode.
            _slideGallery.ScrollViewerOnLoaded();
        }

        
        /// <summary>
        /// Event, handles video end and selects a new video depending on the IdleModeType(mode) of the attached document
        /// </summary>
        /// <param name="sender">null</param>
        /// <param name="e">null</param>
        private void VPlayerMediaEnded(object sender, RoutedEventArgs e)
        {
            // Outside idle mode the end of the media simply closes the viewer.
            if (!_idleMode)
                CloseViewer();
            else
            {
                // IndexOf gives -1 when the current node is not in the idle list, so in-order
                // chaining then starts at index 0.
                var currentIndex = _nodesIdle.IndexOf(_node);

                // Without an owner document or attributes nothing is chained, and the current node
                // stays on screen.
                if (_node.OwnerDocument != null
                    && _node.OwnerDocument.ChildNodes[1].Attributes != null)
                {
                    int newIndex;
                    // The chaining mode is the fourteenth attribute of the document's second
                    // child. If parsing fails, newIndex stays 0 and the in-order branch is used.
                    int.TryParse(_node.OwnerDocument.ChildNodes[1].Attributes[13].Value, out newIndex);

                    if (newIndex == 1) // Random
                    {
                        var r = new Random();
                        int proposedIndex;
                        do
                        {
                            proposedIndex = r.Next(0, _nodesIdle.Count);
                        } while (proposedIndex == currentIndex && _nodesIdle.Count > 1);

                        currentIndex = proposedIndex;
                    }
                    else //In order and NextInOrderFullScreen
                    {
                        currentIndex++;
                        // The index wraps: with 4 nodes and the current at index 3, it becomes 4,
                        // which equals Count, so it wraps to 0.
                        if (currentIndex == _nodesIdle.Count)
                            currentIndex = 0;
                    }

                    SetNode(_nodesIdle[currentIndex]);
                }
            }
        }

        /// <summary>
        /// Runs for every skeleton frame of the bound sensor. It handles visitor presence for the
        /// idle timer and tutorial, and in image mode the stretch-to-zoom gesture.
        /// </summary>
        private void NuiSkeletonFrameReady(object sender, SkeletonFrameReadyEventArgs e)
        {
            SkeletonFrame skeletonFrame = e.OpenSkeletonFrame();
            // OpenSkeletonFrame returns null when the frame is no longer available, so that frame
            // is skipped.
            if (skeletonFrame == null)
                return;

            var nodeType = _node.ChildNodes[2].InnerXml;

            var allSkeletons = new Skeleton[skeletonFrame.SkeletonArrayLength];
            skeletonFrame.CopySkeletonDataTo(allSkeletons);
            // The frame is disposed as soon as its data is copied, so the sensor can reuse it.
            skeletonFrame.Dispose();

            // Only the first tracked skeleton is used; any other visitor is ignored.
            var primarySkeleton = allSkeletons.FirstOrDefault(s => s.TrackingState == SkeletonTrackingState.Tracked);
            if (primarySkeleton != null)
            {
                // _visitorState: 0 means no visitor seen yet, 1 means a visitor is present, 2 means
                // the visitor left. The tutorial starts again only when a visitor returns after
                // leaving.
                if (_visitorState == 0)
                    _visitorState = 1;

                // A frame with no tracked skeleton sets state 2 even before anyone was seen. With
                // hints on, the first visitor after such a frame therefore also starts the
                // tutorial.
                if (Hints == 1 && _visitorState == 2)
                {
                    TutorialPopupMap.Instance.StartTutorial(HelpPopupController.TutorialScreen.Viewer, TutorialPopupMap.HelpMode.Once, 2, true);
                    _visitorState = 1;
                }
                // If this ends idle mode, CloseViewer runs and detaches this handler, but the rest
                // of the current frame still executes.
                SetIdleTimerStateOff();

                //Image mode only!
                if (!nodeType.Equals("2"))
                    return;

                if (SkeletonTrackingState.Tracked == primarySkeleton.TrackingState)
                {
                    // Get right elbow, right hand, right hip
                    Joint jointRightElbow = primarySkeleton.Joints[JointType.ElbowRight];
                    Joint jointRightHand = primarySkeleton.Joints[JointType.HandRight];
                    Joint jointRightHip = primarySkeleton.Joints[JointType.HipRight];

                    // Positions are in a small space of about 164 by 120 units, with Y growing
                    // downward.
                    Point posRightElbow = GetDisplayPosition(jointRightElbow);
                    Point posRightHand = GetDisplayPosition(jointRightHand);
                    Point posRightHip = GetDisplayPosition(jointRightHip);

                    Joint jointLeftElbow = primarySkeleton.Joints[JointType.ElbowLeft];
                    Joint jointLeftHand = primarySkeleton.Joints[JointType.HandLeft];
                    Joint jointLeftHip = primarySkeleton.Joints[JointType.HipLeft];

                    Point posLeftElbow = GetDisplayPosition(jointLeftElbow);
                    Point posLeftHand = GetDisplayPosition(jointLeftHand);
                    Point posLeftHip = GetDisplayPosition(jointLeftHip);

                    // The horizontal spread between the two hands; how much it changes from frame
                    // to frame drives the zoom step.
                    double currentHandDiff = posRightHand.X - posLeftHand.X;
                    double verticalHandHandDiff = posRightHand.Y - posLeftHand.Y;

                    // The gesture holds when both hands were above their elbows on the previous
                    // frame and the two hands are within 4 units in height.
                    if (_leftOn && _rightOn && Math.Abs(verticalHandHandDiff) < 4)
                    {
                        //Only execute streching while unzoomed
                        if (zoomI.Source == null)
                        {
                            // The tile under the current scroll offset decides which ';'-separated
                            // image is zoomed.
                            var currentScrollIndex = GetScrollItemNum();

                            defaultGrid.Visibility = Visibility.Collapsed;
                            zoomGrid.Visibility = Visibility.Visible;
                            var nodes = _node.ChildNodes[3].InnerXml.Split(';');
                            var currentImage = nodes[currentScrollIndex];
                            if (!currentImage.Contains(":\\"))
                                currentImage = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Image") + "\\" + currentImage;

                            try
                            {
                                zoomI.Source = new BitmapImage(new Uri(currentImage));
                            }
                            catch (Exception)
                            {
                            }
                        }

                        zoomImage.Visibility = Visibility.Visible;
                        MainKinectRegion.IsCursorVisible = false;

                        //Skip first time!
                        if (_lastHandDiff != -1)
                        {
                            _diff = currentHandDiff - _lastHandDiff;

                            if (_diff != 0)
                            {
                                // For example, hands moving 10 units further apart give a step of
                                // 0.7, so the scale goes from 1.0 to 1.7. From 2.5 the same step
                                // would give 3.2, which is clamped to 3.
                                double difStep = _diff * 0.07;

                                // The scale is clamped to the range 1 to 3, and X and Y always
                                // stay equal.
                                if (imageScale.ScaleX + difStep < 1)
                                {
                                    imageScale.ScaleX = 1;
                                    imageScale.ScaleY = 1;
                                }
                                else if (imageScale.ScaleX + difStep > 3)
                                {
                                    imageScale.ScaleX = 3;
                                    imageScale.ScaleY = 3;
                                }
                                else
                                {
                                    imageScale.ScaleX += difStep;
                                    imageScale.ScaleY += difStep;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Dropping the gesture only hides the zoom overlay and brings the cursor
                        // back; the zoomed image stays open until the hands go down to the hips.
                        zoomImage.Visibility = Visibility.Collapsed;
                        MainKinectRegion.IsCursorVisible = true;
                    }

                    _rightOn = posRightHand.Y < posRightElbow.Y;
                    _leftOn = posLeftHand.Y < posLeftElbow.Y;

                    // Updated on every frame, even without the gesture, so the first step of a new
                    // gesture compares with the previous frame and not with the end of the last
                    // gesture.
                    _lastHandDiff = currentHandDiff;

                    //Check if hands are in default position, than undo zoom
                    if (!(posLeftHand.Y < posLeftHip.Y) && !(posRightHand.Y < posRightHip.Y))
                    {
                        if (zoomI.Source != null)
                        {
                            imageScale.ScaleX = 1;
                            imageScale.ScaleY = 1;

                            _RelScrollX = 0;
                            _RelScrollY = 0;

                            zoomI.Source = null;

                            defaultGrid.Visibility = Visibility.Visible;
                            zoomGrid.Visibility = Visibility.Collapsed;
                        }
                    }
                }

            }
            else
            {
                // When no one is tracked, the zoom closes the same way as in CloseViewer.
                if (zoomI.Source != null)
                {
                    imageScale.ScaleX = 1;
                    imageScale.ScaleY = 1;

                    _RelScrollX = 0;
                    _RelScrollY = 0;

                    zoomI.Source = null;

                    defaultGrid.Visibility = Visibility.Visible;
                    zoomGrid.Visibility = Visibility.Collapsed;
                    MainKinectRegion.IsCursorVisible = true;
                }

                _visitorState = 2;
                //Start timer
                if (Math.Abs(IdleTimer.Interval - 100) > 0.1 && !_idleMode)
                    IdleTimer.Start();
            }
        }

        /// <summary>
        /// Each tile is one work-area width, so the offset divided by that width and truncated
        /// gives the tile index. With a width of 1920, an offset of 3840 gives 2, and 2500 gives 1.
        /// </summary>
        private int GetScrollItemNum()
        {
            var offsetX = ImageScrollViewer.HorizontalOffset;
            var itemWidth = SystemParameters.WorkArea.Width;
            return (int)(offsetX / itemWidth);
        }

        /// <summary>
        /// Maps a joint to skeleton display space. The joint is mapped to a 320x240 depth point,
        /// then to the colour stream's point, then scaled from 640x480 down to 164x120. For
        /// example, colour (100, 100) gives X = (int)25.625 = 25 and Y = 12000 / 480 = 25. It needs
        /// a connected sensor and is only called from the frame handler of that sensor.
        /// </summary>
        private Point GetDisplayPosition(Joint joint)
        {
            DepthImagePoint depthPoint = SensorChooser.Kinect.MapSkeletonPointToDepth(joint.Position, DepthImageFormat.Resolution320x240Fps30);
            ColorImagePoint colorPoint = SensorChooser.Kinect.CoordinateMapper.MapDepthPointToColorPoint(SensorChooser.Kinect.DepthStream.Format, depthPoint, SensorChooser.Kinect.ColorStream.Format);

            // map back to skeleton.Width & skeleton.Height
            return new Point((int)(164 * colorPoint.X / 640.0), 120 * colorPoint.Y / 480);
        }

        /// <summary>
        /// Keyboard counterpart of the gesture: Home opens the zoom on the current tile.
        /// </summary>
        private void zoomGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Home)
            {
                if (zoomI.Source == null)
                {
                    var currentScrollIndex = GetScrollItemNum();

                    defaultGrid.Visibility = Visibility.Collapsed;
                    zoomGrid.Visibility = Visibility.Visible;
                    var nodes = _node.ChildNodes[3].InnerXml.Split(';');
                    var currentImage = nodes[currentScrollIndex];
                    if (!currentImage.Contains(":\\"))
                        currentImage = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Image") + "\\" + currentImage;

                    try
                    {
                        zoomI.Source = new BitmapImage(new Uri(currentImage));
                    }
                    catch (Exception)
                    {
                    }

                    zoomImage.Visibility = Visibility.Visible;
                    MainKinectRegion.IsCursorVisible = false;
                }
            }

            //Testing purposes
            if (e.Key == Key.Insert)
            {
                imageScale.ScaleX += 0.1;
                imageScale.ScaleY += 0.1;
            }

            if (e.Key == Key.Delete)
            {
                imageScale.ScaleX -= 0.1;
                imageScale.ScaleY -= 0.1;
            }
        }

        /// <summary>
        /// Keeps the zoom centred on the same relative point while the scale changes. When the
        /// extent changes, the offset becomes the relative point times the new extent minus half
        /// the viewport, floored at 0; with 0.5, an extent of 3840 and a viewport of 1920 that
        /// gives 960. When the extent has not changed, the scroll came from the viewer, so the
        /// relative point is recomputed as the viewport centre divided by the extent.
        /// </summary>
        private void zoomScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.ExtentHeightChange != 0 || e.ExtentWidthChange != 0)
            {
                zoomScrollViewer.ScrollToHorizontalOffset(Math.Max(_RelScrollX * e.ExtentWidth - 0.5 * e.ViewportWidth, 0));
                zoomScrollViewer.ScrollToVerticalOffset(Math.Max(_RelScrollY * e.ExtentHeight - 0.5 * e.ViewportHeight, 0));

                // When the extent grows or shrinks by exactly one work-area width or height, the
                // relative point is recomputed against the size of that change instead of the
                // whole extent.
                if (e.ExtentWidthChange == SystemParameters.WorkArea.Width || e.ExtentHeightChange == SystemParameters.WorkArea.Height)
                {
                    if(e.ExtentWidthChange > 0)
                        _RelScrollX = (e.HorizontalOffset + 0.5 * e.ViewportWidth) / e.ExtentWidthChange;
                    if(e.ExtentHeightChange > 0)
                        _RelScrollY = (e.VerticalOffset + 0.5 * e.ViewportHeight) / e.ExtentHeightChange;
                }
            }
            else
            {
                if(e.ExtentWidth > 0)
                    _RelScrollX = (e.HorizontalOffset + 0.5 * e.ViewportWidth) / e.ExtentWidth;
                if(e.ExtentHeight > 0)
                    _RelScrollY = (e.VerticalOffset + 0.5 * e.ViewportHeight) / e.ExtentHeight;
            }
        }

        /// <summary>
        /// Escape only acts while this window is active. It closes the viewer and hands focus back
        /// to the main window.
        /// </summary>
        private void Video_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && this.IsActive)
            {
                CloseViewer();
                Application.Current.MainWindow.Activate();
            }
        }

    }
}
