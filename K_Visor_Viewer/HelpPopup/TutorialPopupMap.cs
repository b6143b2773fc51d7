/*
 * Drives a step-by-step gesture tutorial for two screens, main and viewer, as a lazily created
 * singleton that hands one HelpStep at a time to HelpPopupController. Each screen has its own step
 * list and its own saved step position, and setting CurrentTutorialScreen swaps in that screen's
 * list and position. StartTutorial or ResumeUnfinishedPopups has to select a screen before steps
 * are finished, because the active list is null until then. FinishHelpStep completes a step either
 * at once or after its on-screen delay, and the next-popup timer then shows the following step
 * after PAUSE_BETWEEN_POPUPS seconds until the list runs out. With HelpMode.Never, StartTutorial
 * only records the mode and the other public methods return at once.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Threading;
using K_Visor_Libs;

namespace K_Visor_Viewer.HelpPopup
{
    public class TutorialPopupMap
    {
        #region Types

        /// <summary>
        /// Once is the default value of _showHelpMode, being the first member; Never disables the
        /// tutorial.
        /// </summary>
        public enum HelpMode
        {
            Once,
            Never
        }

        /// <summary>
        /// Each value's integer is the index into the active step list, so the order must match the
        /// lists built in Instance; the viewer list holds one step, so only Step1Start is valid
        /// there.
        /// </summary>
        public enum MapStep
        {
            Step1Start,
            Step2Drag,
            Step3Push
        }

        #endregion

        /// <summary>
        /// Seconds; used both as the pause before the next popup and as the viewer step's on-screen
        /// delay after completion.
        /// </summary>
        private const int PAUSE_BETWEEN_POPUPS = 5;

        #region Variables

        #region Public

        private HelpMode _showHelpMode;
        /// <summary>
        /// Set when a screen is first selected and cleared only by ClearExistTutorial.
        /// </summary>
        private bool _mainScreenTutorialStarted;
        private bool _viewerScreenTutorialStarted;

        #endregion

        #region Private

        private List<HelpStep> _mainScreenMapSteps;
        private List<HelpStep> _viewerScreenMapSteps;
        /// <summary>
        /// Points at one of the two per-screen lists; null until CurrentTutorialScreen is first
        /// set.
        /// </summary>
        private List<HelpStep> _currentListMapSteps;
        /// <summary>
        /// Saved positions per screen, so leaving a screen and coming back resumes where it left
        /// off.
        /// </summary>
        private MapStep _mainScreenCurrentMapStep;
        private MapStep _viewerScreenCurrentMapStep;
        private MapStep _currentMapStep;
        private static TutorialPopupMap _instance;
        private static XmlDocument _languageData;
        /// <summary>
        /// Shows CurrentMapStep once the pause after a finished step ends.
        /// </summary>
        private readonly DispatcherTimer _nextPopupTimer = new DispatcherTimer();
        /// <summary>
        /// One-shot delay before the first step; its handler stops it on the first tick.
        /// </summary>
        private readonly DispatcherTimer _startDelayTimer = new DispatcherTimer();
        /// <summary>
        /// Keeps a completed step on screen for its DelayOnScreenAfterComplete before advancing.
        /// </summary>
        private readonly DispatcherTimer _afterCompleteDelayTimer = new DispatcherTimer();

        private HelpPopupController.TutorialScreen _currentTutorialScreen =
            HelpPopupController.TutorialScreen.None;

        /// <summary>
        /// Writing the step also saves it under the active screen; with TutorialScreen.None only
        /// the shared field changes.
        /// </summary>
        private MapStep CurrentMapStep
        {
            get { return _currentMapStep; }
            set
            {
                _currentMapStep = value;
                switch (CurrentTutorialScreen)
                {
                    case HelpPopupController.TutorialScreen.Main:
                        _mainScreenCurrentMapStep = _currentMapStep;
                        break;

                    case HelpPopupController.TutorialScreen.Viewer:
                        _viewerScreenCurrentMapStep = _currentMapStep;
                        break;
                }
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Setting a screen also publishes it to HelpPopupController, hides any visible hint, marks
        /// that screen's tutorial as started and restores its list and saved step.
        /// </summary>
        private HelpPopupController.TutorialScreen CurrentTutorialScreen
        {
            get { return _currentTutorialScreen; }
            set
            {
                _currentTutorialScreen = value;
                HelpPopupController.CurrentTutorialScreen = value;

                if (HelpPopupController.Instance.VisibilityAllPopups == HelpPopupController.VisibilityStateWindow.Visible)
                    HelpPopupController.Instance.StopShowHint();

                switch (_currentTutorialScreen)
                {
                    case HelpPopupController.TutorialScreen.Main:
                        if (!_mainScreenTutorialStarted)
                            _mainScreenTutorialStarted = true;

                        _currentListMapSteps = _mainScreenMapSteps;
                        _currentMapStep = _mainScreenCurrentMapStep;
                        break;
                    case HelpPopupController.TutorialScreen.Viewer:
                        if (!_viewerScreenTutorialStarted)
                            _viewerScreenTutorialStarted = true;

                        _currentListMapSteps = _viewerScreenMapSteps;
                        _currentMapStep = _viewerScreenCurrentMapStep;
                        break;
                }
            }
        }

        private TutorialPopupMap()
        {
        }

        /// <summary>
        /// Step texts are looked up in LanguageData only here, on first access, so LanguageData has
        /// to be set before then for the lookups to use it.
        /// </summary>
        public static TutorialPopupMap Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TutorialPopupMap();

                    _instance._mainScreenMapSteps = new List<HelpStep>
                    {
                        new HelpStep
                        {
                            Gesture = HelpPopupController.Gestures.Start,
                            Text = WorkWithXml.GetNodeFromLanguageData("StartWork", LanguageData)
                        },
                        new HelpStep
                        {
                            Gesture = HelpPopupController.Gestures.Drag,
                            Text = WorkWithXml.GetNodeFromLanguageData("Flipped", LanguageData)
                        },
                        new HelpStep
                        {
                            Gesture = HelpPopupController.Gestures.Push,
                            Text = WorkWithXml.GetNodeFromLanguageData("SelectObj", LanguageData)
                        }
                    };

                    _instance._viewerScreenMapSteps = new List<HelpStep>
                    {
                        new HelpStep
                        {
                            // AutoFinish with a positive delay makes ShowHelpStep finish this step
                            // itself, so it stays up PAUSE_BETWEEN_POPUPS seconds and then
                            // completes without waiting for a gesture.
                            Gesture = HelpPopupController.Gestures.Push,
                            Text = WorkWithXml.GetNodeFromLanguageData("ToReturn", LanguageData),
                            DelayOnScreenAfterComplete = PAUSE_BETWEEN_POPUPS,
                            AutoFinish = true
                        }
                    };

                    _instance._nextPopupTimer.Interval = TimeSpan.FromSeconds(PAUSE_BETWEEN_POPUPS);
                    _instance._nextPopupTimer.Tick += _instance.NextPopupTimerOnTick;

                    // Always asks for Step1Start, whatever the saved position; ShowHelpStep skips
                    // it if it is already complete.
                    _instance._startDelayTimer.Tick += (sender, args) =>
                    {
                        _instance._startDelayTimer.Stop();
                        _instance.ShowHelpStep(MapStep.Step1Start);
                    };

                    _instance._afterCompleteDelayTimer.Tick += _instance.AfterCompleteDelayTimerOnTick;
                }
                return _instance;
            }
        }

        public static XmlDocument LanguageData
        {
            get { return _languageData; }
            set { _languageData = value; }
        }

        #endregion

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// The list indexer throws ArgumentOutOfRangeException when the step's index is past the
        /// active list, e.g. Step2Drag on the one-step viewer list.
        /// </summary>
        private HelpStep GetHelpStep(MapStep mapStep)
        {
            return _instance._currentListMapSteps[(int) mapStep];
        }

        /// <summary>
        /// Shows whatever CurrentMapStep is when the pause ends, not a step fixed when the timer
        /// started.
        /// </summary>
        private void NextPopupTimerOnTick(object sender, EventArgs eventArgs)
        {
            _instance._nextPopupTimer.Stop();
            _instance.ShowHelpStep(_instance.CurrentMapStep);
        }

        #endregion

        #region Public

        /// <summary>
        /// Advances and marks the step complete only while popups are visible; when they are hidden
        /// the position stays and the timer shows the same step again after the pause. Example:
        /// main list at Step3Push (2) moves to 3, which is past index 2, so no further popup is
        /// scheduled.
        /// </summary>
        private void FinishHelpStepInstantly(MapStep stepOrder)
        {
            if (HelpPopupController.Instance.VisibilityAllPopups == HelpPopupController.VisibilityStateWindow.Visible)
            {
                CurrentMapStep = CurrentMapStep + 1;
                GetHelpStep(stepOrder).Complete = true;
            }

            HelpPopupController.Instance.StopShowHint();

            if ((int) CurrentMapStep > _currentListMapSteps.Count - 1)
                return;

            _instance._nextPopupTimer.Start();
        }

        /// <summary>
        /// Completes whichever step is current when the delay ends.
        /// </summary>
        private void AfterCompleteDelayTimerOnTick(object sender, EventArgs eventArgs)
        {
            _afterCompleteDelayTimer.Stop();
            FinishHelpStepInstantly(CurrentMapStep);
        }

        /// <summary>
        /// ANDs Complete over every step before currentStep: for Step1Start the loop runs zero
        /// times and returns true, for Step3Push it checks indexes 0 and 1.
        /// </summary>
        private bool PreviousStepsCompleted(MapStep currentStep)
        {
            bool res = true;

            for (int i = 0; i < (int) currentStep; i++)
                res &= _currentListMapSteps[i].Complete;

            return res;
        }

        /// <summary>
        /// Does nothing for a completed step. AutoFinish steps with a positive delay schedule their
        /// own completion through FinishHelpStep; AutoFinish with zero delay throws.
        /// </summary>
        private void ShowHelpStep(MapStep stepOrder)
        {
            HelpStep hStep = GetHelpStep(stepOrder);

            if (hStep.Complete) return;

            HelpPopupController.Instance.CurrentHelpStep = hStep;
            HelpPopupController.Instance.StartShowHint();

            if (hStep.AutoFinish && hStep.DelayOnScreenAfterComplete > 0)
                FinishHelpStep(stepOrder);
            else if (hStep.AutoFinish)
                throw new Exception("DelayOnScreenAfterComplete need > 0");
        }

        /// <summary>
        /// Throws unless the active screen's tutorial is marked started; TutorialScreen.None always
        /// throws.
        /// </summary>
        private void ValidateStartTutorialMethodRunFirst()
        {
            bool exceptionNeed = false;

            switch (CurrentTutorialScreen)
            {
                case HelpPopupController.TutorialScreen.Main:
                    if (!_mainScreenTutorialStarted) exceptionNeed = true;
                    break;
                case HelpPopupController.TutorialScreen.Viewer:
                    if (!_viewerScreenTutorialStarted) exceptionNeed = true;
                    break;
                case HelpPopupController.TutorialScreen.None:
                    exceptionNeed = true;
                    break;
            }

            if (exceptionNeed)
                throw new Exception("Run 'StartTutorial' method first");
        }

        /// <summary>
        /// Resets completion flags, started flags and every saved position to Step1Start, but
        /// leaves the active screen and list as they are.
        /// </summary>
        private void ClearExistTutorial()
        {
            _mainScreenTutorialStarted = false;
            _viewerScreenTutorialStarted = false;

            foreach (var mainMapStep in _mainScreenMapSteps)
                mainMapStep.Complete = false;

            foreach (var viewMapStep in _viewerScreenMapSteps)
                viewMapStep.Complete = false;

            _currentMapStep = _mainScreenCurrentMapStep = _viewerScreenCurrentMapStep = MapStep.Step1Start;
        }

        /// <summary>
        /// delayBeforeStart is in seconds, and exactly 0 shows step one at once. restartMode stops
        /// every timer and the hint and wipes progress on both screens before the screen is
        /// selected.
        /// </summary>
        public void StartTutorial(HelpPopupController.TutorialScreen tutorialScreen, HelpMode showHelpMode,
            double delayBeforeStart = 0, bool restartMode = false)
        {
            _showHelpMode = showHelpMode;
            if (_showHelpMode == HelpMode.Never) return;

            if (restartMode)
            {
                PauseAllPopups();
                ClearExistTutorial();
            }

            // Must come after ClearExistTutorial so the position restored here is the reset
            // Step1Start.
            CurrentTutorialScreen = tutorialScreen;

            if (delayBeforeStart == 0)
                _instance.ShowHelpStep(MapStep.Step1Start);
            else
            {
                _instance._startDelayTimer.Interval = TimeSpan.FromSeconds(delayBeforeStart);
                _instance._startDelayTimer.Start();
            }
        }


        /// <summary>
        /// Ignored if the step is already done or any earlier step is not, so out-of-order gestures
        /// are dropped. Zero delay completes the step now; otherwise the after-complete timer
        /// completes it later.
        /// </summary>
        public void FinishHelpStep(MapStep stepOrder)
        {
            if (_showHelpMode == HelpMode.Never) return;

            HelpStep hStep = GetHelpStep(stepOrder);

            if (hStep.Complete)
                return;

            // проверяем что предыдущие шаги выполнены

            if (!PreviousStepsCompleted(stepOrder)) return;

            if (hStep.DelayOnScreenAfterComplete == 0)
            {
                FinishHelpStepInstantly(stepOrder);
            }
            else
            {
                _afterCompleteDelayTimer.Interval = TimeSpan.FromSeconds(hStep.DelayOnScreenAfterComplete);
                _afterCompleteDelayTimer.Start();
            }
        }

        /// <summary>
        /// Completes the displayed step without the caller naming it; nothing happens while popups
        /// are hidden.
        /// </summary>
        public void FinishShownNowHelpStep()
        {
            if (_showHelpMode == HelpMode.Never) return;

            if (HelpPopupController.Instance.VisibilityAllPopups == HelpPopupController.VisibilityStateWindow.Visible)
                FinishHelpStep(CurrentMapStep);
        }

        /// <summary>
        /// Stops the start delay, the next-popup and after-complete timers, and hides the hint.
        /// </summary>
        public void PauseAllPopups()
        {
            if (_showHelpMode == HelpMode.Never) return;

            _instance._startDelayTimer.Stop();
            _instance._nextPopupTimer.Stop();
            _instance._afterCompleteDelayTimer.Stop();
            HelpPopupController.Instance.StopShowHint();
        }

        /// <summary>
        /// Selects the screen, restoring its saved step, and if steps remain shows that step again
        /// after PAUSE_BETWEEN_POPUPS seconds, rather than starting at Step1Start.
        /// </summary>
        public void ResumeUnfinishedPopups(HelpPopupController.TutorialScreen tutorialScreen)
        {
            if (_showHelpMode == HelpMode.Never) return;

            _nextPopupTimer.Stop();
            CurrentTutorialScreen = tutorialScreen;

            // E.g. the viewer list has one step, so a saved position of 1 means it is done and
            // nothing is scheduled.
            if ((int) CurrentMapStep > _currentListMapSteps.Count - 1)
                return;

            _nextPopupTimer.Start();
        }

        #endregion

        #endregion
    }
}
