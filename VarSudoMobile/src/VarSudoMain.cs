/*
 * Runs the start form of the Sudoku game as a three-step wizard that picks a board size, a
 * subdivision into rows and columns, and a set of rules, then opens a VarSudoMobile game window
 * with those choices. The same twelve buttons are reused on every step. setS1, setS2 and setS3
 * relabel and recolour them. button_Click updates rows, cols, rule2Used or sudokuRulesInt for the
 * current step and redraws it, and buttonNext_Click and buttonBack_Click move currentScreen
 * through the setScreen table. Pressing Load DB on the subdivision step skips the rules step, and
 * each step shows how many matching lines the database files hold.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace VarSudoMobile {
	public class VarSudoMain : Form {
		private IContainer components;
		/// <summary>
		/// Signature shared by the step renderers stored in setScreen.
		/// </summary>
		delegate void MainScreen();
		private MenuItem menuItemMenu;
		private MenuItem menuItemExit;
		private MenuItem menuItemBack;
		private MenuItem menuItemVersion;
		private MenuItem menuItemBack2;
		private MainMenu mainMenu1;
		/// <summary>
		/// Buttons 0 to 9 are the step's choices; 10 and 11 form the last row and are aliased by s1
		/// as the Load DB and action buttons.
		/// </summary>
		private Button[] s0 = new Button[12];
		private Button[] s1 = new Button[2];

		private Label labelSudoku;
		private Label labelStatus;
		private Label labelStatsField;
		/// <summary>
		/// Index into setScreen: 1 size, 2 subdivision, 3 rules, 4 opens the game; 0 is never
		/// reached because Back stops at 1.
		/// </summary>
		private int currentScreen = 1;
		/// <summary>
		/// One flag per rule button 0 to 7, where 1 means selected; it is reallocated empty by
		/// setS2.
		/// </summary>
		int[] sudokuRulesInt;
		MainScreen[] setScreen;
		/// <summary>
		/// Which of the two action buttons is selected: 10 means Load DB (databaseMode true), 11
		/// means create.
		/// </summary>
		int buttonNr;
		bool rule2Used = true;
		/// <summary>
		/// rows * cols is the board size; the default 3 and 3 gives 9x9.
		/// </summary>
		int rows = 3;
		int cols = 3;
		bool databaseMode = true;
        MenuItem menuItemNext;

        VarSudoMobile sudokuPlayer; 
		
		public VarSudoMain() {
            // Called before InitializeComponent, which reads sizes, fonts and colours from
            // VarSudoConfig.
            VarSudoConfig.configurationFromFile(true);
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = VarSudoConfig.ConfigureScreen.bgFormColor;

			// Must run after InitializeComponent, which creates the buttons being aliased here.
			s1[0] = s0[10];
			s1[1] = s0[11];

			this.buttonNr = this.s0.Length - 2;
			this.setScreen = new MainScreen[] {new MainScreen(Application.Exit), 
												  new MainScreen(this.setS1),
												  new MainScreen(this.setS2),
												  new MainScreen(this.setS3),
												  new MainScreen(this.setLast)};
			// Draws the size step as the first screen.
			this.setScreen[this.currentScreen]();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )
			{
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VarSudoMain));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemVersion = new System.Windows.Forms.MenuItem();
            this.menuItemBack2 = new System.Windows.Forms.MenuItem();
            this.menuItemBack = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemNext = new System.Windows.Forms.MenuItem();
            for (int i = 0; i < s0.Length; i++)
            {
                this.s0[i] = new System.Windows.Forms.Button();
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
            // 
            // menuItemBack2
            // 
            this.menuItemBack2.Enabled = false;
            this.menuItemBack2.Text = "Back to Last Game";
            this.menuItemBack2.Click += new System.EventHandler(this.menuItemBack2_Click);
            // 
            // external vars for main board
            //            
            int disp = VarSudoConfig.DisplaySize.displayWidth;
            int dist = VarSudoConfig.ConfigureScreen.buttonDistance;
            int butW = VarSudoConfig.ConfigureScreen.buttonWidth;
            int butH = VarSudoConfig.ConfigureScreen.buttonHeigth;
            int b1X = VarSudoConfig.ConfigureScreen.buttonPosX1;
            int b2X = VarSudoConfig.ConfigureScreen.buttonPosX2;
            int b1Y = VarSudoConfig.ConfigureScreen.buttonPosY1;
            int lTitle = VarSudoConfig.ConfigureScreen.labelMainTitle;
            int lSub = VarSudoConfig.ConfigureScreen.labelSubTitle; 
            int lSta = VarSudoConfig.ConfigureScreen.labelStats;
            //
            // labelSudoku
            //
            this.labelSudoku.Font = 
                new Font(VarSudoConfig.ConfigureScreen.labelMainTitleFont, 
                        VarSudoConfig.ConfigureScreen.labelMainTitleFontSize,
                        VarSudoConfig.ConfigureScreen.labelMainTitleFontStyle);
            this.labelSudoku.ForeColor = Color.White;
            this.labelSudoku.Location = new System.Drawing.Point(dist, dist);
            this.labelSudoku.Name = "labelSudoku";
            this.labelSudoku.Size = new System.Drawing.Size(disp-dist*2, lTitle);
            this.labelSudoku.Text = "Sudoku";
            this.labelSudoku.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //  
            // labelStatus
            // 
            this.labelStatus.Font = new Font(VarSudoConfig.ConfigureScreen.labelSubTitleFont,
                        VarSudoConfig.ConfigureScreen.labelSubTitleFontSize,
                        VarSudoConfig.ConfigureScreen.labelSubTitleFontStyle);
            this.labelStatus.ForeColor = Color.White;
            this.labelStatus.Location = new System.Drawing.Point(dist, dist*2+lTitle);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(disp - dist*2, lSub);
            this.labelStatus.Text = "Size";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // labelStatsField
            // 
            this.labelStatsField.Font = new Font(VarSudoConfig.ConfigureScreen.labelStatsFont,
                        VarSudoConfig.ConfigureScreen.labelStatsFontSize,
                        VarSudoConfig.ConfigureScreen.labelStatsFontStyle);
            this.labelStatsField.ForeColor = Color.White;
            this.labelStatsField.Location = new System.Drawing.Point(dist,dist*10+lTitle+lSub+6*butH);
            this.labelStatsField.Name = "labelStats";
            this.labelStatsField.Size = new System.Drawing.Size(disp - dist * 2, lSta);
            this.labelStatsField.Text = "DB Entries: ";
            this.labelStatsField.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // LOAD DB                    SEARCH DB
            // 
            for (int a = 0; a < s0.Length; a++)
            {
                if (a % 2 == 0)
                {
                    s0[a].Location = new System.Drawing.Point(b1X, b1Y + (butH + dist) * (a / 2));
                }
                else
                {

                    s0[a].Location = new System.Drawing.Point(b2X, b1Y + (butH + dist) * (a / 2));
                }
                s0[a].Name = "button" + (a + 1);
                s0[a].Size = new System.Drawing.Size(butW, butH);
                s0[a].TabIndex = a;
                s0[a].Font = new Font(VarSudoConfig.ConfigureScreen.buttonFont,
                        VarSudoConfig.ConfigureScreen.buttonFontSize,
                        VarSudoConfig.ConfigureScreen.buttonFontStyle);
                s0[a].Text = (a + 3) + "x" + (a + 3);
                s0[a].Click += new System.EventHandler(this.button_Click);
            }
            // 
            // VarSudoMain
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(VarSudoConfig.deviceWidth, VarSudoConfig.deviceHeigth);
            for (int b = 0; b < s0.Length; b++)
            {
                this.Controls.Add(this.s0[b]);
            }
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelSudoku);
            this.Controls.Add(this.labelStatsField);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.Menu = this.mainMenu1;
            this.Name = "VarSudoMain";
            this.Text = "VarSudoMobile";
            this.ResumeLayout(false);

        }
		#endregion

		public void disableMenuEntry() {
			menuItemBack2.Enabled = false;
		}

		#region screens
		private void setLast() {
			// A new game window is built each time from the current choices and keeps a reference
			// to this form.
			this.sudokuPlayer = new VarSudoMobile(this.rows,
				this.cols,
				this.sudokuRulesInt,
				this.databaseMode,
				this.rule2Used,
				this);
            // Enables the menu entry that reopens this window through menuItemBack2_Click.
            menuItemBack2.Enabled = true;
			this.sudokuPlayer.Show();

		}

		private void setS1() {
			this.labelSudoku.Text = "Sudoku";
			this.labelStatus.Text = "Size";
			for (int a = 0; a < s0.Length - 2; a++) {
				string b = (a + 3).ToString();
				this.s0[a].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				this.s0[a].Text = b + "x" + b;
				this.s0[a].Visible = true;
			}
			// A size button sets rows to 1 and cols to index + 3, so rows * cols - 3 is the index
			// of the chosen size button; the default 3x3 highlights button 6, "9x9".
			this.s0[rows * cols - 3].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
			this.setAction("Set Rules");
			this.labelStatsField.Text = "DB Entries: " + this.allStats();
		}
        
        /// <summary>
        /// Sets the secound screen with sub versions of the selected size
        /// </summary>
		private void setS2() {

			int[] subKind;
			// For a 9x9 board this gives {1,0,3,3,0,...}: button 0 shows "1x9", button 1 is
			// hidden, 2 shows "3x3" and 3 shows "3x3 (2)".
			this.findSubSizeNumbers(out subKind, this.rows * this.cols);
			int a, size = this.rows * this.cols;
			this.labelSudoku.Text = "Sudo " + size + "x" + size;
			this.labelStatus.Text = "Subsize";
			for (a = 0; a < subKind.Length; a++) {
				if (subKind[a] > 0) {
					this.s0[a].Visible = true;
					int x = subKind[a], y = size/subKind[a];
					this.s0[a].Text = x+"x"+y;
					// Odd slots are the variants that use rule 2 (Square).
					if (a % 2 == 1) {
						this.s0[a].Text += " (2)";
					}
					this.s0[a].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
					if (this.rule2Used) {
						if (x == rows && y == cols && a % 2 == 1) {
							this.s0[a].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
						}
					}
					else {
						if (x == rows && y == cols && a % 2 == 0) {
							this.s0[a].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
						}
					}

				}
				else {
					this.s0[a].Visible = false;
				}
			}
			setAction("Set Rules");
			// Clears the rule choice whenever this step is shown; setS3 depends on this array
			// existing.
			this.sudokuRulesInt = new int[8];
			this.labelStatsField.Text = "DB Entries: " + this.databaseStats(rows, cols, rule2Used, null);
		}


		private void setS3() {

			// Row and column are set again on every redraw, so a click on them in createRules is
			// always undone.
			this.sudokuRulesInt[0] = 1;
			this.sudokuRulesInt[1] = 1;

			this.labelSudoku.Text = "Sudoku " + this.rows * this.cols + "x" + this.rows * this.cols;
			this.labelStatus.Text = "(" + this.rows + "x" + this.cols + ") Rules";
			if (this.rule2Used) {
				this.sudokuRulesInt[2] = 1;
			}
			else {
				this.sudokuRulesInt[2] = 0;
				this.sudokuRulesInt[3] = 1;
			}
			// labels
			for (int a = 0; a < 8; a++) {
				this.s0[a].Visible = true;
				if (this.sudokuRulesInt[a] == 1) {
					this.s0[a].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
				}
				else {
					this.s0[a].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				}
			}
			this.s0[9].Visible = false;
			this.s0[8].Visible = false;

			//Hide


			if (this.rows == 1) {
				this.sudokuRulesInt[2] = 0;
				this.sudokuRulesInt[3] = 0;
				this.s0[2].Visible = false;
				this.s0[3].Visible = false;
			}

			this.s0[0].Text = "(0) Row";
			this.s0[1].Text = "(1) Column";
			this.s0[2].Text = "(2) Square";
			this.s0[3].Text = "(3) Color";
			this.s0[4].Text = "(4) \\ Diagonal";
			this.s0[5].Text = "(5) / Diagonal";
			this.s0[6].Text = "(6) Topology";
			this.s0[7].Text = "(7) Arithmetic";

			this.setAction("Create");

			this.labelStatsField.Text = "DB Entries: " + this.databaseStats(rows, cols, rule2Used, this.sudokuRulesInt);

		}
		#endregion

		#region helpers
		private void setAction(string text) {
			if (this.buttonNr == this.s0.Length - 2) {
				this.s1[0].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
				this.s1[1].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				this.s1[0].Text = "Load DB";
				this.s1[1].Text = text;
				this.databaseMode = true;
			}
			else if (this.buttonNr == this.s0.Length - 1) {
				this.s1[0].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
				this.s1[1].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
				this.s1[0].Text = "Load DB";
				this.s1[1].Text = text;
				this.databaseMode = false;
			}
		}


		/// <summary>
		/// Fills slot pairs for each divisor b from 1 to size / 2. The even slot is the plain
		/// variant and the odd slot is the rule-2 variant, except that slot 1 stays 0 because 1xN
		/// has no boxes. For 12 the divisors 1, 2, 3, 4 and 6 give {1,0,2,2,3,3,4,4,6,6}, which
		/// exactly fills the ten slots.
		/// </summary>
		private void findSubSizeNumbers(out int[] subKind, int size) {
			subKind = new int[this.s0.Length - 2];
			for (int a = 0, b = 1; b <= size / 2 && a < this.s0.Length - 2; b++) {
				if (size % b == 0) {
					subKind[a] = b;
					a++;
					if (a < 2) {
						subKind[a] = 0;
						a++;
					}
					else {
						subKind[a] = b;
						a++;
					}
				}
			}
		}

		private void findSubKindRowCols(int subKindNumber) {
			int[] subKind;
			int size = this.rows * this.cols;
			this.findSubSizeNumbers(out subKind, size);
			// Indices 10 and 11 are the action buttons and leave rows and cols unchanged.
			if (subKindNumber < subKind.Length) {
				this.rows = subKind[subKindNumber];
				this.cols = size / this.rows;
				if (subKindNumber % 2 == 1) {
					this.rule2Used = true;
				}
				else {
					this.rule2Used = false;
				}
			}
		}
		#endregion

		#region buttons
		private void button_Click(object sender, System.EventArgs e) {
			Button button = (Button)sender;
			if (button != null) {
				// TabIndex equals the button's index in s0, as assigned in InitializeComponent.
				int i = button.TabIndex;
				// set rows/cols
				switch (this.currentScreen) {
					case 1:
						if (i == this.s0.Length - 2 || i == this.s0.Length - 1) {
							this.buttonNr = i;
							// Sizes 3, 5, 7 and 11 yield only the 1xN subdivision, so Load DB
							// advances at once. Together with the advance below, the subdivision
							// step is passed straight through to the game.
							if (i == s0.Length - 2 && this.rows == 1 && (this.cols == 3 ||this.cols == 5 ||this.cols == 7 ||this.cols == 11) ) {
								this.buttonNext_Click(null, null);
							}
						}
						else {
							this.rows = 1;
							this.cols = i+3;
							this.rule2Used = false;
						}
						break;
					case 2:

						if (i == this.s0.Length - 2 || i == this.s0.Length - 1) {
							this.buttonNr = i;
						}
						this.findSubKindRowCols(i);
						break;
					case 3:
						if (i == this.s0.Length - 2 || i == this.s0.Length - 1) {
							this.buttonNr = i;
						}
						this.createRules(i);
						break;
				}
				// than change screen
				this.setScreen[this.currentScreen]();

				// If Load or search clicked, than just go to next screen.
				if (i == this.s0.Length - 2 || i == this.s0.Length - 1) {
					this.buttonNext_Click(null, null);
				}
			}
		}

		private void createRules(int buttonIndex) {
			if (buttonIndex < 8) {
				// 6 = Topology
				if (buttonIndex == 6) {
					if (this.sudokuRulesInt[6] == 0 && this.sudokuRulesInt[7] == 1) {
						this.sudokuRulesInt[7] = 0;
					}
				}
				if (buttonIndex == 7) {
					if (this.sudokuRulesInt[7] == 0 && this.sudokuRulesInt[6] == 1) {
						this.sudokuRulesInt[6] = 0;
					}
				}
				// 2 == area
				if ((this.rule2Used && buttonIndex != 2) || (!this.rule2Used && buttonIndex != 2 && buttonIndex != 3)) {
					if (this.sudokuRulesInt[buttonIndex] == 1) {
						this.sudokuRulesInt[buttonIndex] = 0;
					}
					else {
						this.sudokuRulesInt[buttonIndex] = 1;
					}
				}
			}
		}
		#endregion

		#region menu
        /// <summary>
        /// Back pressed
        /// </summary>
		private void buttonBack_Click(object sender, System.EventArgs e) {
			// Stops at 1 so that Back never reaches index 0, which would call Application.Exit.
			if (this.currentScreen > 1) {
				this.currentScreen--;
				this.setScreen[this.currentScreen]();
			}
		}
        /// <summary>
        /// Next pressed
        /// </summary>
		private void buttonNext_Click(object sender, System.EventArgs e) {
			// Load DB on the subdivision step opens the game with the empty rule set allocated by
			// setS2, then returns to the size step.
			if (this.currentScreen == 2 && this.buttonNr == s0.Length - 2) {
				this.currentScreen = 1;
				this.setLast();
				this.setScreen[this.currentScreen]();
			}
			else {
				this.currentScreen++;
				this.setScreen[this.currentScreen]();
				// Delegates with the same target and method compare equal, so this holds only
				// after setLast was reached at index 4. The form then returns to the size step.
				if (this.setScreen[currentScreen] == new MainScreen(this.setLast)) {
					this.currentScreen = 1;
					this.setScreen[this.currentScreen]();
				}
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e) {
			Application.Exit();
		}

		private void menuItemVersion_Click(object sender, System.EventArgs e) {
			VarSudoMobile.GetVersion();
		}

        /// <summary>
        /// Shows last game
        /// </summary>
		private void menuItemBack2_Click(object sender, System.EventArgs e) {
			// Requires setLast to have run once; the menu entry stays disabled until then.
			this.sudokuPlayer.Show();
			this.sudokuPlayer.BringToFront();
		}
        #endregion

        #region stats
		private int databaseStats(int r, int c, bool r2u, int[] sr) {
			int anz = 0;
			// The file is chosen by rows, cols and whether rule 2 is used.
			string dbFile = VarSudoMobile.getDBFile(r,c,r2u);
			if (File.Exists(dbFile)) {
				StreamReader fs = File.OpenText(dbFile);
				while (!fs.EndOfStream) {
					string inString = fs.ReadLine();
					if (inString != null && inString != "") {
						// Only lines starting with a digit 0 to 7 count as entries.
						if (inString[0] == '0' || inString[0] == '1' || inString[0] == '2' || inString[0] == '3' || inString[0] == '4' || inString[0] == '5' || inString[0] == '6' || inString[0] == '7') {
							if (sr == null) {
								anz++;
							}
							else {
								// Builds the indices of the selected rules as one string, e.g.
								// rules 0, 1, 2 and 4 give "0124", which must equal the line's
								// first space-separated field.
								string sudoRules = "";
								for (int a = 0; a < sr.Length; a++) {
									if (sr[a] == 1) {
										sudoRules += a;
									}
								}
								string[] split = inString.Split(' ');

								if (split[0] == sudoRules) { anz++; }
							}
						}
					}
				}
				fs.Close();
			}
			return anz;
		}

		private int allStats() {
			int[] rowCol;
			int anz = 0;
			// Starts true so that the first toggle gives false for slot 0: even slots count plain
			// files and odd slots count rule-2 files, matching findSubKindRowCols.
			bool rule2 = true;
			this.findSubSizeNumbers(out rowCol, this.rows * this.cols);
			for (int a = 0; a < rowCol.Length; a++) {
				rule2 = !rule2;
				// Empty slots, such as slot 1, are skipped; the sum covers every subdivision of
				// the current size.
				if (rowCol[a] > 0) {
					anz += this.databaseStats(rowCol[a], this.rows * this.cols / rowCol[a], rule2, null);
				}
			}
			return anz;
		}
		#endregion
	}
}
