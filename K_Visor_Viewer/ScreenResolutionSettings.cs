/*
 * Picks UI font sizes from the primary screen width in three bands: 1920 and wider is High, 1600
 * up to 1920 is Middle, narrower is Low. Each size property reads the width again on every call,
 * so it follows resolution changes.
 */
using System.Windows;


namespace K_Visor_Viewer
{
    public class ScreenResolutionSettings
    {
        private enum ResolutionLevel
        {
            High,
            Middle,
            Low,
            Unknown
        }

        /// <summary>
        /// The three branches cover every real width; Unknown remains only if the width is NaN,
        /// since every comparison with NaN is false.
        /// </summary>
        private static ResolutionLevel CurrentResolutionLevel
        {
            get
            {
                var level = ResolutionLevel.Unknown;

                if (SystemParameters.PrimaryScreenWidth >= 1920)
                    level = ResolutionLevel.High;
                else if (
                    SystemParameters.PrimaryScreenWidth < 1920 &&
                    SystemParameters.PrimaryScreenWidth >= 1600)
                    level = ResolutionLevel.Middle;
                else if (SystemParameters.PrimaryScreenWidth < 1600)
                    level = ResolutionLevel.Low;

                return level;
            }
        }

        /// <summary>
        /// E.g. a 1680-wide screen is Middle, giving 38 here, 28 for cover buttons and 40 for
        /// scroll buttons; Unknown gives 0 in all three.
        /// </summary>
        public static double CategoryButtonFontSize
        {
            get
            {
                switch (CurrentResolutionLevel)
                {
                    case ResolutionLevel.High:
                        return 46;
                    case ResolutionLevel.Middle:
                        return 38;
                    case ResolutionLevel.Low:
                        return 30;
                    default:
                        return 0;
                }
            }
        }

        public static double CoverButtonFontSize
        {
            get
            {
                switch (CurrentResolutionLevel)
                {
                    case ResolutionLevel.High:
                        return 34;
                    case ResolutionLevel.Middle:
                        return 28;
                    case ResolutionLevel.Low:
                        return 22;
                    default:
                        return 0;
                }
            }
        }

        public static double ScrollButtonFontSize
        {
            get
            {
                switch (CurrentResolutionLevel)
                {
                    case ResolutionLevel.High:
                        return 48;
                    case ResolutionLevel.Middle:
                        return 40;
                    case ResolutionLevel.Low:
                        return 32;
                    default:
                        return 0;
                }
            }
        }
    }
}
