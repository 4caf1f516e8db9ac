/*
 * Holds static layout data shared by the setup form and the puzzle form. First the device size is
 * taken from defaults or from a key=value config file. Then display, button, label and font
 * metrics are scaled linearly from an 800-pixel reference height. configurationFromFile must run
 * before any form reads these fields, because ConfigureScreen and SudokuScreen derive everything
 * from DisplaySize.displayHeigth and deviceWidth, which DisplaySize sets first. Running it again
 * recomputes all values.
 */
using System;
using System.Windows.Forms;

namespace VarSudoMobile
{
	internal class VarSudoConfig
	{
		// PC: 	0
		public const int ppcVersion = 0;
		
		/// <summary>
		/// Order matters: DisplaySize must fill displayHeigth before the other two classes scale
		/// from it. With file false, the device size already in the fields is used.
		/// </summary>
		public static void configurationFromFile(bool file)
		{
			DisplaySize.configurationFromFile(file);
			ConfigureScreen.configurationFromFile();
			SudokuScreen.configurationFromFile();
		}
		
		//
		// Display data, size defined in configuration file
		
		public static int deviceWidth  = 480;
		/// <summary>
		/// Defaults used when no file is read, when the file lacks a key, or when reading it fails.
		/// </summary>
		public static int deviceHeigth = 800;
		
		
		/// <summary>
		/// Derives the logical display size from the device size.
		/// </summary>
		public static class DisplaySize
		{
			// Sudoku layout and Menue layout
			public static int displayWidth;
			public static int displayHeigth;

			/// <summary>
			/// Takes the longer side as display height and a width of 480/800 of it, so portrait
			/// 480x800 and landscape 800x480 both give height 800 and width 480.
			/// </summary>
			public static void configurationFromFile(bool file) // bool = flase, no read from file
			{
				if (file)
				{
					setFromFile();
				}
				if (deviceHeigth >= deviceWidth) // "Normal" Handheld Form Factors
				{
					displayHeigth = deviceHeigth;           // 800
					// Integer division truncates; e.g. deviceHeigth 1024 gives 1024*480/800 = 614.
					displayWidth  = deviceHeigth * 480 / 800; // 480
				}
				else // (deviceHeigth < deviceWidth) // Smartphone Form Factors
				{
					displayHeigth = deviceWidth;           // 800
					displayWidth  = deviceWidth * 480 / 800; // 480
				}
			}
			
			/// <summary>
			/// Keys the file leaves out keep their current size. After a parse or open error the
			/// existing sizes are kept.
			/// </summary>
			private static bool setFromFile()
			{
				// Values collect in locals and are written back only after the whole file parsed,
				// so any exception leaves both device fields unchanged.
				int h = deviceHeigth, w = deviceWidth;
				String line;
				bool setFromFileOK = false;
				
				String cFile = getConfigFile();
				System.IO.FileStream   fs = null;
				System.IO.StreamReader sr = null;
				try
				{
					fs = new System.IO.FileStream(cFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					sr = new System.IO.StreamReader(fs,  
						System.Text.Encoding.ASCII);
					while ((sr.EndOfStream)==false)
					{
						line = sr.ReadLine();
						// Empty lines and lines starting with '#' are skipped.
						if (line == null || line == "" || line[0] == '#') continue;
						// Splits at each '='; only the first two pieces are used, e.g.
						// "deviceWidth=480" gives key "deviceWidth" and value "480". Keys match
						// exactly, including case and spaces, and a later line for the same key
						// overrides an earlier one.
						String[] splitFileString = line.Split('=');
						if (splitFileString.Length < 2) continue;
						if (splitFileString[1] == null || splitFileString[1]=="") 
							continue;
						if (splitFileString[0] == "deviceHeigth")
						{
							// Int32.Parse throws on non-numeric text, which jumps to the catch and
							// discards every value read so far.
							h = Int32.Parse(splitFileString[1]);
						}
						if (splitFileString[0] == "deviceWidth")
						{
							w = Int32.Parse(splitFileString[1]);
						}
					}
					deviceHeigth = h;
					deviceWidth = w;
					setFromFileOK = true;
				}
				catch(Exception)
				{
					System.Windows.Forms.MessageBox.Show("Config file error, use standard value deviceHeigth=800, deviceWidth=400");
				}
				
				if(sr != null)
				{
					// Closing the StreamReader also closes the underlying FileStream.
					sr.Close(); // Close the text file.
				}
				
				return setFromFileOK;
			}
			
			/// <summary>
			/// Relative path, resolved against the process's current working directory.
			/// </summary>
			private static String getConfigFile()
			{
				String s = ".";
				return s + "\\VarSudoMobile.cfg";
			}
			 
		}
		
