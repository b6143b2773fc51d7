/*
 * A popup window that slides in from the right screen edge and plays an animated GIF for the
 * current gesture. ChangeTypeAnimationInStoryboard drives the slide, and setting Animation raises
 * AnimationChanged, which the controller counts. The explicit IHelpPopup members just forward to
 * the matching Window members.
 */
namespace K_Visor_Viewer.HelpPopup
{
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    public partial class HelpPopupImage : Window, IHelpPopup
    {
        private readonly Storyboard _storyboard = new Storyboard();
        private DoubleAnimation _animation;
        private HelpPopupController.VisibilityStateWindow _currentVisibility = HelpPopupController.VisibilityStateWindow.Invisible;
        private double _animationForwardTime = HelpPopupController.ANIMATION_FORWARD_TIME;
        private double _animationBackTime = HelpPopupController.ANIMATION_BACK_TIME;
        public double AnimationForwardTime
        {
            get { return _animationForwardTime; }
            set { _animationForwardTime = value; }
        }
        public double AnimationBackTime
        {
            get { return _animationBackTime; }
            set { _animationBackTime = value; }
        }
        public event EventHandler AnimationChanged = delegate { };

        /// <summary>
        /// The setter raises AnimationChanged as soon as a new animation is assigned, before the
        /// storyboard begins.
        /// </summary>
        public DoubleAnimation Animation
        {
            get { return _animation; }
            set
            {
                _animation = value;
                AnimationChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// While true, ChangeTypeAnimationInStoryboard ignores requests; the controller clears it.
        /// </summary>
        public bool LockAnimation { get; set; }

        public HelpPopupController.VisibilityStateWindow CurrentVisibility 
        {
            get { return _currentVisibility; }
            set { _currentVisibility = value; }
        }

        public HelpPopupImage()
        {
            InitializeComponent();
            // Starts just past the right edge of the primary screen, centred vertically using the
            // window's height.
            Left = SystemParameters.PrimaryScreenWidth;
            Top = SystemParameters.PrimaryScreenHeight / 2 - Height / 2;
        }

        public void ChangeTypeAnimationInStoryboard(HelpPopupController.VisibilityStateWindow toState)
        {
            // Repeating a request for the current state is a no-op, so no animation and no
            // AnimationChanged event follow.
            if (LockAnimation || CurrentVisibility == toState) return;
            LockAnimation = true;
            // Visibility is recorded before the slide starts, so the controller's check sees the
            // target state, not the finished one.
            CurrentVisibility = toState;

            var beginPos = SystemParameters.PrimaryScreenWidth;
            // Example: screen width 1920 and window width 300 slide Left from 1920 to 1620 in 1000
            // ms when showing, and back from 1620 to 1920 in 300 ms when hiding.
            var endPos = SystemParameters.PrimaryScreenWidth - Width;
            Animation = new DoubleAnimation() {
                From = toState == HelpPopupController.VisibilityStateWindow.Visible ? beginPos : endPos,
                To = toState == HelpPopupController.VisibilityStateWindow.Visible ? endPos : beginPos,
                Duration = TimeSpan.FromMilliseconds(toState == HelpPopupController.VisibilityStateWindow.Visible ?  AnimationForwardTime : AnimationBackTime)
            };
            
            Storyboard.SetTarget(Animation, this);
            Storyboard.SetTargetProperty(Animation, new PropertyPath(LeftProperty));
            
            // The single storyboard is reused, so the old animation is removed before the new one
            // is added and started.
            _storyboard.Children.Clear();
            _storyboard.Children.Add(Animation);
            _storyboard.Begin();
        }

        private HelpStep _currentHelpStep;

        public HelpStep CurrentHelpStep
        {
            get
            {
                return _currentHelpStep;
            }
            set
            {
                _currentHelpStep = value;
                var imageName = string.Empty;
                // The value must not be null. Empty leaves the name blank, so the previously shown
                // GIF stays on screen.
                switch (_currentHelpStep.Gesture)
                {
                    case HelpPopupController.Gestures.Empty: imageName = string.Empty; break;
                    case HelpPopupController.Gestures.Drag: imageName = "HelpDrag.gif"; break;
                    case HelpPopupController.Gestures.Move: imageName = "HelpMove.gif"; break;
                    case HelpPopupController.Gestures.Push: imageName = "HelpPush.gif"; break;
                    case HelpPopupController.Gestures.Scale: imageName = "HelpScale.gif"; break;
                    case HelpPopupController.Gestures.Start: imageName = "HelpStart.gif"; break;
                }
                if (!string.IsNullOrEmpty(imageName))
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    // Loads the GIF as an embedded resource through a pack URI.
                    image.UriSource = new Uri("pack://application:,,,/K-Visor_Viewer;component/Images/" + imageName, UriKind.RelativeOrAbsolute);
                    image.EndInit();
                    // Uses the WpfAnimatedGif library so the GIF plays its frames instead of
                    // showing only the first one.
                    WpfAnimatedGif.ImageBehavior.SetAnimatedSource(GifImage, image);
                }
                    
            }
        }


        void IHelpPopup.Show() { Show(); }
        void IHelpPopup.Close() { Close(); }

        double IHelpPopup.Top { get { return Top; } set { Top = value; } }
        double IHelpPopup.Left {get { return Left; } set { Left = value; } }

        event System.Windows.Input.MouseButtonEventHandler IHelpPopup.MouseUp { add { MouseUp += value; } remove { MouseUp -= value; } }

        bool IHelpPopup.ShowActivated { get { return ShowActivated; } set { ShowActivated = value; } }
        double IHelpPopup.Opacity { get { return Opacity; } set { Opacity = value; } }
        bool IHelpPopup.ShowInTaskbar { get { return ShowInTaskbar; } set { ShowInTaskbar = value; } }    
    }
}
