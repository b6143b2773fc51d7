namespace K_Visor_Viewer.HelpPopup
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A help popup window that HelpPopupController slides in and out with the others.
    /// </summary>
    public interface IHelpPopup
    {
        HelpStep CurrentHelpStep { get; set; }
        HelpPopupController.VisibilityStateWindow CurrentVisibility { get; }
        bool LockAnimation { get; set; }
        double AnimationForwardTime { get; set; }
        double AnimationBackTime { get; set; }

        bool ShowInTaskbar { get; set; }
        bool ShowActivated { get; set; }
        double Top { get; set; }
        double Left { get; set; }
        double Opacity { get; set; }

        /// <summary>
        /// Raised when a slide begins.
        /// </summary>
        event EventHandler AnimationChanged;
        event MouseButtonEventHandler MouseUp;
        event KeyEventHandler KeyUp;

        void Show();
        void Close();
        void ChangeTypeAnimationInStoryboard(HelpPopupController.VisibilityStateWindow toState);
    }
}
