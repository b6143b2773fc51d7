/*
 * Coordinates a shared set of help popup windows as a singleton. The static HelpPopupCollection
 * must be assigned before Instance is first read; Instance then shows every popup and wires up
 * their events. StartShowHint and StopShowHint ask each popup to slide in or out. Each popup
 * raises AnimationChanged when it assigns a new animation, and once that count reaches the popup
 * count with every popup agreeing on visibility, OnAllAnimationCompleted records the shared state.
 * Optional background darkening starts with StartShowHint and ends when the popups all go
 * invisible, or DARKEN_TIME seconds after they all become visible.
 */
namespace K_Visor_Viewer.HelpPopup
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    using System;
    using System.Windows.Controls;

    public class HelpPopupController
    {
        public enum VisibilityStateWindow { Visible, Invisible }
        private delegate void AllAnimationCompletedWithVisibility(VisibilityStateWindow visibility);

        public enum Gestures { Empty, Drag, Move, Push, Start, Scale };

        public enum TutorialScreen { Main, Viewer, None };
        /// <summary>
        /// Used by the MouseUp handler wired up in Instance, which activates the first application
        /// window whose Tag equals this value.
        /// </summary>
        public static TutorialScreen CurrentTutorialScreen { get; set; }

        /// <summary>
        /// In seconds; it becomes the darken timer's interval, while the two animation times below
        /// are milliseconds.
        /// </summary>
        private const int DARKEN_TIME = 5;

        public const double ANIMATION_FORWARD_TIME = 1000;
        public const double ANIMATION_BACK_TIME = 300;
        private FrameworkElement _backgroundControl;
        private SolidColorBrush _darkenBrush;

        private readonly DispatcherTimer _darkenTimer = new DispatcherTimer();

        private HelpStep _currentHelpStep;
        /// <summary>
        /// The same HelpStep object is handed to every popup, so the image popup and the text popup
        /// show one step together.
        /// </summary>
        public HelpStep CurrentHelpStep
        {
            get
            {
                return _currentHelpStep;
            }
            set
            {
                _currentHelpStep = value;
                foreach (var helpPopup in HelpPopupCollection)
                    helpPopup.CurrentHelpStep = _currentHelpStep;
            }
        }

        private static IList<IHelpPopup> _helpPopupCollection;
        /// <summary>
        /// Setting this prepares each popup with an empty step, keeps it out of the taskbar and
        /// from taking focus on show, and closes all popups when the main window closes.
        /// </summary>
        public static IList<IHelpPopup> HelpPopupCollection
        {
            get
            {
                return _helpPopupCollection;
            }
            set
            {
                _helpPopupCollection = value;
                foreach (var helpPopup in HelpPopupCollection)
                {
                    helpPopup.CurrentHelpStep = new HelpStep();
                    helpPopup.ShowInTaskbar = false;
                    helpPopup.ShowActivated = false;
                    helpPopup.AnimationForwardTime = ANIMATION_FORWARD_TIME;
                    helpPopup.AnimationBackTime = ANIMATION_BACK_TIME;
                }

                Application.Current.MainWindow.Closed += (sender, args) =>
                                              {
                                                  foreach (var helpPopup in HelpPopupCollection)
                                                  {
                                                      helpPopup.Close();
                                                  }
                                              };
            }
        }

        private int _countCompletedAnimation = 0;

        private static HelpPopupController _instance;
        /// <summary>
        /// Throws if HelpPopupCollection is still null on first access. The first read also calls
        /// Show on each popup, which appear off screen until a slide-in runs.
        /// </summary>
        public static HelpPopupController Instance
        {
            get
            {
                if (_instance == null)
                {
                    if (HelpPopupCollection == null)
                        throw new Exception("Set HelpPopupCollection first");

                    _instance = new HelpPopupController();
                    _instance._darkenTimer.Interval = TimeSpan.FromSeconds(DARKEN_TIME);
                    // One-shot timer: on its first tick it stops itself and removes the darkening.
                    _instance._darkenTimer.Tick +=
                        (sender, args) =>
                            {
                                _instance._darkenTimer.Stop();
                                _instance.DarkenBackground(false);
                            };
                    foreach (var helpPopup in HelpPopupCollection)
                    {
                        helpPopup.AnimationChanged += _instance.OnOneAnimationCompleted;
                        helpPopup.Show();
                    }
                    _instance.AllAnimationCompleted += _instance.OnAllAnimationCompleted;

                    // Goes through the custom MouseUp accessor, so this handler is attached to
                    // each popup in the collection at this moment.
                    _instance.MouseUp += (sender, args) =>
                    {
                        foreach (Window window in Application.Current.Windows)
                        {
                            if (Equals(window.Tag, CurrentTutorialScreen))
                            {
                                window.Activate();
                                break;
                            }
                        }
                    };
                }
                
                return _instance;
            }
        }

        /// <summary>
        /// Any popup assigning an animation clears LockAnimation on all popups at once. It then
        /// adds one to the shared count that drives AllAnimationCompleted.
        /// </summary>
        private void OnOneAnimationCompleted(object sender, EventArgs eventArgs)
        {
            foreach (var helpPopup in HelpPopupCollection)
                helpPopup.LockAnimation = false;
            CountCompletedAnimation += 1;
        }

        private void OnAllAnimationCompleted(VisibilityStateWindow visibility)
        {
            // Only this handler updates VisibilityAllPopups, so it changes only when the popups
            // agree on one state.
            _visibilityAllPopups = visibility;
            if (visibility == VisibilityStateWindow.Invisible)
                DarkenBackground(false);
            // Starts the countdown after which the background is undarkened even though the hints
            // stay visible.
            if (visibility == VisibilityStateWindow.Visible)
                _instance._darkenTimer.Start();
        }

        private event AllAnimationCompletedWithVisibility AllAnimationCompleted = delegate {  };

        private int CountCompletedAnimation
        {
            get
            {
                return _countCompletedAnimation;
            }
            set
            {
                _countCompletedAnimation = value;
                // The count starts again each time it reaches the popup count; the event fires
                // only when every popup then holds the same visibility.
                if (_countCompletedAnimation == HelpPopupCollection.Count)
                {
                    var firstPopupVis = HelpPopupCollection[0].CurrentVisibility;
                    // Uses non-short-circuit & so every popup is visited. Example with two popups:
                    // Visible and Invisible gives false, so the count resets and no event fires.
                    var allEqualsFirst = HelpPopupCollection.Aggregate(true, (current, helpPopup) => current & helpPopup.CurrentVisibility == firstPopupVis);
                    _countCompletedAnimation = 0;
                    if (allEqualsFirst)
                    {
                        AllAnimationCompleted(firstPopupVis);
                    }
                }
            }
        }

        private HelpPopupController()
        {
                
        }

        /// <summary>
        /// Starts as Invisible, matching the popups' own initial state.
        /// </summary>
        private VisibilityStateWindow _visibilityAllPopups = VisibilityStateWindow.Invisible;
        public VisibilityStateWindow VisibilityAllPopups
        {
            get
            {
                return _visibilityAllPopups;
            }   
        }
        
        /// <summary>
        /// Darkens first, then requests a slide-in. Popups already visible or locked skip the
        /// request, so they raise no AnimationChanged for it.
        /// </summary>
        public void StartShowHint()
        {
            foreach (var helpPopup in HelpPopupCollection)
            {
                DarkenBackground(true);
                helpPopup.ChangeTypeAnimationInStoryboard(VisibilityStateWindow.Visible);
            }
        }

        public void StopShowHint()
        {
            foreach (var helpPopup in HelpPopupCollection)
                helpPopup.ChangeTypeAnimationInStoryboard(VisibilityStateWindow.Invisible);
        }

        /// <summary>
        /// Only stores the target and brush. Until both are non-null, DarkenBackground does
        /// nothing.
        /// </summary>
        public void DarkenBackgroundWhenHintWereShown(FrameworkElement backgroundControl, SolidColorBrush darkenColor)
        {
           _backgroundControl = backgroundControl;
           _darkenBrush = darkenColor;
        }

        void DarkenBackground(bool darken = true)
        {
            if (_backgroundControl != null && _darkenBrush != null)
                _backgroundControl.OpacityMask = !darken ? null : _darkenBrush;
        }

        private event MouseButtonEventHandler _mouseUp = delegate {  };
        /// <summary>
        /// Adding or removing a handler forwards it to each popup currently in HelpPopupCollection;
        /// popups added later are not covered.
        /// </summary>
        public event MouseButtonEventHandler MouseUp
        {
            add
            {
                _mouseUp += value;
                foreach (var helpPopup in HelpPopupCollection)
                    helpPopup.MouseUp += value;
            }
            remove
            {
                _mouseUp -= value;
                foreach (var helpPopup in HelpPopupCollection)
                    helpPopup.MouseUp -= value;
            }
        }

        private event KeyEventHandler _keyUp = delegate { };
        /// <summary>
        /// Handlers receive every key release in the popups present now.
        /// </summary>
        public event KeyEventHandler KeyUp
        {
            add
            {
                _keyUp += value;
                foreach (var helpPopup in HelpPopupCollection)
                    helpPopup.KeyUp += value;
            }
            remove
            {
                _keyUp -= value;
                foreach (var helpPopup in HelpPopupCollection)
                    helpPopup.KeyUp -= value;
            }
        }
    }
}
