/*
 * Holds the app's layout settings as static fields. configurationFromFile first fixes the display
 * size, optionally from a text file, and then derives button, label, font and board positions from
 * it. DisplaySize must therefore run before ConfigureScreen and SudokuScreen, which both read
 * displayHeigth and displayWidth. Every pixel and font value is scaled from a reference height of
 * 800, so an 800x480 display yields the literal numbers in the formulas. When the file is absent
 * or unreadable, the defaults are used.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;


namespace VarSudoPC
{
    class VarSudoConfig
    {
        public static void configurationFromFile(bool file)
        {
            // Must come first: the two calls below read the display size set here, and calling
            // them earlier would derive every value from zero.
            DisplaySize.configurationFromFile(file);
            ConfigureScreen.configurationFromFile();
            SudokuScreen.configurationFromFile();
        }

        // size with scale factor 800/480
        public static int deviceWidth = 480;
        /// <summary>
        /// Defaults used when no file is read or the file fails; setFromFile replaces both only
        /// after a complete successful read.
        /// </summary>
        public static int deviceHeigth = 800;

        public static class DisplaySize
        {
            public static int displayWidth;
            public static int displayHeigth;

            public static void configurationFromFile(bool file)
            {
                if (file) setFromFile();
                // The larger side becomes displayHeigth and the width is forced to a 480:800 ratio
                // with integer division, so the layout is always taller than wide. Example:
                // deviceWidth 1024 and deviceHeigth 600 give displayHeigth 1024 and displayWidth
                // 1024*480/800 = 614.
                if (deviceHeigth >= deviceWidth)
                {
                    displayHeigth = VarSudoConfig.deviceHeigth;
                    displayWidth = VarSudoConfig.deviceHeigth * 480 / 800;
                }
                else
                {
                    displayHeigth = VarSudoConfig.deviceWidth;
                    displayWidth = VarSudoConfig.deviceWidth * 480 / 800;
                }
            }
            /// <summary>
            /// Returns true only when the whole file was read and parsed, but the caller ignores
            /// the result.
            /// </summary>
            private static bool setFromFile()     // returns true if file entries set
            {
                    // Works on copies so a failure part way through leaves both device sizes
                    // untouched; they are written back only after the loop ends.
                    int xWidth = VarSudoConfig.deviceWidth, xHeigth = VarSudoConfig.deviceHeigth;
                    bool fileOk = false;
                    // read simple config file
                    string configFile = getConfigFile();
                    string configText;
                    System.IO.StreamReader infile = null;
                    try
                    {
                        System.IO.FileStream fs = new System.IO.FileStream(configFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        infile = new System.IO.StreamReader(fs, System.Text.Encoding.ASCII);
                        while (!infile.EndOfStream)
                        {
                            configText = infile.ReadLine(); 
                            // Lines have the form key=value. Keys must match exactly, including
                            // case and spaces, a later duplicate overrides an earlier one, and
                            // unknown keys are ignored.
                            if ((configText != null && configText != "") && (configText[0] != '#'))   // skip empty line or comment
                            {
                                    // Only the text between the first and second '=' is used as
                                    // the value.
                                    string[] configEntries = configText.Split('=');
                                    if ((configEntries.Length>=2) && (configEntries[0] == "deviceHeigth"))
                                    {
                                         if (configEntries[1] != null && configEntries[1] != "")
                                         {
                                             // Int32.Parse throws on non-numeric text or overflow,
                                             // which lands in the catch below and discards both
                                             // values.
                                             xHeigth = Int32.Parse(configEntries[1]);
                                         }
                                    }
                                    if ((configEntries.Length>=2) && (configEntries[0] == "deviceWidth"))
                                    {
                                        if (configEntries[1] != null && configEntries[1] != "")
                                        {
                                            xWidth = Int32.Parse(configEntries[1]);
                                        }
                                    }
                            }
                        }
                        VarSudoConfig.deviceHeigth = xHeigth;
                        VarSudoConfig.deviceWidth = xWidth;
                        fileOk = true;
                     }
                    catch (Exception)
                    {
                        // A missing file also ends here, so any start without the config file
                        // shows this message and continues with the defaults.
                        System.Windows.Forms.MessageBox.Show("Config file error, use standard value deviceHeigth=800, deviceWidth=400");
                    }
                    // Closing the reader also closes the FileStream beneath it; if opening failed,
                    // infile is still null and nothing is closed.
                    if (infile != null) infile.Close();
                    return fileOk;
             }
 
            private static string getConfigFile()
            {
                // The relative path is resolved against the process's current working directory.
                string path = ".";
			    return path+"\\VarSudoMobile.cfg";
            }
        }

        public static class ConfigureScreen
        {
            // Button size and align
            public static int buttonDistance;
            public static int buttonWidth;  
            public static int buttonHeigth;
            public static int buttonPosX1;     // x1 of first button
            public static int buttonPosX2;
            public static int buttonPosY1;     // y1 of first button
            // Title height
            public static int labelMainTitle;
            public static string labelMainTitleFont;
            public static FontStyle labelMainTitleFontStyle;
            public static int labelSubTitle;
            public static string labelSubTitleFont;
            public static FontStyle labelSubTitleFontStyle;
            public static float labelMainTitleFontSize;
            public static float labelSubTitleFontSize;
            public static int labelStats;
            public static string labelStatsFont;
            public static FontStyle labelStatsFontStyle;
            public static float labelStatsFontSize;
            // Button text
            public static string buttonFont;
            public static FontStyle buttonFontStyle;
            public static float buttonFontSize;

            // Color scheme
            public static Color bgFormColor = Color.Black;
            public static Color backgroundColor = Color.Silver;
            public static Color selectionColor = Color.Gold;

            public static void configurationFromFile()
            {
                buttonDistance = VarSudoConfig.DisplaySize.displayHeigth * 5 / 800;
                // Worked example at displayHeigth 800 and displayWidth 480: buttonDistance is 5,
                // buttonWidth is (480-20)/2 = 230 and buttonPosX2 is 230+15 = 245. The left column
                // spans 5 to 235 and the right spans 245 to 475, leaving a 10-pixel gap and
                // 5-pixel margins.
                buttonWidth = (VarSudoConfig.DisplaySize.displayWidth - buttonDistance * 4) / 2;
                // Gives a button height of 78 and a first row at y 150 at height 800. Font sizes
                // use float math, so small displays keep fractional sizes.
                buttonHeigth = VarSudoConfig.DisplaySize.displayHeigth * 78 / 800;
                buttonPosX1 = buttonDistance;
                buttonPosX2 = (VarSudoConfig.DisplaySize.displayWidth - buttonDistance * 4) / 2 + buttonDistance * 3;
                buttonPosY1 = VarSudoConfig.DisplaySize.displayHeigth * 150 / 800;
                buttonFont = "Tahoma";
                buttonFontStyle = FontStyle.Bold;
                buttonFontSize = 20f * VarSudoConfig.DisplaySize.displayHeigth / 800f;
                labelMainTitle = VarSudoConfig.DisplaySize.displayHeigth * 84 / 800;
                labelMainTitleFont = "Arial";
                labelMainTitleFontStyle = FontStyle.Regular;
                labelMainTitleFontSize = 56f * VarSudoConfig.DisplaySize.displayHeigth / 800f;
                // The subtitle and stats label both get half the main title height, which is 42 at
                // height 800.
                labelSubTitle = labelMainTitle / 2;
                labelSubTitleFont = "Arial";
                labelSubTitleFontStyle = FontStyle.Regular;
                labelSubTitleFontSize = 28f * VarSudoConfig.DisplaySize.displayHeigth / 800f;
                labelStats=labelMainTitle / 2;
                labelStatsFont = "Arial";
                labelStatsFontStyle = FontStyle.Regular;
                labelStatsFontSize = 20f * VarSudoConfig.DisplaySize.displayHeigth / 800f;
            }
        }

        public static class SudokuScreen
        {
            // position and Button size adjust
            public static int bottomTextSize;      // label size
            public static int bottomTextPosition;  // label position
            public static int topTextSize;        // label size
            public static int buttonDistance;  // space between arround buttons
            // menu loccations
            public static int moveButtonsPosition;  // position move buttons

            public static int moveButtonsHeigth;   // size move buttons

            public static string moveButtonsFont;
            public static float moveButtonsFontSize;
            public static FontStyle moveButtonsFontStyle;

            public static int keyboardPosition;

            // text for buttons
            public static string bigFont;
            public static float bigFontSizeScaleFactor;
            public static FontStyle bigFontStyle;
            public static string smallFont;
            public static float smallFontSizeScaleFactor;
            public static FontStyle smallFontStyle;

            // color information per sudoku number (contrast/kind of background)
            public static string sudoDigits = "123456789abcdefghijklmnopqrstuvwL";
            public static Color[] colArray;

            // location of sudoku
            public static int sudokuPosition;
 
            public static void configurationFromFile()
            {
                // At displayHeigth 800 the vertical layout is: board from y 30, keyboard at 510,
                // move buttons from 606 to 651, and bottom text from 660 to 700. Every value
                // scales with displayHeigth and is truncated by integer division.
                buttonDistance = VarSudoConfig.DisplaySize.displayHeigth * 2 / 800;
                bigFont = "Microsoft Sans Serif";
                bigFontSizeScaleFactor = 1.9f;
                bigFontStyle = FontStyle.Regular;
                smallFont = "Microsoft Sans Serif";
                smallFontSizeScaleFactor = 4.0f;
                smallFontStyle = FontStyle.Regular;
                sudokuPosition = VarSudoConfig.DisplaySize.displayHeigth * 30 / 800;
                // The top label height equals the board's top offset, so it fills exactly the
                // space above the board.
                topTextSize = sudokuPosition;
                bottomTextSize = VarSudoConfig.DisplaySize.displayHeigth * 40 / 800;
                bottomTextPosition = VarSudoConfig.DisplaySize.displayHeigth * 660 / 800;
                moveButtonsPosition = VarSudoConfig.DisplaySize.displayHeigth * 606 / 800;
                moveButtonsHeigth = VarSudoConfig.DisplaySize.displayHeigth * 45/800;
                moveButtonsFont = "Arial";
                moveButtonsFontSize= 20f * VarSudoConfig.DisplaySize.displayHeigth / 800f;
                moveButtonsFontStyle = FontStyle.Regular;
                keyboardPosition = 510 * VarSudoConfig.DisplaySize.displayHeigth / 800;
                //                                         0          1       2       3    4         5              6            7        8            9       
                Color[] colArr = { Color.White, Color.Yellow, Color.Lime, Color.Brown, Color.Tomato, Color.Chocolate, Color.DarkOrange, Color.DarkBlue, Color.Olive, Color.GreenYellow,
                               Color.Turquoise, Color.Indigo, Color.Violet, Color.Teal, Color.Cyan, Color.Gold, Color.Purple, Color.Magenta, Color.DeepPink,
                               Color.RoyalBlue, Color.SpringGreen, Color.SeaGreen, Color.ForestGreen, Color.Orange, Color.LightCoral, Color.Silver, Color.Gray, Color.Maroon,
                               Color.RosyBrown, Color.Sienna, Color.Peru, Color.Wheat, Color.Red, Color.Beige, Color.BurlyWood
                };
                // A fresh array is built and assigned on every call, so calling again discards any
                // changes made to colArray.
                colArray = colArr;
            }
        }
    }
}
