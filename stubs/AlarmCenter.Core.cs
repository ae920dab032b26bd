// Stand-in for the host's theme (AlarmCenter.Core.AlarmCenterTheme): the shared theme resources and
// the frame rate animations are held to. The real theme holds the workstation's full skin; here
// only the brush the library reads.
using System.Windows;
using System.Windows.Media;

namespace AlarmCenter.Core
{
    public static class AlarmCenterTheme
    {
        static readonly ResourceDictionary themeResources = new ResourceDictionary
        {
            { "ControlBackgroundBrush", new SolidColorBrush(Color.FromRgb(0x1E, 0x2A, 0x38)) }
        };

        /// <summary>
        /// Merged into each themed control's resources.
        /// </summary>
        public static ResourceDictionary ThemeResources
        {
            get { return themeResources; }
        }

        /// <summary>
        /// Frames per second that animations are held to.
        /// </summary>
        public static int DesiredFrameRate
        {
            get { return 30; }
        }
    }
}
