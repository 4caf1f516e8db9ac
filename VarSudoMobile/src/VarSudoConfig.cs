/*
 * Holds the device screen size and derives from it the layout used by two screens, all kept in
 * static fields shared across the program. configurationFromFile first lets DisplaySize optionally
 * read the device height and width from a config file beside the assembly. It then scales them to
 * a 480:800 portrait display based on the larger side. ConfigureScreen and SudokuScreen then
 * compute positions, sizes and font sizes as proportions of that display height and width. The
 * call order matters, because both screen classes read DisplaySize's fields.
 */
namespace VarSudoMobile
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// The device size starts at 480 by 800 and stays so unless a config file is read that sets it.
    /// </summary>
    internal class VarSudoConfig
    {
        public const int ppcVersion = 1;
        public static int deviceWidth = 480;  // default values
        public static int deviceHeigth = 800;

        /// <summary>
        /// DisplaySize must run before the other two, since they compute from its displayHeigth and
        /// displayWidth, which are zero until it has run once. With file false, the current static
        /// device values are used as they are.
        /// </summary>
        public static void configurationFromFile(bool file)
        {
            DisplaySize.configurationFromFile(file);
            ConfigureScreen.configurationFromFile();
            SudokuScreen.configurationFromFile();
        }

        public static class DisplaySize
        {                           // unscaled displayHeigth - 800/displayWidth - 480, Ipaq hasty large resolution !!!!
            /// <summary>
            /// Both are zero until configurationFromFile has run, and every layout value in the
            /// screen classes is derived from them.
            /// </summary>
            public static int displayWidth;          // scaled to device -  setted displayHeigth in ConfigurationFromFile funktion
            public static int displayHeigth;         // scaled to device           -- " --    displayWidth

            public static void configurationFromFile(bool file)
            {
                if (file)
                {
                    setFromFile();
                }

                // The larger device side becomes the display height and the width is 480/800 of it
                // with integer truncation. For example 480x800 gives 800 and 480, while 800x480 in
                // landscape also gives 800 and 480; 640x480 gives 640 and 384.
                if (VarSudoConfig.deviceHeigth >= VarSudoConfig.deviceWidth)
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
            /// Reads lines of the form key=value. Empty lines and lines starting with '#' are
            /// skipped, only the first two parts of the split are used, and unknown keys are
            /// ignored. Keys are compared exactly, so a key written with spaces around it does not
            /// match. Returns true only when the whole file was read without an exception.
            /// </summary>
            private static bool setFromFile()
            {
                // A key left out of the file keeps its current value, since both values are written
                // back after a good read.
                int deviceHeigth = VarSudoConfig.deviceHeigth;
                int deviceWidth = VarSudoConfig.deviceWidth;
                bool found = false;
                string[] line;
                string fileLine;
                string file = getConfigFile();
                FileStream fs;
                StreamReader sr = null;

                try
                {
                    // A missing or unreadable file throws here, goes to the catch, shows the
                    // message and leaves both device values unchanged.
                    fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                    sr = new StreamReader(fs, Encoding.ASCII);
                    
                    while (!sr.EndOfStream)
                    {
                        fileLine = sr.ReadLine();
                        if (fileLine != null)
                        {
                            if (fileLine != string.Empty && fileLine[0] != '#')     // not lined out!
                            {                  
                                line = fileLine.Split('=');
                                if (line.Length >= 2)
                                {
                                    if (line[1] != null)          // key = content // 0 = key // 1 = content
                                    {
                                        if (line[1] != string.Empty)
                                        {
                                            if (line[0] == "deviceHeigth")
                                            {
                                                // A value that int.Parse cannot read throws and
                                                // skips the write-back below, so neither value
                                                // changes, even one that parsed fine on an earlier
                                                // line.
                                                deviceHeigth = int.Parse(line[1]);
                                            }

                                            if (line[0] == "deviceWidth")
                                            {
                                                deviceWidth = int.Parse(line[1]);
                                            }
                                        }  
                                    }
                                }
                            } 
                        }
                    }
                    
                    VarSudoConfig.deviceHeigth = deviceHeigth;
                    VarSudoConfig.deviceWidth = deviceWidth;

                    found = true;
                }
                catch (Exception)
                {
                    MessageBox.Show("Config file error, use standard value deviceHeigth=800, deviceWidth=400");
                }

                // The reader is closed on both the success and the error path; closing the
                // StreamReader also closes the FileStream under it.
                if (sr != null)
                {
                    sr.Close();
                }

                return found;
            }

            private static string getConfigFile()
            {
                // the file is looked for beside the assembly.
                string location = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The file name is appended with a backslash separator to the assembly's
                // directory.
                return location + "\\VarSudoMobile.cfg";
            }
        }

        public static class ConfigureScreen
        {  // Configurationsbildschirm (ConfigureScreen)

            public static Color bgFormColor = System.Drawing.Color.Black;
            public static int buttonDistance;        // space in top of button and on left and right side
            public static int buttonWidth;           // button width
            public static int buttonHeigth;          // button heigth
            public static int buttonPosX1;           // left button start pos
            public static int buttonPosX2;           // right button start pos
            public static int buttonPosY1;           // also right button start pos

            public static int labelMainTitle;        // start of mainTitle eg. VarSudo
            public static string labelMainTitleFont;  // dont forget to change fontsizes than
            public static FontStyle labelMainTitleFontStyle;

            public static int labelSubTitle;         // subTitle eg. for sudokusize
            public static string labelSubTitleFont;    // dont forget to change fontsizes than
            public static FontStyle labelSubTitleFontStyle;

            public static float labelMainTitleFontSize;    // the fontsizes
            public static float labelSubTitleFontSize;

            public static int labelStats;                    // start of Stats at bottom
            public static string labelStatsFont;
            public static float labelStatsFontSize;
            public static FontStyle labelStatsFontStyle;

            public static string buttonFont;
            public static float buttonFontSize;
            public static FontStyle buttonFontStyle;

            public static Color backgroundColor = System.Drawing.Color.Silver;
            public static Color selectionColor = System.Drawing.Color.Gold;

            public static void configurationFromFile()
            {
                // Every size here is a fraction of an 800 high display, so at height 800 the gap
                // is 5 and at 640 it is 4.
                buttonDistance = ((VarSudoConfig.DisplaySize.displayHeigth) * 5) / 800;
                // Two buttons share the display width less four gaps, e.g. (480-20)/2 = 230.
                buttonWidth = ((VarSudoConfig.DisplaySize.displayWidth) - (buttonDistance * 4)) / 2;
                buttonHeigth = ((VarSudoConfig.DisplaySize.displayHeigth) * 78) / 800;
                buttonPosX1 = buttonDistance;
                // The right button starts one button width plus three gaps in. At width 480 and
                // gap 5 this gives 245, so the row is 5 gap, 230 button, 10 gap, 230 button, 5
                // gap, which adds up to 480.
                buttonPosX2 = ((VarSudoConfig.DisplaySize.displayWidth) - (buttonDistance * 4)) / 2 + buttonDistance * 3;
                buttonPosY1 = ((VarSudoConfig.DisplaySize.displayHeigth) * 150) / 800;

                buttonFont = "Tahoma";
                buttonFontStyle = FontStyle.Bold;

                // At height 800 the main title value is 84, and the subtitle and stats values are
                // half of it, 42.
                labelMainTitle = ((VarSudoConfig.DisplaySize.displayHeigth) * 84) / 800;
                labelMainTitleFont = "Arial";
                labelMainTitleFontStyle = FontStyle.Regular;
                labelSubTitle = labelMainTitle / 2;
                labelSubTitleFont = "Arial";
                labelSubTitleFontStyle = FontStyle.Regular;
                labelStats = labelMainTitle / 2;
                labelStatsFont = "Arial";
                labelStatsFontStyle = FontStyle.Regular;

                // Font sizes scale linearly with display height. At 800 they are 10, 28, 14 and
                // 10; at 640 they become 8, 22.4, 11.2 and 8.
                labelStatsFontSize = (10f * VarSudoConfig.DisplaySize.displayHeigth) / 800f;
                labelMainTitleFontSize = (28f * VarSudoConfig.DisplaySize.displayHeigth) / 800f;
                labelSubTitleFontSize = (14f * VarSudoConfig.DisplaySize.displayHeigth) / 800f;
                buttonFontSize = (10f * VarSudoConfig.DisplaySize.displayHeigth) / 800f;
            }
        }

        public static class SudokuScreen
        {              // layout (sudokuScreen)

            public static int sudokuPosition;       // hoch - runter 
            public static int buttonDistance;
            public static int bottomTextSize;
            public static int bottomTextPosition;
            public static int topTextSize;
            public static int moveButtonsPosition;
            public static int moveButtonsHeigth;
            public static int keyboardPosition;
            public static string sudoDigits = "123456789abcdefghijklmnopqrstuvwL";

            public static string bigFont;
            public static float bigFontSizeScaleFactor;
            public static FontStyle bigFontStyle;

            public static string smallFont;
            public static float smallFontSizeScaleFactor;
            public static FontStyle smallFontStyle;

            public static string moveButtonsFont;
            public static float moveButtonsFontSize;
            public static FontStyle moveButtonsFontStyle;

            public static Color[] colArray;

            public static void configurationFromFile()
            {
                buttonDistance = ((VarSudoConfig.DisplaySize.displayHeigth) * 2) / 800;
                bigFont = "Microsoft Sans Serif";
                // At height 800 the values are 30 for the grid, 510 for the keyboard, 606 for the
                // move buttons and 660 for the bottom text, so these positions rise in that order
                // down the screen.
                sudokuPosition = ((VarSudoConfig.DisplaySize.displayHeigth) * 30) / 800; // values submitted from ipaq size
                topTextSize = sudokuPosition;
                // Unlike the other sizes, these two scale factors are fixed and do not depend on
                // the display height.
                bigFontSizeScaleFactor = 4.0F;   // values of -4,54 und so for 8x8sudoku 
                smallFontSizeScaleFactor = 8.2F; // eg. 9 von 16x16 hat der scale faktor 7,9 für 
                bottomTextSize = ((VarSudoConfig.DisplaySize.displayHeigth) * 40) / 800;
                moveButtonsFontSize = (10f * VarSudoConfig.DisplaySize.displayHeigth) / 800f;
                bigFontStyle = FontStyle.Regular;
                smallFont = "Microsoft Sans Serif";
                smallFontStyle = FontStyle.Regular;
                bottomTextPosition = ((VarSudoConfig.DisplaySize.displayHeigth) * 660) / 800;
                moveButtonsPosition = ((VarSudoConfig.DisplaySize.displayHeigth) * 606) / 800;
                moveButtonsHeigth = ((VarSudoConfig.DisplaySize.displayHeigth) * 45) / 800;
                moveButtonsFont = "Arial";
                moveButtonsFontStyle = FontStyle.Regular;
                keyboardPosition = (510 * VarSudoConfig.DisplaySize.displayHeigth) / 800;

                // A new array of 35 colors is built on each call and replaces colArray.
                Color[] colors = new Color[] 
                {       
                    Color.White, 
                    Color.Yellow, 
                    Color.Lime, 
                    Color.Brown, 
                    Color.Tomato, 
                    Color.Chocolate, 
                    Color.DarkOrange, 
                    Color.DarkBlue, 
                    Color.Olive, 
                    Color.GreenYellow, 
                    Color.Turquoise, 
                    Color.Indigo, 
                    Color.Violet, 
                    Color.Teal, 
                    Color.Cyan, 
                    Color.Gold, 
                    Color.Purple, 
                    Color.Magenta, 
                    Color.DeepPink, 
                    Color.RoyalBlue, 
                    Color.SpringGreen, 
                    Color.SeaGreen, 
                    Color.ForestGreen, 
                    Color.Orange, 
                    Color.LightCoral, 
                    Color.Silver, 
                    Color.Gray, 
                    Color.Maroon, 
                    Color.RosyBrown, 
                    Color.Sienna, 
                    Color.Peru, 
                    Color.Wheat, 
                    Color.Red, 
                    Color.Beige, 
                    Color.BurlyWood 
                };

                colArray = colors;
            }
        }
    }
}
