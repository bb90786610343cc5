/*
 * Lists each distinct resolution that Windows reports for the current display device, lets the
 * user pick one and toggle fullscreen and vsync, then starts a separate executable with these
 * choices as command-line arguments and closes. The combo box and checkbox handlers only store
 * state in fields, and button_Click reads those fields when it builds the argument string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using WF = System.Windows.Forms;

namespace ResolutionSelector
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills devMode with the mode at index modeNum and returns false once the index passes the
        /// last mode, which ends the loop in the constructor.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);
        string introName = "GP_Rebels-Iowa.exe";
        List<string> distinctResolutions;
        bool setFullscreen = true;
        bool setVsync = false;
        /// <summary>
        /// Fallback width and height used when nothing is selected in the combo box.
        /// </summary>
        int xResolution = 1280;
        int yResolution = 720;
        /// <summary>
        /// A value of -1 means no selection, which makes button_Click use xResolution and
        /// yResolution.
        /// </summary>
        int currentComboBoxIndex = -1;


        public MainWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
            PreviewKeyDown += HandleEsc;

            List<string> allResolutions = new List<string>();
            DEVMODE vDevMode = new DEVMODE();
            int i = 0;

            // Modes also differ in bit depth and refresh rate, so the same size shows up several
            // times; Distinct below merges them, so 1920 by 1080 at 60 and 144 Hz becomes a single
            // entry.
            while (EnumDisplaySettings(null, i, ref vDevMode))
            {
                // The " * " format matters: button_Click splits on spaces and takes the first and
                // last pieces as width and height.
                allResolutions.Add(vDevMode.dmPelsWidth.ToString() + " * " + vDevMode.dmPelsHeight.ToString());
                i++;
            }

            distinctResolutions = allResolutions.Distinct().ToList();

            comboBox.ItemsSource = distinctResolutions;
        }

        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // The booleans become 0 or 1, so the defaults give "1280 720 1 0".
            string arguments = xResolution + " " + yResolution + " " + Convert.ToInt32(setFullscreen).ToString() + " " + Convert.ToInt32(setVsync).ToString();
            if (currentComboBoxIndex != -1)
                arguments = distinctResolutions[currentComboBoxIndex].Split(' ').First() + " " + distinctResolutions[currentComboBoxIndex].Split(' ').Last() + " " + Convert.ToInt32(setFullscreen).ToString() + " " + Convert.ToInt32(setVsync).ToString();
            Process.Start(introName, arguments);
            Close();
        }

        private void comboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            currentComboBoxIndex = comboBox.SelectedIndex;
        }

        private void checkBoxVSync_Unchecked(object sender, RoutedEventArgs e)
        {
            setVsync = false;
        }

        private void checkBoxVSync_Checked(object sender, RoutedEventArgs e)
        {
            setVsync = true;
        }

        private void checkBoxFullscreen_Unchecked(object sender, RoutedEventArgs e)
        {
            setFullscreen = false;
        }

        private void checkBoxFullscreen_Checked(object sender, RoutedEventArgs e)
        {
            setFullscreen = true;
        }

        /// <summary>
        /// Managed copy of the Win32 DEVMODE layout passed by ref to EnumDisplaySettings; field
        /// order, types and the 32-character string sizes must match the native structure.
        /// </summary>
        public struct DEVMODE
        {
            private const int CCHDEVICENAME = 32;
            private const int CCHFORMNAME = 32;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public WF.ScreenOrientation dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }
    }
}
