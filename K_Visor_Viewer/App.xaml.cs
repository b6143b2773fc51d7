/*
 * Sets up the viewer application at startup. It installs the global error handler, shows a splash
 * screen and makes sure the categories XML exists. It then starts a timer that keeps parking the
 * system mouse pointer at the screen's top-left corner and hides the WPF cursor on every open
 * window.
 */
namespace K_Visor_Viewer
{
    using System.Windows;
    using System.Timers;
    using System.Reflection;
    using System.Windows.Input;
    using System.Drawing;
    using Microsoft.Kinect.Toolkit;
    using K_Visor_Libs;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        // Private members
        private readonly Timer _cursorTimer = new Timer();
        private int _spX;
        private int _spY;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            GlobalErrorHandler.Initialize();

            var splashScreen = new SplashScreen(Assembly.GetExecutingAssembly(), "Images/Splash_Viewer.png");
            // The first argument closes the splash automatically once the application has loaded;
            // the second keeps it topmost.
            splashScreen.Show(true, true);

            WorkWithXml.CreateCategoriesXmlIfNotExists();

            _cursorTimer.Elapsed += CursorTimerElapsed;
            // No Interval is set, so the timer runs at the System.Timers default of 100 ms and
            // re-parks the pointer about ten times a second.
            _cursorTimer.Start();
        }

        public void OnLoads()
        {
        }

        private void CursorTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the cursor move and the window access
            // are marshalled onto the UI dispatcher.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                _spX = System.Windows.Forms.Cursor.Position.X;
                _spY = System.Windows.Forms.Cursor.Position.Y;

                System.Windows.Forms.Cursor.Position = new System.Drawing.Point(0, 0);

                foreach (Window w in App.Current.Windows)
                {
                    w.Cursor = System.Windows.Input.Cursors.None;
                }
            }));
        }
    }
}