		/// <summary>
		/// Pixel layout and fonts for the setup form. Call it only after
		/// DisplaySize.configurationFromFile has run.
		/// </summary>
		public static class ConfigureScreen
		{
			
			public static int buttonDistance;
		
			public static int buttonWidth;
			public static int buttonHeigth;
			public static int buttonPosX1;
			public static int buttonPosX2;
			public static int buttonPosY1;
			
			public static int labelMainTitle;
			public static String labelMainTitleFont;
			public static System.Drawing.FontStyle labelMainTitleFontStyle;
			public static int labelSubTitle;
			public static String labelSubTitleFont;
			public static System.Drawing.FontStyle labelSubTitleFontStyle;
			public static float labelMainTitleFontSize;
			public static float labelSubTitleFontSize;
			public static int labelStats;
			public static String labelStatsFont;
			public static System.Drawing.FontStyle labelStatsFontStyle;
			public static float labelStatsFontSize;
			public static String buttonFont;
			public static System.Drawing.FontStyle buttonFontStyle;
			public static float buttonFontSize;
			
			public static void configurationFromFile()
			{
				// At displayHeigth 800 and deviceWidth 480: gap 5, button height 78, first button
				// row at y 150, button width (480-20)/2 = 230. Widths scale from deviceWidth,
				// heights from displayHeigth.
				buttonDistance = DisplaySize.displayHeigth * 5 / 800;
				buttonWidth    = (deviceWidth - buttonDistance * 4) / 2;
				buttonHeigth   = DisplaySize.displayHeigth * 78 / 800;
				buttonPosX1    = buttonDistance;
				// Second column starts after the first button plus three gaps: 230+15 = 245, so
				// its right edge at 475 leaves a 5-pixel margin on a 480-wide form.
				buttonPosX2    = (deviceWidth - buttonDistance * 4) / 2 + buttonDistance*3;
				buttonPosY1    = DisplaySize.displayHeigth * 150 / 800;
				
				buttonFont = "Tahoma"; //"Arial", "Tahoma", "Times New Roman", "Microsoft Sans Serif"
				buttonFontStyle = System.Drawing.FontStyle.Bold;

				labelMainTitle = DisplaySize.displayHeigth * 84 / 800;
				labelMainTitleFont = "Arial"; //"Arial", "Tahoma", "Times New Roman", "Microsoft Sans Serif"
				labelMainTitleFontStyle = System.Drawing.FontStyle.Regular;

				// Subtitle and stats label heights are half the title height, 42 at height 800.
				labelSubTitle  = labelMainTitle / 2;
				labelSubTitleFont = "Arial"; //"Arial", "Tahoma", "Times New Roman", "Microsoft Sans Serif"
				labelSubTitleFontStyle = System.Drawing.FontStyle.Regular;

				labelStats = labelMainTitle / 2;
				labelStatsFont = "Arial"; //"Arial", "Tahoma", "Times New Roman", "Microsoft Sans Serif"
				labelStatsFontStyle = System.Drawing.FontStyle.Regular;

				// Font sizes in points scale the same way, e.g. 20 at height 800 and 10 at height
				// 400.
				labelStatsFontSize  = 20.0f * DisplaySize.displayHeigth / 800.0f;
				
				labelMainTitleFontSize = 56.0f * DisplaySize.displayHeigth / 800.0f;
				labelSubTitleFontSize   = 28.0f * DisplaySize.displayHeigth / 800.0f;
				buttonFontSize   = 20.0f * DisplaySize.displayHeigth / 800.0f;

			}
			
			/// <summary>
			/// Form background, unselected button color and highlight for the selected choice, used
			/// by VarSudoMain.
			/// </summary>
			public static System.Drawing.Color bgFormColor    = System.Drawing.Color.Black;
			public static System.Drawing.Color backgroundColor = System.Drawing.Color.Silver;
			public static System.Drawing.Color selectionColor = System.Drawing.Color.Gold;
		}
		/// <summary>
		/// Metrics for the puzzle screen, scaled from displayHeigth. At height 800 the board starts
		/// at y 30, the keyboard at 510, the move buttons at 606 and the bottom text at 660.
		/// </summary>
		public static class SudokuScreen
		{
			public static int bottomTextSize;
			public static int bottomTextPosition;
			public static int topTextSize;

