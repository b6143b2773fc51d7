/*
 * Runs a horizontally paged picture gallery in a KinectScrollViewer whose ListBox holds
 * KinectTileButton tiles. A timer slideshow moves the offset one work-area width per tick through
 * ScrollBarAnimater and raises LastPictureSlided when the next move would pass the end. When a
 * hand pointer grabs the viewer the current index becomes -1; on release the offset snaps to the
 * nearest tile and the index is set once the 200 ms animation completes.
 * IndexCurrentPictureChanged fires only when the index value actually changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Kinect.Toolkit.Controls;
using K_Visor_Libs;


namespace K_Visor_Viewer.ImageGallery
{
    public class SlideGallery
    {
        private readonly KinectScrollViewer _scrollViewer;
        private readonly ListBox _listBox;
        private readonly ScrollBarAnimater _scrollBarAnimater;
        private double _widthItem;
        /// <summary>
        /// Offset at which the first tile sits in view; 0 until ScrollViewerOnLoaded measures it.
        /// </summary>
        private double _sideIndent;

        #region Public

        public event EventHandler IndexCurrentPictureChanged;
        public event EventHandler LastPictureSlided;
        private int _indexCurrentPicture;

        /// <summary>
        /// -1 while a hand pointer holds the viewer.
        /// </summary>
        public int IndexCurrentPicture
        {
            get { return _indexCurrentPicture; }
            private set
            {
                int oldValue = _indexCurrentPicture;
                _indexCurrentPicture = value;

                if (IndexCurrentPictureChanged != null && oldValue != _indexCurrentPicture)
                    IndexCurrentPictureChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        private readonly DispatcherTimer _nextPictureTimer = new DispatcherTimer();

        /// <summary>
        /// Throws if the viewer is null or has no ListBox descendant. Tile width starts as the
        /// work-area width until ScrollViewerOnLoaded reads the real one.
        /// </summary>
        public SlideGallery(KinectScrollViewer scrollViewer)
        {
            if (scrollViewer == null)
                throw new Exception("Constructor parameters are null");

            _scrollViewer = scrollViewer;

            _widthItem = SystemParameters.WorkArea.Width;
            _listBox = FindHelper.FindChildByType(_scrollViewer, typeof (ListBox)) as ListBox;

            if (_listBox == null)
                throw new Exception("ScrollViewer not contains ListBox");

            _nextPictureTimer.Tick += NextPictureTimerOnTick;

            _scrollBarAnimater = new ScrollBarAnimater(_scrollViewer);

            _scrollViewer.HandPointerLostCapture +=
                (sender, args) => ScrollToNearestPicture(_scrollViewer.HorizontalOffset);
            _scrollViewer.HandPointerCaptured += ScrollViewerOnHandPointerCaptured;
        }

        #region Public

        /// <summary>
        /// intervalSeconds is the time between slides; sliding goes on until the end is reached or
        /// StopSlide is called.
        /// </summary>
        public void StartSlide(int intervalSeconds)
        {
            _nextPictureTimer.Interval = TimeSpan.FromSeconds(intervalSeconds);
            _nextPictureTimer.Start();
        }

        public void StopSlide()
        {
            _nextPictureTimer.Stop();
        }

        #endregion

        #region Private

        private void NextPictureTimerOnTick(object sender, EventArgs eventArgs)
        {
            // Skips ticks while the user is dragging, without stopping the timer.
            if (IndexCurrentPicture == -1) return; 

            double originalPosition = _scrollViewer.HorizontalOffset;
            double needPosition = originalPosition + SystemParameters.WorkArea.Width;

            // E.g. work area 1920, offset 3840, scrollable width 5000: 5760 exceeds 5000, so the
            // show stops here.
            if (needPosition > _scrollViewer.ScrollableWidth)
            {
                StopSlide();

                if (LastPictureSlided != null)
                    LastPictureSlided(this, EventArgs.Empty);
                
                return;
            }

            var animation = new DoubleAnimation(originalPosition, needPosition, TimeSpan.FromMilliseconds(200));

            // The index moves only once the animation finishes.
            animation.Completed += (animationSender, args) => IndexCurrentPicture += 1;

            _scrollBarAnimater.BeginHorizontalScrollAnimation(animation);
        }

        /// <summary>
        /// Call after the viewer has loaded; the first item must be a KinectTileButton or the cast
        /// throws. Measuring the indent also scrolls the view to the first item.
        /// </summary>
        public void ScrollViewerOnLoaded()
        {
            if (_listBox.Items.Count == 0) return;

            var item = _listBox.Items[0];
            _widthItem = ((KinectTileButton) item).Width;
            _sideIndent = GetScrollSideIndent(item);
        }

        private double GetScrollSideIndent(object firstListBoxItem)
        {
            _listBox.ScrollIntoView(firstListBoxItem);
            _scrollViewer.UpdateLayout();

            return _scrollViewer.HorizontalOffset;
        }

        /// <summary> 
        /// Scroll to the nearest item with animation. 
        /// </summary> 
        private void ScrollToNearestPicture(double currentPos)
        {
            double needPos;
            int indexCurrentPicture;
            FindNeedPosAndUpdateCurrentIndex(currentPos, out needPos, out indexCurrentPicture);

            var animation = new DoubleAnimation(currentPos, needPos, TimeSpan.FromMilliseconds(200));

            animation.Completed +=
                (sender, args) => IndexCurrentPicture = indexCurrentPicture;

            _scrollBarAnimater.BeginHorizontalScrollAnimation(animation);
        }

        private void ScrollViewerOnHandPointerCaptured(object sender, EventArgs eventArgs)
        {
            IndexCurrentPicture = -1;
        }

        /// <summary>
        /// Tiles start at _sideIndent, each _widthItem wide, and positions up to the indent snap to
        /// picture 0. E.g. indent 100, width 1000, pos 1400: slot [1100,2100) gives index 1, and
        /// 300 &lt; 700, so it snaps to 1100; pos 1800 snaps to 2100 and gives index 2.
        /// </summary>
        private void FindNeedPosAndUpdateCurrentIndex(double currentPos, out double needPos, out int indexCurrentPicture)
        {
            double startPos = _sideIndent;
            double endPos = startPos + _widthItem;

            needPos = startPos;
            indexCurrentPicture = 0;

            if (currentPos > _sideIndent)
            {
                // Walks slot by slot; _widthItem must be above 0 for the walk to reach the slot
                // holding currentPos.
                while (!(currentPos >= startPos && currentPos < endPos))
                {
                    startPos += _widthItem;
                    endPos = startPos + _widthItem;
                    indexCurrentPicture += 1;
                }

                // An exact midpoint picks startPos, since the comparison is strict.
                needPos = (endPos - currentPos) < (currentPos - startPos) ? endPos : startPos;
                // Snapping to the slot's end shows the next picture.
                if (needPos == endPos) indexCurrentPicture += 1;
            }
        }

        #endregion
    }
}
