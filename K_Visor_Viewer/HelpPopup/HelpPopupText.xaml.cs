/*
 * A full-screen-width popup window that slides in from the left and shows the current step's text.
 * Its slide, locking and AnimationChanged behaviour matches the image popup, with different start
 * and end positions. The constructor binds a language XML document for the XAML's data bindings.
 */
namespace K_Visor_Viewer.HelpPopup
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media.Animation;
    using System.Xml;

    public partial class HelpPopupText : Window, IHelpPopup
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

        public DoubleAnimation Animation
        {
            get { return _animation; }
            set
            {
                _animation = value;
                AnimationChanged(this, EventArgs.Empty);
            }
        }

        public bool LockAnimation { get; set; }

        public HelpPopupController.VisibilityStateWindow CurrentVisibility
        {
            get { return _currentVisibility; }
            set { _currentVisibility = value; }
        }
        
        public HelpPopupText(XmlDocument languageData)
        {
            InitializeComponent();
            // Spans the primary screen's width and starts exactly one width to the left, so it is
            // fully off screen.
            Width = SystemParameters.PrimaryScreenWidth;
            Left = -Width;

            var dataSource = (XmlDataProvider)FindResource("Lang");
            // The XAML resource Lang receives the document, and XPath App makes bindings resolve
            // under the App element.
            dataSource.Document = languageData;
            dataSource.XPath = "App";
        }

        public void ChangeTypeAnimationInStoryboard(HelpPopupController.VisibilityStateWindow toState)
        {
            // Locked or already-in-state requests return early without assigning an animation.
            if (LockAnimation || CurrentVisibility == toState) return;
            LockAnimation = true;
            CurrentVisibility = toState;

            var beginPos = -Width;
            // Example: with width 1920, showing slides Left from -1920 to 0 over
            // AnimationForwardTime, and hiding slides it back from 0 to -1920 over
            // AnimationBackTime.
            const int endPos = 0;
            Animation = new DoubleAnimation()
            {
                From = toState == HelpPopupController.VisibilityStateWindow.Visible ? beginPos : endPos,
                To = toState == HelpPopupController.VisibilityStateWindow.Visible ? endPos : beginPos,
                Duration = TimeSpan.FromMilliseconds(toState == HelpPopupController.VisibilityStateWindow.Visible ? AnimationForwardTime : AnimationBackTime)
            };

            Storyboard.SetTarget(Animation, this);
            Storyboard.SetTargetProperty(Animation, new PropertyPath(LeftProperty));

            // Clearing first keeps exactly one animation in the reused storyboard.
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
                // The value must not be null; the label shows the step's Text, whose default is
                // <Empty>.
                TitleLabel.Content = _currentHelpStep.Text;
            }
        }

        void IHelpPopup.Show() { Show(); }
        void IHelpPopup.Close() { Close(); }

        double IHelpPopup.Top { get { return Top; } set { Top = value; } }
        double IHelpPopup.Left { get { return Left; } set { Left = value; } }

        event System.Windows.Input.MouseButtonEventHandler IHelpPopup.MouseUp { add { MouseUp += value; } remove { MouseUp -= value; } }

        bool IHelpPopup.ShowActivated { get { return ShowActivated; } set { ShowActivated = value; } }
        double IHelpPopup.Opacity { get { return Opacity; } set { Opacity = value; } }
        bool IHelpPopup.ShowInTaskbar { get { return ShowInTaskbar; } set { ShowInTaskbar = value; } }
    }
}
