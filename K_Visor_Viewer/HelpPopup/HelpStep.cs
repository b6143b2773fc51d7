/*
 * Holds one tutorial step: the gesture that chooses the image popup's GIF, the text for the text
 * popup, and completion and timing settings.
 */
namespace K_Visor_Viewer.HelpPopup
{
    public class HelpStep
    {
        public HelpStep()
        {
        }

        /// <summary>
        /// Empty makes the image popup keep whatever GIF it showed before.
        /// </summary>
        private HelpPopupController.Gestures _gesture = HelpPopupController.Gestures.Empty;
        public HelpPopupController.Gestures Gesture
        {
            get
            {
                return _gesture;
            }
            set
            {
                _gesture = value;
            }
        }

        /// <summary>
        /// This default is what the text popup's label shows for a step with no text set.
        /// </summary>
        private string _text = "<Empty>";
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        public bool Complete { get; set; }
        public double DelayOnScreenAfterComplete { get; set; }
        public bool AutoFinish { get; set; }
    }
}