			// Font size, and size for "square drawing"
			public static String bigFont;
			public static float bigFontSizeScaleFactor;
			public static System.Drawing.FontStyle bigFontStyle;
			
			public static String smallFont;
			public static float smallFontSizeScaleFactor;
			public static System.Drawing.FontStyle smallFontStyle;
			
			/// <summary>
			/// Null until configurationFromFile fills it with 35 colors.
			/// </summary>
			public static System.Drawing.Color[] colArray;
			
			// Start position for sudoku display
			public static int sudokuPosition;
			
			// definitions for the additional menue system
			//
			public static int buttonDistance;
			
			public static int moveButtonsPosition;
			
			public static int moveButtonsHeigth;
			
			public static String moveButtonsFont;
			public static float moveButtonsFontSize;
			public static System.Drawing.FontStyle moveButtonsFontStyle;

			public static int keyboardPosition;

			public static void configurationFromFile()
			{
				buttonDistance = DisplaySize.displayHeigth *  2 / 800;
				bigFont = "Microsoft Sans Serif"; // "Arial"
				sudokuPosition = DisplaySize.displayHeigth * 30 / 800;
				topTextSize = sudokuPosition;
				// Both scale factors are fixed constants and do not depend on the display size.
				bigFontSizeScaleFactor   = 1.9f; // FormSize/3*0,5/3 // Text/square=0.56, 2.08
				smallFontSizeScaleFactor =  4.1f;
				bottomTextSize = DisplaySize.displayHeigth * 40  / 800;
				moveButtonsFontSize   = 20.0f * DisplaySize.displayHeigth / 800.0f;
				
				bigFontStyle  = System.Drawing.FontStyle.Regular; 
				smallFont    = "Microsoft Sans Serif";
				smallFontStyle  = System.Drawing.FontStyle.Regular;
				
				bottomTextPosition  = DisplaySize.displayHeigth * 660 / 800;
				moveButtonsPosition = DisplaySize.displayHeigth * 606 / 800;
				moveButtonsHeigth   = DisplaySize.displayHeigth * 45 / 800;
				
				moveButtonsFont = "Arial"; // Arial, Tahoma, Times New Roman,Microsoft Sans Serif
				moveButtonsFontStyle = System.Drawing.FontStyle.Regular;

				keyboardPosition = 510*DisplaySize.displayHeigth / 800;
				
				colArray = new System.Drawing.Color[]
				                {
					                System.Drawing.Color.White,
					                System.Drawing.Color.Yellow,
					                System.Drawing.Color.Lime,
					                System.Drawing.Color.Brown,
					                System.Drawing.Color.Tomato,
					                System.Drawing.Color.Chocolate,
					                System.Drawing.Color.DarkOrange,
					                System.Drawing.Color.DarkBlue,
					                System.Drawing.Color.Olive,
					                System.Drawing.Color.GreenYellow,
					                System.Drawing.Color.Turquoise,
					                System.Drawing.Color.Indigo,
					                System.Drawing.Color.Violet,
					                System.Drawing.Color.Teal,
					                System.Drawing.Color.Cyan,
					                System.Drawing.Color.Gold,
					                System.Drawing.Color.Purple,
					                System.Drawing.Color.Magenta,
					                System.Drawing.Color.DeepPink,
					                System.Drawing.Color.RoyalBlue,
					                System.Drawing.Color.SpringGreen,
					                System.Drawing.Color.SeaGreen,
					                System.Drawing.Color.ForestGreen,
					                System.Drawing.Color.Orange,
					                System.Drawing.Color.LightCoral,
					                System.Drawing.Color.Silver,
					                System.Drawing.Color.Gray,
					                System.Drawing.Color.Maroon,
					                System.Drawing.Color.RosyBrown,
					                System.Drawing.Color.Sienna,
					                System.Drawing.Color.Peru,
					                System.Drawing.Color.Wheat,
					                System.Drawing.Color.Red,
					                System.Drawing.Color.Beige,
					                System.Drawing.Color.BurlyWood
				                };

			}

			/// <summary>
			/// 33 symbols, set at declaration and so available before configurationFromFile runs.
			/// </summary>
			public static string sudoDigits = "123456789abcdefghijklmnopqrstuvwL";

		}
		
	}
}
