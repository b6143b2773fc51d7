namespace K_Visor_Viewer
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Xml;
    using Microsoft.Kinect;
    using Microsoft.Kinect.Toolkit;
    using Microsoft.Kinect.Toolkit.Controls;
    using K_Visor_Libs;
    using K_Visor_Viewer.HelpPopup;

    /// <summary>
    /// The start window: lists the entries of every category, opens the viewer on one, and runs
    /// idle mode and the tutorial while nobody uses it.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Seconds before the tutorial's first hint.
        /// </summary>
        private const int TUTORIAL_DELAY = 3;

        private readonly KinectSensorChooser _sensorChooser = new KinectSensorChooser();
        private readonly Timer _idleTimer = new Timer();
        private readonly XmlNode _categories;
        private readonly XmlDocument _languageData;
        private readonly int _hints;
        private readonly bool _idleModeOn;
        private bool _skeletonTracked;

        /// <summary>
        /// Reads the settings from the root of the categories file: language, hints (1: show the
        /// tutorial once) and time (seconds without a visitor before idle mode; 0: off).
        /// </summary>
        public MainWindow()
        {
            Tag = HelpPopupController.TutorialScreen.Main;
            InitializeComponent();

            _categories = WorkWithXml.GetCategoriesXmlDocument().ChildNodes[1];
            var language = (K_Visor_Libs.Language)int.Parse(_categories.Attributes["language"].Value);
            _hints = int.Parse(_categories.Attributes["hints"].Value);
            int time = int.Parse(_categories.Attributes["time"].Value);

            _languageData = WorkWithXml.GetLanguageXmlDocument(KVisorAppType.Viewer, language);
            TutorialPopupMap.LanguageData = _languageData;

            // The viewer reads an interval of 100 as "idle mode off" and never starts the timer.
            _idleModeOn = time > 0;
            _idleTimer.Interval = _idleModeOn ? time * 1000 : 100;
            _idleTimer.Elapsed += IdleTimerOnElapsed;

            BindingOperations.SetBinding(MainKinectRegion, KinectRegion.KinectSensorProperty, new Binding("Kinect") { Source = _sensorChooser });
            _sensorChooser.Start();
            if (_sensorChooser.Kinect != null)
            {
                _sensorChooser.Kinect.SkeletonStream.Enable();
                _sensorChooser.Kinect.DepthStream.Enable(DepthImageFormat.Resolution320x240Fps30);
                _sensorChooser.Kinect.ColorStream.Enable(ColorImageFormat.RgbResolution640x480Fps30);
            }

            ViewerWindow.Instantiate(_sensorChooser, _idleTimer, language, _hints);

            ShowEntries();
            EntriesScrollViewer.HandPointerLostCapture += (sender, args) => TutorialPopupMap.Instance.FinishHelpStep(TutorialPopupMap.MapStep.Step2Drag);
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Called by the viewer when it closes: this window is in front again.
        /// </summary>
        public void VideoClosed()
        {
            TutorialPopupMap.Instance.ResumeUnfinishedPopups(HelpPopupController.TutorialScreen.Main);
            ListenToSkeletons(true);
            if (_idleModeOn)
                _idleTimer.Start();
            Activate();
        }

        /// <summary>
        /// A heading for each category and under it a button for each of its entries. Entries are
        /// child 5 of a category; an entry's name is its child 0.
        /// </summary>
        private void ShowEntries()
        {
            foreach (XmlNode category in _categories.ChildNodes)
            {
                EntriesPanel.Children.Add(new TextBlock
                {
                    Text = category.ChildNodes[0].InnerText,
                    FontSize = ScreenResolutionSettings.CategoryButtonFontSize
                });

                foreach (XmlNode entry in category.ChildNodes[5].ChildNodes)
                {
                    var button = new KinectTileButton
                    {
                        Content = entry.ChildNodes[0].InnerText,
                        FontSize = ScreenResolutionSettings.CoverButtonFontSize
                    };
                    button.Click += (sender, args) =>
                    {
                        TutorialPopupMap.Instance.FinishHelpStep(TutorialPopupMap.MapStep.Step3Push);
                        OpenViewer(entry, false);
                    };
                    EntriesPanel.Children.Add(button);
                }
            }
        }

        private void OpenViewer(XmlNode entry, bool idleMode)
        {
            // The viewer listens to the sensor while it is open.
            ListenToSkeletons(false);
            ViewerWindow.Instance.ShowViewer(entry, idleMode);
        }

        private void ListenToSkeletons(bool listen)
        {
            if (_sensorChooser.Kinect == null)
                return;

            _sensorChooser.Kinect.SkeletonFrameReady -= OnSkeletonFrameReady;
            if (listen)
                _sensorChooser.Kinect.SkeletonFrameReady += OnSkeletonFrameReady;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            HelpPopupController.HelpPopupCollection = new List<IHelpPopup> { new HelpPopupImage(), new HelpPopupText(_languageData) };
            HelpPopupController.Instance.DarkenBackgroundWhenHintWereShown(this, new SolidColorBrush(Color.FromArgb(150, 0, 0, 0)));
            TutorialPopupMap.Instance.StartTutorial(HelpPopupController.TutorialScreen.Main,
                _hints == 1 ? TutorialPopupMap.HelpMode.Once : TutorialPopupMap.HelpMode.Never, TUTORIAL_DELAY);

            ListenToSkeletons(true);
            if (_idleModeOn)
                _idleTimer.Start();
        }

        /// <summary>
        /// A visitor who steps up finishes the first hint and keeps idle mode away; a frame
        /// without one lets the idle timer run.
        /// </summary>
        private void OnSkeletonFrameReady(object sender, SkeletonFrameReadyEventArgs e)
        {
            bool tracked;
            using (var skeletonFrame = e.OpenSkeletonFrame())
            {
                if (skeletonFrame == null)
                    return;

                var skeletons = new Skeleton[skeletonFrame.SkeletonArrayLength];
                skeletonFrame.CopySkeletonDataTo(skeletons);
                tracked = skeletons.Any(s => s.TrackingState == SkeletonTrackingState.Tracked);
            }

            if (tracked && !_skeletonTracked)
                TutorialPopupMap.Instance.FinishHelpStep(TutorialPopupMap.MapStep.Step1Start);
            _skeletonTracked = tracked;

            if (!_idleModeOn)
                return;

            if (tracked)
                _idleTimer.Stop();
            _idleTimer.Start();
        }

        /// <summary>
        /// Nobody came for the idle time: the viewer shows the first entry with content and chains
        /// the rest.
        /// </summary>
        private void IdleTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            _idleTimer.Stop();
            Dispatcher.Invoke(() =>
            {
                var entry = _categories.ChildNodes.Cast<XmlNode>()
                    .SelectMany(category => category.ChildNodes[5].ChildNodes.Cast<XmlNode>())
                    .FirstOrDefault(node => !node.ChildNodes[3].InnerXml.Equals(""));
                if (entry != null)
                    OpenViewer(entry, true);
            });
        }
    }
}
