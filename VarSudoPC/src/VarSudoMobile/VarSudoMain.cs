/*
 * A setup form takes the user through three screens: board size, sub-block shape, then rule set.
 * It then opens the puzzle form VarSudoMobile with the chosen settings. The same twelve buttons s0
 * are relabelled on each screen, and the last two also serve as s1, the Load DB / Create pair.
 * button_Click updates rows, cols, rule2Used, databaseMode or sudokuRulesInt according to
 * currentScreen, then redraws through the setScreen table indexed by currentScreen. Entry counts
 * come from the per-shape file named by VarSudoMobile.getDBFile.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace VarSudoMobile
{
	public class VarSudoMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		// All constants to define menue size and locations for the
		// three differen screens to set sudoku properties
		//
		// And then the different members to store the rutine to use for initialisation
		// the set of different menues to use.
		//
		private int  buttonNr = 0;
		/// <summary>
		/// Indexes 0..9 are choice buttons and 10..11 are Load DB / Create. Each button's TabIndex
		/// equals its index, which button_Click relies on.
		/// </summary>
		private System.Windows.Forms.Button[] s0 = new System.Windows.Forms.Button[12]; // size
		private System.Windows.Forms.Button[] s1 = new System.Windows.Forms.Button[2] ; // Load DB, Create
		
		/// <summary>
		/// Index into setScreen: 1 size, 2 shape, 3 rules, 4 starts the game.
		/// </summary>
		private int currentScreen = 1; // tmp initialisation
		/// <summary>
		/// True when an odd-index "(2)" shape is chosen; the square rule is then fixed on,
		/// otherwise the color rule is.
		/// </summary>
		private bool rule2Used = true; // tmp init
		private int rows = 3;
		private int cols = 3;
		private bool databaseMode = true;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemMenu;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemBack;
		private System.Windows.Forms.MenuItem menuItemVersion;
		private System.Windows.Forms.MenuItem menuItemBack2;
		private System.Windows.Forms.MenuItem menuItemNext;
		private System.Windows.Forms.Label labelSudoku;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Label labelStatsField;
		/// <summary>
		/// One 0/1 flag per rule button 0..7. It is created in setS2, so setS3 needs setS2 to have
		/// run first.
		/// </summary>
		private int[] sudokuRulesInt;

		// The different menues for set up of sudoku properties
		//
		private delegate void MainScreen();
		private MainScreen[] setScreen;
		
		private VarSudoMobile sudokuPlayer;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		public VarSudoMain()
		{
			// System fcilities: Display size and menu size data initialisation
			//

			VarSudoConfig.configurationFromFile(true);
			// Configuration runs before InitializeComponent because the layout reads the config
			// statics.
			InitializeComponent();
			
			BackColor = VarSudoConfig.ConfigureScreen.bgFormColor;
			
			// s1 refers to the same Button objects as s0[10] and s0[11], not to copies.
			s1[0] = s0[10];
			s1[1] = s0[11];
			
			// Starts with Load DB (index 10) selected.
			buttonNr = s0.Length - 2;
			
			// Table order matches the currentScreen values; index 0 would exit the application.
			setScreen = new MainScreen[]{new MainScreen(Application.Exit), new MainScreen(this.setS1), new MainScreen(this.setS2), new MainScreen(this.setS3), new MainScreen(this.setLast)};
			
			setScreen[currentScreen]();
			
		}
		
		public void disableMenuEntry()
		{
			menuItemBack2.Enabled = false;
		}
		
		private void setLast()
		{
			sudokuPlayer = new VarSudoMobile(rows, cols, sudokuRulesInt, databaseMode, rule2Used, this);
			menuItemBack2.Enabled = true;
			sudokuPlayer.Show();
		}
		
		/// <summary>
		/// Labels buttons 0..9 as 3x3 to 12x12 and highlights index size-3; e.g. a 3x3 shape has
		/// size 9 and lights button 6.
		/// </summary>
		private void setS1()
		{
			labelSudoku.Text = "Sudoku";
			labelStatus.Text = "Size";
			for (int i=0; i < s0.Length - 2; i++)
			{
				String n = (i+3).ToString();
				s0[i].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				s0[i].Text = n + "x" + n;
				s0[i].Visible = true;
			}
			s0[rows * cols - 3].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
			setAction("Set Rules");
			labelStatsField.Text =
				"DB Entries: " + allStats();

		}
		
		private void setS2()
		{
			int[] subKind;
			int i;
			// For size 9, subKind becomes 1,0,3,3,0,...: button 0 is 1x9, button 1 is hidden,
			// button 2 is 3x3 and button 3 is 3x3 (2).
			findSubSizeNumbers(out subKind, rows * cols);
			int sudoSize = rows * cols;
			labelSudoku.Text = "Sudo "+sudoSize+"x"+sudoSize;
			labelStatus.Text = "Subsize";
			for(i = 0; i < subKind.Length; i ++)
			{
				if(subKind[i] > 0)
				{
					s0[i].Visible = true;
					int r = subKind[i];
					int c = sudoSize / subKind[i];
					s0[i].Text = r + "x" + c;
					if (i % 2 == 1) 
					{
						s0[i].Text += " (2)";
					}
					s0[i].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
					if (rule2Used) 
					{
						if (r == rows && c == cols && i % 2 == 1)
						{
							s0[i].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
						}
					}
					else
					{
						if (r == rows && c == cols && i % 2 == 0)
						{
							s0[i].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
						}
					}
				}
				else
				{
					s0[i].Visible = false;
				}
			}
			setAction("Set Rules");
			// A new array each time this screen is shown discards earlier rule choices.
			sudokuRulesInt = new int[8];
			labelStatsField.Text =
				"DB Entries: " + databaseStats(rows, cols, rule2Used, null);
		}
		private void setS3()
		{
			// Row and column rules always start on, plus square with rule2Used or color without
			// it.
			sudokuRulesInt[0] = 1;
			sudokuRulesInt[1] = 1;
			labelSudoku.Text = "Sudoku "+(rows*cols)+"x"+(rows*cols);
			labelStatus.Text = "("+rows+"x"+cols+") Rules";
			if (rule2Used) 
			{
				sudokuRulesInt[2] = 1;
			}
			else
			{
				sudokuRulesInt[2] = 0;
				sudokuRulesInt[3] = 1;
			}
			for(int i = 0; i < 8; i ++)
			{
				s0[i].Visible = true;
				if(sudokuRulesInt[i] == 1)
				{
					s0[i].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
				}
				else
				{
					s0[i].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				}
			}
			s0[9].Visible = false;
			s0[8].Visible = false;
			// A 1xN shape has no blocks, so square and color are cleared and hidden.
			if (rows == 1)
			{
				sudokuRulesInt[2] = 0;
				sudokuRulesInt[3] = 0;
				s0[2].Visible = false;
				s0[3].Visible = false;
			}
			s0[0].Text = "(0) Row";
			s0[1].Text = "(1) Column";
			s0[2].Text = "(2) Square";
			s0[3].Text = "(3) Color";
			s0[4].Text = "(4) \\ Diagonal";
			s0[5].Text = "(5) / Diagonal";
			s0[6].Text = "(6) Topology";
			s0[7].Text = "(7) Arithmetic";
			setAction("Create");
			labelStatsField.Text =
				"DB Entries: " + databaseStats(rows, cols, rule2Used, sudokuRulesInt);
		}
		
		/// <summary>
		/// Highlights whichever of Load DB / Create buttonNr selects and sets databaseMode to
		/// match; any other buttonNr changes nothing.
		/// </summary>
		private void setAction(String text)
		{
			if(buttonNr == s0.Length - 2)
			{
				s1[0].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
				s1[1].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				s1[0].Text = "Load DB";
				s1[1].Text = text;
				databaseMode = true;
			}
			else if(buttonNr == s0.Length - 1)
			{
				s1[0].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				s1[1].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
				s1[0].Text = "Load DB";
				s1[1].Text = text;
				databaseMode = false;
			}

		}

		private void findSubSizeNumbers(out int[] subKind, int size)
		{
			subKind = new int[s0.Length - 2];
			
			// Fills pairs for each divisor j up to size/2: the even slot is the plain shape and
			// the odd slot the "(2)" variant. Only j=1 gets 0 in its odd slot. E.g. size 12 gives
			// 1,0,2,2,3,3,4,4,6,6.
			for(int i = 0, j = 1; j <= size / 2 && i < s0.Length - 2; j ++)
			{
				if(size % j == 0)
				{
					subKind[i++] = j;
					if(i < 2)
					{
						subKind[i++] = 0;
					}
					else
					{
						subKind[i++] = j;
					}
				}
			}
		}
		
		/// <summary>
		/// Maps a shape button to rows and cols; e.g. size 9, button 2 gives 3x3 with rule2Used
		/// false, and button 3 the same shape with rule2Used true. Button 1 has subKind 0 and is
		/// hidden by setS2.
		/// </summary>
		private void findSubKindRowCols(int subKindNumber)
		{
			int[] subKind;
			
			int size = rows * cols;
			findSubSizeNumbers(out subKind, size);
			if (subKindNumber < subKind.Length) 
			{
				rows = subKind[subKindNumber];
				cols = size / rows;
				if (subKindNumber % 2 == 1) 
				{
					rule2Used = true;
				}
				else
				{
					rule2Used = false;
				}
			}
		}
		
		private void button_Click(object sender, System.EventArgs e)
		{
			Button b = (Button)sender;
			if (b == null)
			{
				return;
			}
			int i = b.TabIndex;
			switch(currentScreen)
			{
				case 1:
					if (i == s0.Length - 2 || i == s0.Length - 1) // DB, Create
					{
						buttonNr = i;
						// Sizes 3, 5, 7 and 11 have only the 1xN shape. Here Load DB advances to
						// screen 2, and the call at the end of this method then starts the game at
						// once.
						if (i == s0.Length - 2 && 
							rows == 1 && 
							(cols == 3 || cols == 5 || cols == 7 || cols == 11)
							) 
						{
							buttonNext_Click(null, null);
						}
					}
					else // size
					{
						// Choosing a size resets the shape to 1xN without the "(2)" rule.
						rows = 1;
						cols = i + 3;
						rule2Used = false; // tmp init, default NO
					}
					break;
				
				case 2:
					if (i == s0.Length - 2 || i == s0.Length - 1) // DB, Create
					{
						buttonNr = i;
					}
					else
					{
						findSubKindRowCols(i);
					}
					break;
				
				case 3:
					if (i == s0.Length - 2 || i == s0.Length - 1) // DB, Create
					{
						buttonNr = i;
					}
					else
					{
						createRules(i);
					}
					break;
			}
			// Redraws the current screen after the state change. Load DB and Create then also
			// advance.
			setScreen[currentScreen]();
			if (i == s0.Length - 2 || i == s0.Length - 1) // DB, Create
			{
				buttonNext_Click(null, null);
			}
		}
		
		/// <summary>
		/// Toggles one rule flag. Topology (6) and Arithmetic (7) exclude each other: turning one
		/// on clears the other. Square is never toggled, and color is locked while rule2Used is
		/// false. Indexes 8 and 9 are ignored.
		/// </summary>
		private void createRules(int buttonIndex)
		{
			if(buttonIndex < 8)
			{
				if(buttonIndex == 6 && sudokuRulesInt[6] == 0 && sudokuRulesInt[7] == 1)
				{
					sudokuRulesInt[7] = 0;
				}
				if(buttonIndex == 7 && sudokuRulesInt[7] == 0 && sudokuRulesInt[6] == 1)
				{
					sudokuRulesInt[6] = 0;
				}
				if ((rule2Used && buttonIndex != 2) ||
				    (!rule2Used && buttonIndex != 2 && buttonIndex != 3))
				{
					if(sudokuRulesInt[buttonIndex] == 1)
					{
						sudokuRulesInt[buttonIndex] = 0;
					}
					else
					{
						sudokuRulesInt[buttonIndex] = 1;
					}
				}
			}
		}
		
		/// <summary>
		/// Never goes below screen 1.
		/// </summary>
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			if(currentScreen > 1)
			{
				currentScreen --;
				setScreen[currentScreen]();
			}
		}
		/// <summary>
		/// On screen 2 with Load DB selected, this starts a database game and returns to screen 1.
		/// Otherwise it advances, and reaching screen 4 runs setLast and then resets to screen 1.
		/// Delegate Equals compares target and method, so the check at 719 matches only setLast.
		/// </summary>
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if(currentScreen == 2 && buttonNr == s0.Length - 2) // DB
			{
				currentScreen = 1;
				setLast();
				setScreen[currentScreen]();
			}
			else
			{
				currentScreen++;
				setScreen[currentScreen]();
				
				if(setScreen[currentScreen].Equals(new MainScreen(setLast)))
				{
					currentScreen = 1;
					setScreen[currentScreen]();
				}
			}
			
		}

		/// <summary>
		/// Builds all controls from VarSudoConfig values. Buttons fill two columns, even indexes on
		/// the left and odd on the right, in row i/2, so twelve buttons make six rows.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = 
				new System.ComponentModel.ComponentResourceManager(typeof(VarSudoMain));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
		    this.menuItemMenu = new System.Windows.Forms.MenuItem();
		    this.menuItemVersion = new System.Windows.Forms.MenuItem();
		    this.menuItemBack2 = new System.Windows.Forms.MenuItem();
		    this.menuItemBack = new System.Windows.Forms.MenuItem();
		    this.menuItemExit = new System.Windows.Forms.MenuItem();
		    this.menuItemNext = new System.Windows.Forms.MenuItem();
			
			for(int i=0; i < s0.Length; i++)
			{
				s0[i] = new System.Windows.Forms.Button();
			}
		    this.labelSudoku = new System.Windows.Forms.Label();
		    this.labelStatus = new System.Windows.Forms.Label();
		    this.labelStatsField = new System.Windows.Forms.Label();
		    this.SuspendLayout();
		    // 
		    // mainMenu1
		    // 
		    this.mainMenu1.MenuItems.Add(this.menuItemMenu);
		    this.mainMenu1.MenuItems.Add(this.menuItemNext);
		    // 
		    // menuItemMenu
		    // 
		    this.menuItemMenu.MenuItems.Add(this.menuItemVersion);
		    this.menuItemMenu.MenuItems.Add(this.menuItemBack2);
		    this.menuItemMenu.MenuItems.Add(this.menuItemBack);
		    this.menuItemMenu.MenuItems.Add(this.menuItemExit);
		    this.menuItemMenu.Text = "Menu";
		    // 
		    // menuItemVersion
		    // 
		    this.menuItemVersion.Text = "Version Info";
		    this.menuItemVersion.Click += new System.EventHandler(this.menuItemVersion_Click);
		    // 
		    // menuItemBack
		    // 
		    this.menuItemBack.Text = "Back";
		    this.menuItemBack.Click += new System.EventHandler(this.buttonBack_Click);
		    // 
		    // menuItemExit
		    // 
		    this.menuItemExit.Text = "Exit";
		    this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
		    // 
		    // menuItemNext
		    // 
		    this.menuItemNext.Text = "Next";
		    this.menuItemNext.Click += new System.EventHandler(this.buttonNext_Click);
		    this.menuItemBack2.Enabled = false;
		    // 
		    // menuItemBack2
		    // 
		    this.menuItemBack2.Text = "Back to Last Game";
		    this.menuItemBack2.Click += new System.EventHandler(this.menuItemBack2_Click);
		    
		    int formWidth = VarSudoConfig.deviceWidth;
		    
		    int buttonDistance = VarSudoConfig.ConfigureScreen.buttonDistance;
			
			
		    int buttonWidth = VarSudoConfig.ConfigureScreen.buttonWidth;
		    int buttonHeigth = VarSudoConfig.ConfigureScreen.buttonHeigth;
			int buttonPosX1 = VarSudoConfig.ConfigureScreen.buttonPosX1;
			int buttonPosX2 = VarSudoConfig.ConfigureScreen.buttonPosX2;
			int buttonPosY1 = VarSudoConfig.ConfigureScreen.buttonPosY1;
			
			int labelMainTitle = VarSudoConfig.ConfigureScreen.labelMainTitle;
			int labelSubTitle = VarSudoConfig.ConfigureScreen.labelSubTitle;
			int labelStats = VarSudoConfig.ConfigureScreen.labelStats;
			
			
		    // 
		    // labelSudoku
		    // 
		    this.labelSudoku.Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.labelMainTitleFont, VarSudoConfig.ConfigureScreen.labelMainTitleFontSize, VarSudoConfig.ConfigureScreen.labelMainTitleFontStyle);
		    this.labelSudoku.ForeColor = System.Drawing.Color.White;
		    this.labelSudoku.Location = new System.Drawing.Point(buttonDistance, buttonDistance);
		    this.labelSudoku.Name = "labelSudoku";
		    this.labelSudoku.Size = new System.Drawing.Size(formWidth - buttonDistance*2, labelMainTitle);
		    this.labelSudoku.Text = "Sudoku";
		    this.labelSudoku.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		    // 
		    // labelStatus
		    // 
		    this.labelStatus.Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.labelSubTitleFont, VarSudoConfig.ConfigureScreen.labelSubTitleFontSize, VarSudoConfig.ConfigureScreen.labelSubTitleFontStyle);
		    this.labelStatus.ForeColor = System.Drawing.Color.White;
		    this.labelStatus.Location = new System.Drawing.Point(buttonDistance, buttonDistance*2+labelMainTitle);
		    this.labelStatus.Name = "labelStatus";
		    this.labelStatus.Size = new System.Drawing.Size(formWidth - buttonDistance*2, labelSubTitle);
		    this.labelStatus.Text = "Size";
		    this.labelStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		    // 
		    // labelStatsField
		    // 
		    // database stat
		    this.labelStatsField.Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.labelStatsFont, VarSudoConfig.ConfigureScreen.labelStatsFontSize, VarSudoConfig.ConfigureScreen.labelStatsFontStyle);
		    this.labelStatsField.ForeColor = System.Drawing.Color.White;
		    this.labelStatsField.Location = new System.Drawing.Point(buttonDistance, buttonDistance*10 + labelMainTitle + labelSubTitle + 6*buttonHeigth);
		    this.labelStatsField.Name = "labelStats";
		    this.labelStatsField.Size = new System.Drawing.Size(formWidth - buttonDistance*2, labelStats);
		    this.labelStatsField.Text = "DB Entries: ";
		    this.labelStatsField.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			
		    // 
		    // s0 buttons
		    // 
			for(int i=0; i<s0.Length; i++)
			{
				if(i%2 == 0)
				{
				    this.s0[i].Location = new System.Drawing.Point(buttonPosX1, buttonPosY1+(buttonHeigth+buttonDistance) * (i/2));
				}
				else
				{
				    this.s0[i].Location = new System.Drawing.Point(buttonPosX2, buttonPosY1+(buttonHeigth+buttonDistance) * (i/2)); // size
				}
				this.s0[i].Name = "button"+(i+1);
			    this.s0[i].Size = new System.Drawing.Size(buttonWidth, buttonHeigth); // size
			    this.s0[i].TabIndex = i;
			    this.s0[i].Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.buttonFont, VarSudoConfig.ConfigureScreen.buttonFontSize, VarSudoConfig.ConfigureScreen.buttonFontStyle);
			    this.s0[i].Text = (i + 3) + "x" + (i + 3);
			    this.s0[i].Click += new System.EventHandler(this.button_Click);
			}
		    // 
		    // VarSudoMain
		    // 
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(VarSudoConfig.deviceWidth, VarSudoConfig.deviceHeigth);
			
			for(int i=0; i < s0.Length; i++)
			{
			    this.Controls.Add(this.s0[i]);
			}
			
		    this.Controls.Add(this.labelStatus);
		    this.Controls.Add(this.labelSudoku);
		    this.Controls.Add(this.labelStatsField);
		    this.Menu = this.mainMenu1;
		    this.Name = "VarSudoMain";
		    this.Text = "VarSudoMobile";
		    this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Returns 0 when the file is missing. Otherwise it counts lines starting with '0'..'7':
		/// all of them when sr is null, else only those whose first space-separated word equals the
		/// selected rule indexes joined together, e.g. flags 1,1,1,0,0,0,0,0 give "012".
		/// </summary>
		private int databaseStats(int r, int c, bool r2u, int[] sr){
			int s = 0;
			
			String sudokuDataBase = VarSudoMobile.getDBFile(r,c,r2u);
			
			if(File.Exists(sudokuDataBase)) // Hit Create -> Test DB for rules
			{
				StreamReader inputFile = File.OpenText(sudokuDataBase);
				while (!inputFile.EndOfStream)
				{
					String line = inputFile.ReadLine();
					if (line == null || line == "") continue;
					if (line[0] >= '0' && line[0] <= '7')
					{
						if (sr == null) 
						{
							s++;
						}
						else // Test array of rules
						{
							String sudoRules = "";
							for(int i=0; i<sr.Length; i++)
							{
								if(sr[i]==1)
								{
									sudoRules += i;
								}
							}
							String[] words = line.Split(' ');
							if (words[0]==sudoRules)
							{
								s++;
							}
						}
					}
				}
				inputFile.Close();
			}
			
			return s;
		}

		/// <summary>
		/// Sums entries over every shape of the current size. r2u flips before each index, so even
		/// indexes count as false and odd ones as true, matching findSubKindRowCols. Zero entries
		/// are skipped.
		/// </summary>
		private int allStats() {
			int[] subKind;

			int s = 0;
			bool r2u = true;
			
			findSubSizeNumbers(out subKind, rows * cols);
			for(int i = 0; i < subKind.Length; i ++)
			{
				r2u = !r2u;
				if(subKind[i] > 0)
				{
					int r = subKind[i];
					int c = rows * cols / subKind[i];
					s += databaseStats(r, c, r2u, null);
				}
			}
			
			return s;
		}

		
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
		private void menuItemVersion_Click(object sender, System.EventArgs e)
		{
			VarSudoMobile.GetVersion();
		}
		/// <summary>
		/// This menu entry is enabled only after setLast has created sudokuPlayer.
		/// </summary>
		private void menuItemBack2_Click(object sender, System.EventArgs e)
		{
			sudokuPlayer.Show();
			sudokuPlayer.BringToFront();
		}
		
	}
}
