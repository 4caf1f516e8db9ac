/*
 * Runs one sudoku board as a form that either pages through puzzles stored in a text file for
 * play, or lets the user build a new puzzle. The grid is a fixed pool of 12x12 text boxes, of
 * which only the first (rows*cols)² are laid out. On-screen digit keys, arrow buttons and hardware
 * keys all feed codes into mode(i), which hands them to the load, create, geometry-choice or play
 * handler for the current varSudoMode. The text of menuSolve doubles as a phase marker that
 * menuSolve_Click reads, and topoColor holds per-cell state whose meaning depends on that phase.
 * Solving goes through a SudokuCalculator built by setSudokuCalculator, and a unique result is
 * appended to the puzzle and geometry files when no equivalent line is there yet.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace VarSudoMobile
{
	/// <summary>
	/// Sudoku playing and creation form.
	/// </summary>
	public class VarSudoMobile : System.Windows.Forms.Form
	{

		/// <summary>
		/// Input phase that mode() dispatches on: load and the two choose modes page through file
		/// entries, the create modes edit digits or group colours, and solve mode is normal play.
		/// </summary>
		private enum VarSudoMode
		{
			VarSudoLoadMode, 
			VarSudoCreateSetNumMode, 
			VarSudoCreateSetTopMode, 
			VarSudoCreateChooseTopoMode,
			VarSudoCreateChooseAriMode, 
			VarSudoSolveMode
		};

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuOptions;
		private System.Windows.Forms.MenuItem menuItemVersion;
		private System.Windows.Forms.MenuItem menuItemAutoConfigure;
		private System.Windows.Forms.MenuItem menuItemChangeConfiguration;
		private System.Windows.Forms.MenuItem menuItemChooseTopo;
		private System.Windows.Forms.MenuItem menuItemChooseSudo;
		private System.Windows.Forms.MenuItem menuItemShowPoss;
		private System.Windows.Forms.MenuItem menuItemBack;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuSolve;
		/// <summary>
		/// Pool of maxSudoRows² cell boxes; array index k always holds the box whose TabIndex is
		/// k+100, which textBox_GotFocus uses to recover k. Cells are addressed row-major with
		/// rows*cols cells per row, so on a 6x6 grid index 13 is zero-based row 2, column 1.
		/// </summary>
		private System.Windows.Forms.TextBox[] arrayTxtBox;
		/// <summary>
		/// Each block spans rows grid rows and cols grid columns; rows*cols is the side length
		/// (called orders) used throughout.
		/// </summary>
		private int rows = 3;
		private int cols = 3;
		/// <summary>
		/// One flag per rule index; after databaseLoadEntry it has eight entries. Index 2 adds
		/// block gaps, 3 to 5 add colour overlays, 6 and 7 need a topology or arithmetic string,
		/// and the last entry picks the calculator type in setSudokuCalculator.
		/// </summary>
		private int[] rules;
		/// <summary>
		/// One-based position of the shown puzzle among the counted file lines; loadMode changes it
		/// and databaseLoadEntry reads that line.
		/// </summary>
		private int databaseLoadNumber = 1;
		/// <summary>
		/// Same as databaseLoadNumber, for lines of the topology or arithmetic file.
		/// </summary>
		private int geoLoadNumber = 1;
		/// <summary>
		/// Per-cell state whose meaning depends on the phase. In play, 1 marks a cell that held a
		/// digit when solving started (locked, black), 0 a normal entry in the big font and 2 a
		/// candidate list in the small font; while drawing or choosing a geometry it holds the
		/// group number 1..orders, 0 for none. It is null until playSudoku runs, so the focus and
		/// key handlers need that first.
		/// </summary>
		private int[] topoColor;
		/// <summary>
		/// Cursor cell, shown red with '_' when empty; each handler restores the old cell's colour
		/// and text before moving it.
		/// </summary>
		private int arrayTxtBoxIndex;
		/// <summary>
		/// Digits typed while choosing an entry, built as dbNr*10+i; the down arrow jumps to it and
		/// the up arrow clears it.
		/// </summary>
		private int dbNr;
		/// <summary>
		/// Digit keys; key i has TabIndex 50+i so button1_Click maps it back to mode(i), and key 0
		/// is the blank key that clears a cell.
		/// </summary>
		private Button[] keyboardButton;
		private int databaseLoadNumberMax;
		private int geoLoadNumberMax;
		/// <summary>
		/// Set when the constructor got any active rule; databaseLoadEntry then counts only lines
		/// whose rule field equals sudokuRules.
		/// </summary>
		private bool dbModeRules;
		/// <summary>
		/// Passed to getDBFile to choose between the two puzzle file names.
		/// </summary>
		private bool rule2Used;
		/// <summary>
		/// Indices of active rules as digit characters, e.g. flags {0,1,0,1,0,0,0,0} give "13"; it
		/// is the first field of each puzzle line.
		/// </summary>
		private string sudokuRules = "";
		/// <summary>
		/// One character per cell in row-major order, '0' for empty; second field of a puzzle line
		/// and the seed for the solver.
		/// </summary>
		private string sudokuPreconfiguredNumbers = "";
		/// <summary>
		/// One character per cell naming its group, '0' for none; third field of a puzzle line and
		/// the whole of a geometry file line.
		/// </summary>
		private string sudoTopologyOrArithmetic = "";
		private VarSudoMode varSudoMode = VarSudoMode.VarSudoLoadMode;
		/// <summary>
		/// Solver for the current puzzle, set by solveSudoku or autoConfigurNumbers; the solution
		/// menu, the T button and checkEmptyFieldOrSolution read it, so they need a solve to have
		/// run first.
		/// </summary>
		private SudokuCalculator calcSudo;
		private VarSudoMain varSudoMain;
		/// <summary>
		/// Side length of the text box pool and so the largest grid the form can show.
		/// </summary>
		private int maxSudoRows = 12;
		private System.Windows.Forms.Label labelAuthor;
		private System.Windows.Forms.Label labelSolveState;
		private Button buttonLeft;
		private Button buttonRight;
		private Button buttonUp;
		private Button buttonDown;
		private Button buttonT;
		private Button buttonM;
		private Button buttonP;
		private Font fontBig;
		private Font fontSmall;
		/// <summary>
		/// How often each digit is on the board, index 0 for the first digit; rebuilt on every
		/// check.
		/// </summary>
		private int[] sudoStats;
		/// <summary>
		/// Colours from the screen config: index 0 is the plain cell background, index k colours
		/// group k and digit key k.
		/// </summary>
		private Color[] colArray;

		/// <summary>
		/// Copies the settings and derives sudokuRules and dbModeRules from the flags, then builds
		/// the controls. InitializeComponent must run before initSudokuField, which hides buttons
		/// that it creates; loadMode chooses between paging stored puzzles and starting an empty
		/// grid to fill in.
		/// </summary>
		public VarSudoMobile(int r, int c, int[] rulesInt, bool loadMode, bool rule2Usage, VarSudoMain vsm)
		{

			rows = r;
			cols = c;
			rules = rulesInt;
			rule2Used = rule2Usage;
			varSudoMain = vsm;

			colArray = VarSudoConfig.SudokuScreen.colArray;

			// check for special rules in sudoku rule array
			for(int ruleIndex = 0; ruleIndex < rules.Length; ruleIndex++)
			{
				if(rules[ruleIndex] == 1)
				{
					sudokuRules += ruleIndex;
				}
			}

			// set flag if it should start with choosing of rules
			if(sudokuRules != "")
			{
				dbModeRules = true;
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Cursor.Current = Cursors.WaitCursor;

			initSudokuField();

			if(loadMode)
			{
				loadScreen();
			}
			else
			{
				createScreen();
			}

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Paints rule overlays over the plain background, so callers reset the background first.
		/// The overlays run in index order, and on a cell shared by two rules the later colour
		/// wins.
		/// </summary>
		private void colorRules()
		{
			// set colors by digits in topology or arithmetic array
			if (rules[3] == 1) colorColorRule();
			if (rules[4] == 1) colorSlashDiagRule();
			if (rules[5] == 1) colorBackSlashDiagRule();
			if (rules[6] == 1) colorTopologyOrArithmeticRules();
			if (rules[7] == 1) colorTopologyOrArithmeticRules();
		}

		/// <summary>
		/// Colours each cell by its group character; cells past the end of the string keep their
		/// colour.
		/// </summary>
		private void colorTopologyOrArithmeticRules()
		{
			// set colors by digits in a special array
			for (int i = 0; i < rows*cols*rows*cols; i++)
			{
				if(i < sudoTopologyOrArithmetic.Length)
				{
					// Position in sudoDigits plus one selects the colour, so the first digit gives
					// colArray[1]; a character not in sudoDigits gives 0 and leaves the cell
					// unchanged.
					int j = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[i])+1;
					if(j != 0)
					{
						arrayTxtBox[i].BackColor = colArray[j];
					}
				}
			}
		}

		/// <summary>
		/// Resets every visible cell to the plain background colArray[0].
		/// </summary>
		private void initColorTopologyOrArithmeticRules()
		{
			// set colors by digits in a special array
			for (int i = 0; i < rows*cols*rows*cols; i++)
			{
                arrayTxtBox[i].BackColor = colArray[0];
			}
		}

		/// <summary>
		/// Marks the main diagonal: cell j lies on it when j is a multiple of orders+1, e.g. 0, 10,
		/// 20 up to 80 on 9x9.
		/// </summary>
		private void colorSlashDiagRule()
		{
			int orders = rows*cols;
			// color color rule
			for (int j = 0; j < rows*cols*rows*cols; j++)
			{
				if(j%(orders+1) == 0) 
				{
						arrayTxtBox[j].BackColor = Color.Peru;
				}
			}
		}

		/// <summary>
		/// Marks the anti-diagonal: multiples of orders-1 other than the first and last cell, e.g.
		/// 8, 16 up to 72 on 9x9.
		/// </summary>
		private void colorBackSlashDiagRule()
		{
			int orders = rows*cols;
			int sqr_orders = orders*orders;
			// color color rule
			for (int j = 0; j < rows*cols*rows*cols; j++)
			{
				if(j == 0 || j == (sqr_orders-1))
				{
					;
				}
				else
				{
					if(j%(orders-1) == 0) 
					{
						// With odd orders the centre cell lies on both diagonals and both get
						// Peru; with even orders the diagonals share no cell and this one gets
						// BurlyWood.
						if(orders%2 == 0)
							arrayTxtBox[j].BackColor = Color.BurlyWood;
						else
							arrayTxtBox[j].BackColor = Color.Peru;
					}
				}
			}
		}

		/// <summary>
		/// Gives each position inside a block its own colour, column in block plus row in block
		/// times cols, so indices run 0..orders-1.
		/// </summary>
		private void colorColorRule()
		{
			int orders = rows*cols;
			int sqr_orders = orders*orders;
			// color color rule
			for (int j = 0; j < sqr_orders; j++)
			{
				// For 2x3 blocks (orders 6), cell 7 is row 1, column 1: 7%6%3 = 1 plus 7/6%2*3 = 3
				// selects colArray[4].
				arrayTxtBox[j].BackColor = colArray[j%orders%cols+j/orders%rows*cols];
			}
		}

		/// <summary>
		/// Writes the puzzle string into the cells, blank for '0' or past its end, and resets each
		/// background.
		/// </summary>
		private void fillSudokuPreconfiguredNumbers()
		{
			for (int j = 0; j < rows*cols*rows*cols; j++)
			{
				if(j < sudokuPreconfiguredNumbers.Length && sudokuPreconfiguredNumbers[j] != '0')
				{
					arrayTxtBox[j].Text = sudokuPreconfiguredNumbers[j].ToString();
				}
				else
				{
					arrayTxtBox[j].Text = "";
				}
				arrayTxtBox[j].BackColor = colArray[0];
			}
		}

		/// <summary>
		/// Creates all maxSudoRows² cell boxes once, hidden and read-only so only the handlers
		/// change their text, then the digit keys for the current size.
		/// </summary>
		private void initSudokuField()
		{
			// all sudoku fields
			arrayTxtBox = new TextBox[maxSudoRows*maxSudoRows];
			TextBox l_arrayTxtBox;
			// max size of sudoku field
			for(int i=0; i < maxSudoRows; i++)
			{
				for(int j=0; j < maxSudoRows; j++)
				{
					l_arrayTxtBox = new TextBox();
					l_arrayTxtBox.Visible = false;
					// tab index for arrow keys
					int index = i*maxSudoRows+j;
					// Offset by 100 so cell boxes are told apart from buttons, which all use lower
					// TabIndex values.
					l_arrayTxtBox.TabIndex = index+100;
					l_arrayTxtBox.ReadOnly = true;
					// got focus event only for sudoku fields
					l_arrayTxtBox.GotFocus += new System.EventHandler(this.textBox_GotFocus);
					l_arrayTxtBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
					Controls.Add(l_arrayTxtBox);
					arrayTxtBox[index] = l_arrayTxtBox;
				}
			}

			// orders+1 keys: the blank key plus one per digit.
			int buttonLen = rows*cols;
			keyboardButton = new Button[buttonLen+1];
			Button l_keyboardButton;
			// max size of sudoku field
			if(buttonLen < 7)
			{
				for(int i=0; i <= buttonLen; i++)
				{
					// Key i takes slot i of buttonLen+1 equal slots across the device width.
					int pointX = VarSudoConfig.SudokuScreen.buttonDistance+(VarSudoConfig.deviceWidth*i/(buttonLen+1));
					int pointY = VarSudoConfig.SudokuScreen.keyboardPosition;
					int height = 2*VarSudoConfig.SudokuScreen.moveButtonsHeigth;
					int width = (VarSudoConfig.deviceWidth/(buttonLen+1))-(VarSudoConfig.SudokuScreen.buttonDistance*2);
					l_keyboardButton = new Button();
					l_keyboardButton.Location = new System.Drawing.Point(pointX, pointY);
					l_keyboardButton.Name = "button"+i;
					l_keyboardButton.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
					l_keyboardButton.Size = new System.Drawing.Size(width, height);
					if(i == 0)
					{
						l_keyboardButton.Text = "";
					}
					else
					{
						l_keyboardButton.Text = VarSudoConfig.SudokuScreen.sudoDigits[i-1].ToString();
					}
					l_keyboardButton.Click += new System.EventHandler(this.button1_Click);
					l_keyboardButton.BackColor = colArray[i];
					l_keyboardButton.TabIndex = 50+i;
					Controls.Add(l_keyboardButton);
					keyboardButton[i] = l_keyboardButton;
				}
			}
			else
			{
				for(int i=0; i <= buttonLen; i++)
				{
					// Two rows share the keys; the slot count is the key count rounded up to even,
					// half per row. For orders 9 there are 10 keys and 10 slots; for orders 8
					// there are 9 keys but still 10 slots.
					int pointX = VarSudoConfig.SudokuScreen.buttonDistance+(VarSudoConfig.deviceWidth*2*i/(buttonLen+1+((buttonLen+1)%2)));
					int pointY = VarSudoConfig.SudokuScreen.keyboardPosition;
					int height = VarSudoConfig.SudokuScreen.moveButtonsHeigth;
					int width = (VarSudoConfig.deviceWidth*2/(buttonLen+1+((buttonLen+1)%2)))-(VarSudoConfig.SudokuScreen.buttonDistance*2);
					l_keyboardButton = new Button();
					// Keys from (buttonLen+2)/2 on go to the second row; their slot is i minus
					// half the slot count, plus one when the key count is odd. For orders 8, keys
					// 5 to 8 take slots 1 to 4, so that row starts one slot in.
					if(i >=  ((buttonLen+2)/2))
					{
						pointX = VarSudoConfig.SudokuScreen.buttonDistance+(VarSudoConfig.deviceWidth*2*(i-(buttonLen+1+((buttonLen+1)%2))/2 + ((buttonLen+1)%2))/(buttonLen+1+((buttonLen+1)%2)));
						pointY = VarSudoConfig.SudokuScreen.keyboardPosition+VarSudoConfig.SudokuScreen.moveButtonsHeigth+VarSudoConfig.SudokuScreen.buttonDistance;
					}
					l_keyboardButton.Location = new System.Drawing.Point(pointX, pointY);
					l_keyboardButton.Name = "button"+i;
					l_keyboardButton.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
					l_keyboardButton.Size = new System.Drawing.Size(width, height);
					if(i == 0)
					{
						l_keyboardButton.Text = "";
					}
					else
					{
						l_keyboardButton.Text = VarSudoConfig.SudokuScreen.sudoDigits[i-1].ToString();
					}
					l_keyboardButton.Click += new System.EventHandler(this.button1_Click);
					l_keyboardButton.BackColor = colArray[i];
					l_keyboardButton.TabIndex = 50+i;
					Controls.Add(l_keyboardButton);
					keyboardButton[i] = l_keyboardButton;
				}
			}

			// The helper buttons only appear once a solve has run.
			buttonP.Visible = false;
			buttonT.Visible = false;
			buttonM.Visible = false;
		}

		/// <summary>
		/// Maps hardware keys on a cell onto the on-screen key codes. A digit d, with A, B and C as
		/// 10 to 12, is passed on only when d is at most orders; arrows become -1 left, -3 right,
		/// -4 down, -5 up, and M, T and P trigger the helper buttons.
		/// </summary>
		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			int buttonLen = rows*cols+1;
			Keys code = e.KeyCode;
			switch (code) 
			{
				case Keys.D0:
				case Keys.NumPad0:
					if(0 < buttonLen) { mode(0); }
					break;
				case Keys.D1:
				case Keys.NumPad1:
					if(1 < buttonLen) { mode(1); }
					break;
				case Keys.D2:
				case Keys.NumPad2:
					if(2 < buttonLen) { mode(2); }
					break;
				case Keys.D3:
				case Keys.NumPad3:
					if(3 < buttonLen) { mode(3); }
					break;
				case Keys.D4:
				case Keys.NumPad4:
					if(4 < buttonLen) { mode(4); }
					break;
				case Keys.D5:
				case Keys.NumPad5:
					if(5 < buttonLen) { mode(5); }
					break;
				case Keys.D6:
				case Keys.NumPad6:
					if(6 < buttonLen) { mode(6); }
					break;
				case Keys.D7:
				case Keys.NumPad7:
					if(7 < buttonLen) { mode(7); }
					break;
				case Keys.D8:
				case Keys.NumPad8:
					if(8 < buttonLen) { mode(8); }
					break;
				case Keys.D9:
				case Keys.NumPad9:
					if(9 < buttonLen) { mode(9); }
					break;
				case Keys.A:
					if(10 < buttonLen) { mode(10); }
					break;
				case Keys.B:
					if(11 < buttonLen) { mode(11); }
					break;
				case Keys.C:
					if(12 < buttonLen) { mode(12); }
					break;
				case Keys.Down:
					mode(-4);
					break;
				case Keys.Up:
					mode(-5);
					break;
				case Keys.Left:
					mode(-1);
					break;
				case Keys.Right:
					mode(-3);
					break;
				case Keys.M:
					buttonM_Click(sender, e);
					break;
				case Keys.T:
					if(buttonT.Visible) { buttonT_Click(sender, e); }
					break;
				case Keys.P:
					buttonP_Click(sender, e);
					break;
			}
		}

		/// <summary>
		/// Handles a tap on a cell. The first tap in load mode starts play by solving, so calcSudo
		/// and topoColor are set before the cursor moves. The old cursor cell gets back its normal
		/// colour (black when locked, blue otherwise) and loses its '_', then the tapped cell
		/// becomes the cursor.
		/// </summary>
		private void textBox_GotFocus(object sender, System.EventArgs e)
		{
			// when in load mode start solving
			if(varSudoMode == VarSudoMode.VarSudoLoadMode)
			{
				varSudoMode = VarSudoMode.VarSudoSolveMode;
				// Set cursor as hourglass
				Cursor.Current = Cursors.WaitCursor;
				// start the game
				solveSudoku();
				// Set cursor as default arrow
				Cursor.Current = Cursors.Default;
			}

			// restore text colors
			if(topoColor[arrayTxtBoxIndex] == 1)
			{
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
			}
			else
			{
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Blue;
			}
			if(arrayTxtBox[arrayTxtBoxIndex].Text == "_")
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "";
			}

			// next click may came from form
			int index = ((TextBox) sender).TabIndex;
			// only if its a sudoku field
			if(index > 99)
			{
				// two stuff: color text red and add '_' for empty text fields
				arrayTxtBoxIndex = index-100;
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
				if(arrayTxtBox[arrayTxtBoxIndex].Text == "")
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "_";
				}
			}
		}

		/// <summary>
		/// Places and shows the first orders² boxes. With rule 2 each block gets a 2-pixel gap
		/// before it. The cell size is the display width plus orders minus the gaps, divided by
		/// orders; fieldSize is then reset to deviceWidth plus orders minus the gaps minus orders
		/// cell sizes, and half of that plus one is the left margin.
		/// </summary>
		private void drawSudokuField()
		{
			// default at MainMenu.cs no blocks rule
			int blockBalance = 0;
			if(rules[2] == 1)
			{
				// rule that blocks are set
				blockBalance = 2;
			}

			int pointY = VarSudoConfig.SudokuScreen.sudokuPosition;
			int displaySize = VarSudoConfig.DisplaySize.displayWidth;
			int fieldSize = displaySize+rows*cols-(blockBalance*rows);
			// init field size in pixel
			int fieldElementSize = fieldSize/rows/cols;
			// correct blocks size to fit into screen
			fieldSize+=VarSudoConfig.deviceWidth-displaySize-fieldElementSize*rows*cols;
			// 3x3 sudokus are so small, that we need space between them
			int pointX = fieldSize/2+1;

			// number per line
			int orders = rows*cols;
			// Font sizes follow the cell size, so larger grids get smaller text.
			fontBig = new Font(VarSudoConfig.SudokuScreen.bigFont, fieldElementSize/VarSudoConfig.SudokuScreen.bigFontSizeScaleFactor, VarSudoConfig.SudokuScreen.bigFontStyle);
			fontSmall = new Font(VarSudoConfig.SudokuScreen.smallFont, fieldElementSize/VarSudoConfig.SudokuScreen.smallFontSizeScaleFactor, VarSudoConfig.SudokuScreen.smallFontStyle);

			// every sudoku rows
			for(int i=0; i < orders; i++)
			{
				// new line = new block
				if((i%rows) == 0)
				{
					// Gap before each band of rows grid rows.
					pointY+=blockBalance;
				}
				pointX = fieldSize/2+1;
				// every block
				for(int j=0; j < orders; j++)
				{
					// new block = a little space
					if((j%cols) == 0)
					{
						pointX+=blockBalance;
					}

					// point to sudoku array
					int index = i*orders+j;
					// Cells step by two pixels less than their size, so neighbouring boxes overlap
					// their borders.
					arrayTxtBox[index].Location = new System.Drawing.Point((fieldElementSize-2)*j+pointX, (fieldElementSize-2)*i+pointY);
					arrayTxtBox[index].Name = "txtSudokuSet" + index;
					arrayTxtBox[index].Size = new System.Drawing.Size(fieldElementSize, fieldElementSize);
					arrayTxtBox[index].WordWrap = true;
					arrayTxtBox[index].Multiline = true;
					arrayTxtBox[index].TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
					arrayTxtBox[index].Font = fontBig;
					arrayTxtBox[index].Visible = true;
					arrayTxtBox[index].ForeColor = System.Drawing.Color.Black;
				}
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Enters paging of stored puzzles and shows the entry at databaseLoadNumber; the first
		/// cell tap or the Play menu starts play.
		/// </summary>
		private void loadScreen()
		{
			buttonP.Visible = false;
			buttonT.Visible = false;
			buttonM.Visible = false;
			varSudoMode = VarSudoMode.VarSudoLoadMode;
			// no start button, start writing -> good for test mode
			menuSolve.Text = "Play";
			visibleKeyboardButtons();
			databaseLoadEntry();
			playSudoku();
		}

		private void menuItemBack_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public void menuItemVersion_Click(object sender, System.EventArgs e)
		{
			GetVersion();
		}

		/// <summary>
		/// Digits first, then layout and colours, because fillSudokuPreconfiguredNumbers resets the
		/// backgrounds that colorRules paints over. topoColor is recreated all zero, which drops
		/// any locks from an earlier game.
		/// </summary>
		private void playSudoku()
		{
			fillSudokuPreconfiguredNumbers();
			drawSudokuField();
			initColorTopologyOrArithmeticRules();
			colorRules();
			topoColor = new int[rows*cols*rows*cols];
		}

		/// <summary>
		/// Starts creation from an empty grid: both strings are cleared before playSudoku so it
		/// shows blank, uncoloured cells, with the cursor at cell 0.
		/// </summary>
		private void createScreen()
		{
			Cursor.Current = Cursors.WaitCursor;
			buttonP.Visible = false;
			buttonT.Visible = false;
			buttonM.Visible = false;
			sudokuPreconfiguredNumbers = "";
			sudoTopologyOrArithmetic = "";
			visibleKeyboardButtons();
			menuSolve.Text = "Set Numb";
			arrayTxtBoxIndex = 0;
			varSudoMode = VarSudoMode.VarSudoCreateSetNumMode;
			setStatus("Fill out Numbers");
			playSudoku();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// The active-rule count covers every entry but the last, and the last entry picks the
		/// type: 0 builds SudokuCalc, anything else SudokuEvenOddCalc, which also gets
		/// sudoTopologyOrArithmetic. With eight flags {0,1,0,0,0,0,0,1} the count is 1 and the
		/// second type is built.
		/// </summary>
		private void setSudokuCalculator(out SudokuCalculator s, int[] sudoSubsetArray, int[] parTopology, int[] inversParTopology)
		{
			// count the active rules
			int sum = 0;
			int lastIndex = sudoSubsetArray.Length-1;
			for (int i = 0; i < lastIndex; i++)
			{
				if(sudoSubsetArray[i] == 1)
				{
					sum++;
				}
			}
			// arithmetic rule active if the last digit of sudoSubsetArray > 0
			if(sudoSubsetArray[lastIndex] == 0)
			{
				// create default solver
				s = new SudokuCalc(rows, cols, sudoSubsetArray, sum, parTopology, inversParTopology);
			}
			else
			{
				// create topo/arith solver
				s = new SudokuEvenOddCalc(rows, cols, sudoSubsetArray, sum, sudoTopologyOrArithmetic, parTopology, inversParTopology);
			}
		}

		/// <summary>
		/// Solves the current puzzle and switches the form to play. Afterwards every cell holding
		/// text becomes locked (topoColor 1), every other cell turns blue, and the helper buttons
		/// appear.
		/// </summary>
		private void solveSudoku()
		{
			// calculate Topology vector
			int[] sudoTopology;
			int[] sudoInversTopology;
			int j;

			// instance all sudoku logics
			int orders = rows * cols;
			// The topology arrays come from sudoTopologyOrArithmetic, so that string must be set
			// before this call.
			getTopologyArray(orders, out sudoTopology, out sudoInversTopology);
			setSudokuCalculator(out calcSudo, rules, sudoTopology, sudoInversTopology);

			if(this.sudokuPreconfiguredNumbers != null && this.sudokuPreconfiguredNumbers != "")
			{
				// fill sudoku field with preconfigured numbers
				for(j=0;j < orders*orders && j < this.sudokuPreconfiguredNumbers.Length;j++)
				{
					calcSudo.sudoField.setField(j, this.sudokuPreconfiguredNumbers[j].ToString());
				}
			}

			// startSudokuSolver -1 not solveable, -2 solveable, 0 not startable
			int retCode;
			// A positive return code means the solver wants another call; only zero or a negative
			// code ends the loop.
			do
			{
				retCode = calcSudo.startSudokuSolver(calcSudo.sudoField);
			} while (retCode > 0);

			// -2 offers the Solve 1/Solve 2 toggle and -1 the way back to the chooser; any other
			// result is treated as unique: the cursor is marked again and the puzzle and geometry
			// are appended to their files when not yet there.
			switch (retCode)
			{
				case -2:
					menuSolve.Text = "Solve 1";
					setStatus("Multiple Solutions");
					break;
				case -1:
					menuSolve.Text = "Solve {}";
					setStatus("No Solution");
					break;
				default:
					menuSolve.Text = "Solve";
					calcSudo.showSolution();
					// VarSudo bug? colorchange on first set number
					arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
					if(arrayTxtBox[arrayTxtBoxIndex].Text == "")
					{
						arrayTxtBox[arrayTxtBoxIndex].Text = "_";
					}
					setStatus("Unique Solution");
					storeInDB();
					storeGeoInDB();
					break;
			}

			topoColor = new int[rows*cols*rows*cols];
			for (j = 0; j < rows*cols*rows*cols; j++)
			{
				if(this.arrayTxtBox[j].Text != "" && arrayTxtBox[j].Text != "_")
				{
					topoColor[j] = 1;
				}
				else
				{
					arrayTxtBox[j].ForeColor = Color.Blue;
				}
			}
			// enable the helper buttons
			buttonP.Visible = true;
			buttonT.Visible = true;
			buttonM.Visible = true;
		}

		/// <summary>
		/// Digit keys use TabIndex 50+i and the arrows 49, 47, 46 and 45, so subtracting 50 gives
		/// the same codes as hardware keys: -1 left, -3 right, -4 down, -5 up.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			int index = ((Button) sender).TabIndex;
			mode(index-50);
		}

		/// <summary>
		/// Acts on the current text of menuSolve: the Solve variants show solutions, Play starts
		/// solving, the four geometry texts confirm a drawn or chosen geometry, and Set Numb
		/// confirms the entered digits.
		/// </summary>
		private void menuSolve_Click(object sender, System.EventArgs e)
		{
			// get back sudoku field
			if(menuSolve.Text == "Solve {}")
			{
				backToChooseSudoku();
			}
			else if(menuSolve.Text == "Solve")
			{
				showSolution();
			}
			else if(menuSolve.Text == "Solve 2")
			{
				// The two solutions alternate, and the label names the one the next press will
				// show.
				showSolution2();
				menuSolve.Text = "Solve 1";
			}
			else if(menuSolve.Text == "Solve 1")
			{
				showSolution1();
				menuSolve.Text = "Solve 2";
			}
			else if(menuSolve.Text == "Play")
			{
				varSudoMode = VarSudoMode.VarSudoSolveMode;
				// Set cursor as hourglass
				Cursor.Current = Cursors.WaitCursor;
				solveSudoku();
				// Set cursor as default arrow
				Cursor.Current = Cursors.Default;
			}
			else if(menuSolve.Text == "Set Top" || menuSolve.Text == "Set Ari" || menuSolve.Text == "Choose Topo" || menuSolve.Text == "Choose Ari")
			{
				// Set cursor as hourglass
				Cursor.Current = Cursors.WaitCursor;
				// Removing the cursor's '_' keeps it out of the number string that
				// createSudoNumberString builds later.
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
				if(arrayTxtBox[arrayTxtBoxIndex].Text == "_") { arrayTxtBox[arrayTxtBoxIndex].Text = ""; }
				// An invalid topology changes nothing, so the user can keep editing it.
				if(fillSudoTopology())
				{
					varSudoMode = VarSudoMode.VarSudoSolveMode;
					// The logic is the same... for the first solveSudoku call and autoConfigurNumbers call
					if (!this.menuItemAutoConfigure.Checked)
					{
						this.solveSudoku();
					}
					else
					{
						menuItemAutoConfigure.Checked = false;
						menuItemAutoConfigure.Enabled = true;
						menuItemChangeConfiguration.Enabled = true;
						// Entered numbers are kept and only extended to a unique puzzle; without
						// any, random digits are seeded first: orders/2 of them below 7x7,
						// otherwise orders-1, e.g. 2 on 4x4 and 8 on 9x9.
						if(this.numbersSet())
						{
							this.autoConfigurNumbers(0);
						}
						else
						{
							// get logic in fillSudoTopology at calcSudo
							this.autoConfigurNumbers(((rows*cols < 7) ? (rows*cols/2) : (rows*cols-1)));
						}
					}
				}
				// Set cursor as default arrow
				Cursor.Current = Cursors.Default;
			}
			else if(menuSolve.Text == "Set Numb")
			{
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
				if(arrayTxtBox[arrayTxtBoxIndex].Text == "_")
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "";
				}

				// The digits are saved before a geometry is asked for, since the same cells are
				// then used to draw groups.
				createSudoNumberString();

				// A topology or arithmetic rule with no geometry string first asks for one;
				// set-top mode reuses the digit keys as group colours.
				if(this.rules[6] == 1)
				{
					// topo set
					if(this.sudoTopologyOrArithmetic == null || this.sudoTopologyOrArithmetic == "")
					{
						topoColor = new int[rows*cols*rows*cols];
						arrayTxtBoxIndex=0;
						menuSolve.Text = "Set Top";
						varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
						setStatus("Fill out Topology");
						return;
					}
				}
				if(rules[7] == 1)
				{
					// ari set
					if(sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == "")
					{
						topoColor = new int[rows*cols*rows*cols];
						arrayTxtBoxIndex=0;
						menuSolve.Text = "Set Ari";
						varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
						setStatus("Fill out Arithmetic");
						return;
					}
				}
				varSudoMode = VarSudoMode.VarSudoSolveMode;
				Cursor.Current = Cursors.WaitCursor;
				solveSudoku();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Makes the current puzzle uniquely solvable. It seeds randomNumbers digits, or the
		/// entered numbers when the argument is 0, then solves repeatedly: while two solutions
		/// exist, the first cell where they differ gets solution1's value and the board is solved
		/// again. It stops at a unique result or at no solution.
		/// </summary>
		private void autoConfigurNumbers(int randomNumbers)
		{
			// calculate Topology vector
			int[] sudoTopology;
			int[] sudoInversTopology;
			string solution1;
			string solution2;

			// instance all sudoku logics
			int orders = rows * cols;
			getTopologyArray(orders, out sudoTopology, out sudoInversTopology);
			setSudokuCalculator(out calcSudo, rules, sudoTopology, sudoInversTopology);

			{
				Random nr = new Random();
				// set provate numbers into sudoku field
				if(randomNumbers != 0)
				{
					// Places digit k, for k from 1 up to randomNumbers but below orders, on a
					// random cell, drawing again while that cell's field string has length 1;
					// randomNumbers 8 on 9x9 places the digits 1 to 8 once each.
					for(int i=1;i < orders && i <= randomNumbers;i++)
					{
						int randomIndex = nr.Next(0, orders*orders);
						while(calcSudo.sudoField.getField(randomIndex).Length==1)
						{
							randomIndex = nr.Next(0, orders*orders);
						}
						calcSudo.sudoField.setField(randomIndex, VarSudoConfig.SudokuScreen.sudoDigits[i-1].ToString());
						arrayTxtBox[randomIndex].Text = VarSudoConfig.SudokuScreen.sudoDigits[i-1].ToString();
						createSudoNumberString();
					}
				}
				else
				{
					createSudoNumberString();
					if(this.sudokuPreconfiguredNumbers != null && this.sudokuPreconfiguredNumbers != "")
					{
						// fill sudoku field with preconfigured numbers
						for(int i=0;i < orders*orders && i < this.sudokuPreconfiguredNumbers.Length;i++)
						{
							calcSudo.sudoField.setField(i, this.sudokuPreconfiguredNumbers[i].ToString());
						}
					}
				}

				// Each pass with two solutions fixes one more cell from solution1 and rebuilds the
				// calculator from the board.
				do
				{
					// Do solve calculation
					if(createSudokuNumbers(out solution1, out solution2) != -2)
					{
						break;
					}
					else
					{
						// instance all sudoku logics
						setSudokuCalculator(out calcSudo, rules, sudoTopology, sudoInversTopology);
						// recalc a solvable field
						{
							// use test sudoku for to search free text fields
							int i = 0;
							for (int j = 0; j < orders*orders; j++)
							{
								// i ensures only the first differing cell is changed per pass,
								// while every cell, changed or not, is copied into the fresh
								// calculator.
								if(solution1[j] != solution2[j] && i == 0)
								{
									// only once, one field
									i++;
									// set slightly wrong numbers and found the right field with arraytxt test sudo
									arrayTxtBox[j].Text = solution1[j].ToString();
								}
								// write back the sudoku without not accessable numbers
								calcSudo.sudoField.setField(j, arrayTxtBox[j].Text);
							}
							createSudoNumberString();
						}
						continue;
					}
				} while (true);
			}

			// view colors of unique or multiple results
			topoColor = new int[rows*cols*rows*cols];
			// Cells holding a digit now become locked, the rest turn blue, as after solveSudoku.
			for (int j = 0; j < rows*cols*rows*cols; j++)
			{
				if(this.arrayTxtBox[j].Text != "" && arrayTxtBox[j].Text != "_")
				{
					topoColor[j] = 1;
				}
				else
				{
					arrayTxtBox[j].ForeColor = Color.Blue;
				}
			}

			// enable the helper buttons
			buttonP.Visible = true;
			buttonT.Visible = true;
			buttonM.Visible = true;
		}

		/// <summary>
		/// Solves like solveSudoku, but with several solutions it returns both as strings for
		/// autoConfigurNumbers to compare; a unique solution is stored in the files the same way.
		/// </summary>
		private int createSudokuNumbers(out string solution1, out string solution2)
		{
			solution1 = "";
			solution2 = "";

			// startSudokuSolver -1 not solveable, -2 solveable, 0 not startable
			int retCode;
			do
			{
				retCode = calcSudo.startSudokuSolver(calcSudo.sudoField);
			} while (retCode > 0);
			switch (retCode)
			{
				case -2:
					menuSolve.Text = "Solve 1";
					solution1 = calcSudo.showSolution1();
					solution2 = calcSudo.showSolution2();
					break;
				case -1:
					menuSolve.Text = "Solve {}";
					setStatus("No Solution");
					break;
				default:
					menuSolve.Text = "Solve";
					calcSudo.showSolution();
					// VarSudo bug? colorchange on first set number
					arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
					if(arrayTxtBox[arrayTxtBoxIndex].Text == "")
					{
						arrayTxtBox[arrayTxtBoxIndex].Text = "_";
					}
					setStatus("Unique Solution");
					storeInDB();
					storeGeoInDB();
					break;
			}
			return retCode;
		}

		/// <summary>
		/// Writes the second solution into every cell, black for locked cells and blue for the
		/// rest.
		/// </summary>
		private void showSolution2()
		{
			string solution = calcSudo.showSolution2();
			for (int i = 0; i < rows*cols*rows*cols; i++)
			{
				if(topoColor[i] == 1)
				{
					this.arrayTxtBox[i].ForeColor = Color.Black;
				}
				else
				{
					this.arrayTxtBox[i].ForeColor = Color.Blue;
				}
				this.arrayTxtBox[i].Text = solution[i].ToString();
			}
		}

		/// <summary>
		/// Same as showSolution2 for the first solution.
		/// </summary>
		private void showSolution1()
		{
			string solution = calcSudo.showSolution1();
			for (int i = 0; i < rows*cols*rows*cols; i++)
			{
				if(topoColor[i] == 1)
				{
					this.arrayTxtBox[i].ForeColor = Color.Black;
				}
				else
				{
					this.arrayTxtBox[i].ForeColor = Color.Blue;
				}
				this.arrayTxtBox[i].Text = solution[i].ToString();
			}
		}
		/// <summary>
		/// Also resets the font, since candidate cells are overwritten with a single digit.
		/// </summary>
		private void showSolution()
		{
			string solution = calcSudo.showSolution();
			for (int i = 0; i < rows*cols*rows*cols; i++)
			{
				if(topoColor[i] == 1)
				{
					this.arrayTxtBox[i].ForeColor = Color.Black;
				}
				else
				{
					this.arrayTxtBox[i].ForeColor = Color.Blue;
				}
				this.arrayTxtBox[i].Text = solution[i].ToString();
				this.arrayTxtBox[i].Font = this.fontBig;
			}
		}

		/// <summary>
		/// Turns topoColor into the geometry string, one group digit per cell with 0 for no group.
		/// For topology, every group must have either 0 cells or exactly orders cells. For 6x6, a
		/// group with 5 cells is refused.
		/// </summary>
		private bool fillSudoTopology()
		{
			sudoTopologyOrArithmetic = "";
			// sum up counter
			int[] topoSum = new int[rows*cols];
			for (int i = 0; i < rows*cols*rows*cols; i++)
			{
				// Group k is written as sudoDigits[k-1] and topoSum counts cells per group. On 4x4
				// a topology is accepted only when each group has 0 or 4 cells; arithmetic groups
				// may have any size.
				sudoTopologyOrArithmetic+=(topoColor[i] == 0 ? '0' : VarSudoConfig.SudokuScreen.sudoDigits[topoColor[i]-1]);
				if(topoColor[i] != 0) topoSum[topoColor[i]-1]++;
			}
			// if not ari the topologzy row and coll count must be 0 or rows*cols
			if(menuSolve.Text != "Set Ari" && menuSolve.Text != "Choose Ari")
			{
				for(int i=0; i<(rows*cols); i++)
				{
					if(topoSum[i] != 0 && topoSum[i] != (rows*cols))
					{
						// test the area is not complete
						// and is the sudokuvalue correct
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Routes a key code to the handler for the current phase: 1..orders a digit or group, 0
		/// clear, -1 left, -3 right, -4 down, -5 up.
		/// </summary>
		private void mode(int i)
		{
			switch (varSudoMode) 
			{
				case VarSudoMode.VarSudoLoadMode:
					loadMode(i);
					break;
				case VarSudoMode.VarSudoCreateSetNumMode:
					createModeSetNum(i);
					break;
				case VarSudoMode.VarSudoCreateSetTopMode:
					createModeSetTop(i);
					break;
				case VarSudoMode.VarSudoSolveMode:
					playMode(i);
					break;
				case VarSudoMode.VarSudoCreateChooseTopoMode:
					createModeChooseGeo(i, true);
					break;
				case VarSudoMode.VarSudoCreateChooseAriMode:
					createModeChooseGeo(i, false);
					break;
			}
		}

		/// <summary>
		/// Handles a key in play. On an unlocked cell a digit is set in the big font, or toggled in
		/// the list of a candidate cell, and 0 empties the cell; on a locked cell 0 resets the
		/// whole game. The cursor then moves, and the board is checked after every key.
		/// </summary>
		private void playMode(int i)
		{
			// empty entry '_' is not need to be recalculated
			if(arrayTxtBox[arrayTxtBoxIndex].Text == "_")
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "";
			}
			if(topoColor[arrayTxtBoxIndex] != 1)
			{
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Blue;

				if(i > 0)
				{
					if(topoColor[arrayTxtBoxIndex] == 0)
					{
						// 0 set the big font
						arrayTxtBox[arrayTxtBoxIndex].Text = VarSudoConfig.SudokuScreen.sudoDigits[i-1].ToString();
					}
					else
					{
						// 2 is set the small font
						arrayTxtBox[arrayTxtBoxIndex].Text = smallFontWrite(i);
					}
				}
				else if(i == 0)
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "";
					topoColor[arrayTxtBoxIndex] = 0;
					arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
				}
			}
			else
			{
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
				if(i == 0)
				{
					resetPlayingGame();
				}
			}
			// A digit or clear on a locked cell steps right, wrapping from the last cell to 0, so
			// typing can run past givens; on an unlocked cell the cursor stays for corrections.
			if(i >= 0 && topoColor[arrayTxtBoxIndex] == 1)
			{
				// return on right field
				arrayTxtBoxIndex = (arrayTxtBoxIndex+1) % (rows*cols*rows*cols);
			}
			else
			{
				if(i == -1)
				{
					// Left and right wrap within the row: on 9x9, left from cell 9 (row 1, column
					// 0) gives 18-1 = 17, that row's last cell.
					if(arrayTxtBoxIndex % (rows*cols) == 0)
					{
						// left arrow
						arrayTxtBoxIndex +=  rows*cols;
					}
					arrayTxtBoxIndex --;
				}
				if(i == -3)
				{
					arrayTxtBoxIndex ++;
					if(arrayTxtBoxIndex % (rows*cols) == 0)
					{
						// right arrow
						arrayTxtBoxIndex -=  rows*cols;
					}
				}
				// Adding the grid size first keeps the value non-negative before %, so up from
				// cell 3 on 9x9 gives (84-9)%81 = 75 in the bottom row.
				if(i == -5)
				{
					// up arrow
					arrayTxtBoxIndex +=  rows*cols*rows*cols;
					arrayTxtBoxIndex = (arrayTxtBoxIndex - rows*cols)%(rows*cols*rows*cols);
				}
				if(i == -4)
				{
					// down arrow
					arrayTxtBoxIndex = (arrayTxtBoxIndex + rows*cols)%(rows*cols*rows*cols);
				}
			}
			arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
			if(arrayTxtBox[arrayTxtBoxIndex].Text == "")
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "_";
			}
			checkEmptyFieldOrSolution();
		}

		/// <summary>
		/// Counts the cells holding exactly one valid digit and how often each digit appears. When
		/// every cell is filled, the grid is compared with the solution.
		/// </summary>
		private void checkEmptyFieldOrSolution()
		{
			int orders = rows * cols;
			int sqr_orders = orders * orders;
			int fieldFilled=0;
			int correctNumber = 0;
			// Cells are compared position by position with this string, so calcSudo must hold a
			// solved puzzle.
			string solvedGame = calcSudo.showSolution();
			sudoStats = new int[orders];
			for (int i = 0; i < sqr_orders; i++)
			{
				// only a correct character digit is counted
				if(arrayTxtBox[i].Text.Length == 1 && VarSudoConfig.SudokuScreen.sudoDigits.Contains(arrayTxtBox[i].Text))
				{
					fieldFilled++;
					sudoStats[VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(arrayTxtBox[i].Text)]++;
					if(arrayTxtBox[i].Text[0] == solvedGame[i])
					{
						correctNumber++;
					}
				}
			}

			// show serial output
			this.labelSolveState.Text = "";
			// The status line lists the count of each digit and then the filled cells, e.g. "4 3 4
			// 4 : 15" on 4x4.
			for (int i = 0; i < orders; i++)
			{
				this.labelSolveState.Text+=sudoStats[i].ToString()+" ";
			}
			this.labelSolveState.Text+=": "+fieldFilled.ToString();

			// A full board matching the solution goes back to the chooser; a full board with
			// errors is only reported.
			if(fieldFilled == sqr_orders)
			{
				if(correctNumber == sqr_orders)
				{
					MessageBox.Show("Sudoku solved");
					backToChooseSudoku();
				}
				else
				{
					MessageBox.Show("Sudoku wrong numbers set");
				}
			}
		}

		/// <summary>
		/// Leaves play and shows the entry at databaseLoadNumber again with plain colours and
		/// fonts; the boxes keep their layout, so drawSudokuField is not needed.
		/// </summary>
		private void backToChooseSudoku()
		{
			int orders = rows*cols;
			int sqr_orders = orders*orders;
			for (int i = 0; i < sqr_orders; i++)
			{
				arrayTxtBox[i].BackColor = Color.White;
				arrayTxtBox[i].ForeColor = Color.Black;
				arrayTxtBox[i].Font = fontBig;
			}
			varSudoMode = VarSudoMode.VarSudoLoadMode;
			databaseLoadEntry();
			fillSudokuPreconfiguredNumbers();
			initColorTopologyOrArithmeticRules();
			colorRules();
			menuSolve.Text = "Play";
		}

		/// <summary>
		/// Edits the given digits: a digit or clear is written and the cursor advances one cell,
		/// wrapping at the end; arrows move as in playMode.
		/// </summary>
		private void createModeSetNum(int i)
		{
			arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
			if(arrayTxtBox[arrayTxtBoxIndex].Text == "_")
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "";
			}
			if(i > 0)
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = VarSudoConfig.SudokuScreen.sudoDigits[i-1].ToString();
			}
			else if(i == 0)
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "";
			}

			if(i >= 0)
			{
				// return on right field
				arrayTxtBoxIndex = (arrayTxtBoxIndex+1) % (rows*cols*rows*cols);
			}
			else
			{
				if(i == -1)
				{
					if(arrayTxtBoxIndex % (rows*cols) == 0)
					{
						// left arrow
						arrayTxtBoxIndex +=  rows*cols;
					}
					arrayTxtBoxIndex --;
				}
				if(i == -3)
				{
					arrayTxtBoxIndex ++;
					if(arrayTxtBoxIndex % (rows*cols) == 0)
					{
						// right arrow
						arrayTxtBoxIndex -=  rows*cols;
					}
				}
				if(i == -5)
				{
					// up arrow
					arrayTxtBoxIndex +=  rows*cols*rows*cols;
					arrayTxtBoxIndex = (arrayTxtBoxIndex - rows*cols)%(rows*cols*rows*cols);
				}
				if(i == -4)
				{
					// down arrow
					arrayTxtBoxIndex = (arrayTxtBoxIndex + rows*cols)%(rows*cols*rows*cols);
				}
			}
			arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
			if(arrayTxtBox[arrayTxtBoxIndex].Text == "")
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "_";
			}
		}

		/// <summary>
		/// Paints groups: digit k colours the cell with colArray[k] and stores k in topoColor, 0
		/// removes it; movement is as in createModeSetNum.
		/// </summary>
		private void createModeSetTop(int i)
		{
			arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
			if(arrayTxtBox[arrayTxtBoxIndex].Text == "_")
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "";
			}
			if(i > 0)
			{
				arrayTxtBox[arrayTxtBoxIndex].BackColor = colArray[i];
				topoColor[arrayTxtBoxIndex] = i;
			}
			else if(i == 0)
			{
				arrayTxtBox[arrayTxtBoxIndex].BackColor = colArray[0];
				topoColor[arrayTxtBoxIndex] = 0;
			}

			if(i >= 0)
			{
				// return on right field
				arrayTxtBoxIndex = (arrayTxtBoxIndex+1) % (rows*cols*rows*cols);
			}
			else
			{
				if(i == -1)
				{
					if(arrayTxtBoxIndex % (rows*cols) == 0)
					{
						// left arrow
						arrayTxtBoxIndex +=  rows*cols;
					}
					arrayTxtBoxIndex --;
				}
				if(i == -3)
				{
					arrayTxtBoxIndex ++;
					if(arrayTxtBoxIndex % (rows*cols) == 0)
					{
						// right arrow
						arrayTxtBoxIndex -=  rows*cols;
					}
				}
				if(i == -5)
				{
					// up arrow
					arrayTxtBoxIndex +=  rows*cols*rows*cols;
					arrayTxtBoxIndex = (arrayTxtBoxIndex - rows*cols)%(rows*cols*rows*cols);
				}
				if(i == -4)
				{
					// down arrow
					arrayTxtBoxIndex = (arrayTxtBoxIndex + rows*cols)%(rows*cols*rows*cols);
				}
			}
			arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
			if(arrayTxtBox[arrayTxtBoxIndex].Text == "")
			{
				arrayTxtBox[arrayTxtBoxIndex].Text = "_";
			}
		}

		/// <summary>
		/// Pages through stored geometries the way loadMode pages puzzles, then copies the loaded
		/// string into topoColor so fillSudoTopology writes it back when confirmed, and recolours
		/// the grid.
		/// </summary>
		private void createModeChooseGeo(int i, bool topoOrAri)
		{
			switch (i) 
			{
				case -5:
					dbNr=0;
					break;
				case -4:
					if(dbNr < geoLoadNumberMax && dbNr != 0)
						geoLoadNumber = dbNr;
					else
						geoLoadNumber = geoLoadNumberMax;

					break;
				case -3:
					if(geoLoadNumber < geoLoadNumberMax)
						geoLoadNumber++;
					break;
				case 0:
				case -2:
					geoLoadNumber = 1;
					break;
				case -1:
					if(geoLoadNumber > 1)
						geoLoadNumber--;
					break;
				default:
					geoLoadNumber = geoLoadNumberMax*(i-1)/rows/cols+1;
					dbNr = dbNr*10+i;
					break;
			}
			geoLoadEntry(topoOrAri);
			// convert string to int
			for (int k = 0; k < rows*cols*rows*cols; k++)
			{
				if(k < sudoTopologyOrArithmetic.Length)
				{
					topoColor[k] = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[k])+1;
				}
				else
				{
					topoColor[k] = 0;
				}
			}
			initColorTopologyOrArithmeticRules();
			colorRules();
		}

		/// <summary>
		/// Right and left step by one within 1..max, 0 goes to the first entry, and a digit jumps
		/// proportionally while also being appended to dbNr.
		/// </summary>
		private void loadMode(int i)
		{
			switch (i) 
			{
				case -5:
					dbNr=0;
					break;
				case -4:
					// The down arrow goes to the typed number when it lies in 1..max-1, otherwise
					// to the last entry.
					if(dbNr < databaseLoadNumberMax && dbNr != 0)
						databaseLoadNumber = dbNr;
					else
						databaseLoadNumber = databaseLoadNumberMax;

					break;
				case -3:
					if(databaseLoadNumber < databaseLoadNumberMax)
						databaseLoadNumber++;
					break;
				case 0:
				case -2:
					databaseLoadNumber = 1;
					break;
				case -1:
					if(databaseLoadNumber > 1)
						databaseLoadNumber--;
					break;
				default:
					// Proportional jump: with 100 entries on 9x9, digit 5 gives 100*4/3/3+1 = 45,
					// and digit 1 gives entry 1.
					databaseLoadNumber = databaseLoadNumberMax*(i-1)/rows/cols+1;
					dbNr = dbNr*10+i;
					break;
			}
			databaseLoadEntry();
			fillSudokuPreconfiguredNumbers();
			initColorTopologyOrArithmeticRules();
			colorRules();
		}

		private void visibleKeyboardButtons()
		{
			buttonDown.Visible = true;
			buttonLeft.Visible = true;
			buttonRight.Visible = true;
			buttonUp.Visible = true;
		}

		/// <summary>
		/// For rows 2, cols 3 and rules "13" the header reads "6x6 Sudoku [2x3] Rules: 13".
		/// </summary>
		private void setStatus(string result)
		{
			labelAuthor.Text = rows*cols + "x" + rows*cols + " Sudoku [" + rows + "x" + cols + "] Rules: " + sudokuRules;
			labelSolveState.Text = result != null ? result : "";
		}

		/// <summary>
		/// Scans the puzzle file and keeps the line counted as databaseLoadNumber. Only lines
		/// starting with '0' to '7' and having at least two space-separated fields count; with
		/// dbModeRules only lines whose rule field equals sudokuRules count, and the rule string is
		/// not read from the file.
		/// </summary>
		private void databaseLoadEntry()
		{
			// find the loading number in the database
			databaseLoadNumberMax = 0;
			string dbName = VarSudoMobile.getDBFile(rows, cols, rule2Used);
			if(File.Exists(dbName))
			{
				// open db file
				StreamReader sr = File.OpenText(dbName);
				string input;
				while(!sr.EndOfStream)
				{
					input = sr.ReadLine();
					if(input != null && input!= "")
					{
						// A leading rule digit marks a data line; other lines are skipped.
						if(input[0] == '0' || input[0] == '1' || input[0] == '2' || input[0] == '3' || input[0] == '4' || input[0] == '5' || input[0] == '6' || input[0] == '7')
						{
							string[] substrings = input.Split(' ');
							int subsize = substrings.Length;

							if(subsize > 1)
							{
								if(!dbModeRules)
								{
									databaseLoadNumberMax++;
									if(databaseLoadNumberMax == databaseLoadNumber)
									{
										sudokuRules = substrings[0];
										sudokuPreconfiguredNumbers = substrings[1];
										if(subsize > 2)
											sudoTopologyOrArithmetic = substrings[2];
										else
											sudoTopologyOrArithmetic = "";
									}
								}
								else if(sudokuRules == substrings[0])
								{
									databaseLoadNumberMax++;
									if(databaseLoadNumberMax == databaseLoadNumber)
									{
										// last loaded entry
										sudokuPreconfiguredNumbers = substrings[1];
										if(subsize > 2)
											sudoTopologyOrArithmetic = substrings[2];
										else
											sudoTopologyOrArithmetic = "";
									}
								}
							}
						}
					}
				}
				// If the file has no usable entry, the grid is empty; without preset rules the rules
				// fall back to "01".
				if(databaseLoadNumberMax == 0)
				{
					if(!dbModeRules) { sudokuRules = "01"; }
					sudokuPreconfiguredNumbers = "";
					sudoTopologyOrArithmetic = "";
				}

				// create actual rule array again
				rules = new int[8];
				for(int i=0; i < sudokuRules.Length; i++)
				{
					int index = sudokuRules[i]-48;
					if(index >=0 && index <= 7)
					{
						rules[index] = 1;
					}
				}
				// Shows 0/0 when no line was counted.
				setStatus("Choose: " + ((databaseLoadNumberMax == 0) ? 0 : databaseLoadNumber) + "/" + databaseLoadNumberMax);
				sr.Close();
			}
			else
			{
				// A missing file leaves the strings and rules as they were.
				setStatus("no "+dbName);
			}
		}

		/// <summary>
		/// Same scan for the geometry file, where each counted line is itself the geometry string;
		/// a missing file changes nothing, not even the status.
		/// </summary>
		private void geoLoadEntry(bool topoOrAri)
		{
			// find the loading number in the database
			geoLoadNumberMax = 0;
			string dbName = getGeoFile(rows*cols, topoOrAri);
			if(File.Exists(dbName))
			{
				// open db file
				StreamReader sr = File.OpenText(dbName);
				string input;
				while(!sr.EndOfStream)
				{
					input = sr.ReadLine();
					if(input != null && input!= "")
					{
						if(input[0] == '0' || input[0] == '1' || input[0] == '2' || input[0] == '3' || input[0] == '4' || input[0] == '5' || input[0] == '6' || input[0] == '7')
						{
							geoLoadNumberMax++;
							if(geoLoadNumberMax == geoLoadNumber)
							{
								// last loaded entry
								this.sudoTopologyOrArithmetic = input;
							}
						}
					}
				}
				if(geoLoadNumberMax == 0)
				{
					sudoTopologyOrArithmetic = "";
				}
				setStatus("Choose Geo: " + ((geoLoadNumberMax == 0) ? 0 : geoLoadNumber) + "/" + geoLoadNumberMax);
				sr.Close();
			}
		}

		/// <summary>
		/// Reads the board into sudokuPreconfiguredNumbers with '0' for empty cells; any other
		/// text, such as a cursor '_' or a candidate list, is appended as it stands, so callers
		/// remove the cursor mark first.
		/// </summary>
		public void createSudoNumberString()
		{
			// create sudoku string from list
			System.Text.StringBuilder sb = new System.Text.StringBuilder("");
			int orders = rows*cols;
			for (int i = 0; i < orders*orders; i++)
			{
				if(arrayTxtBox[i].Text == "")
				{
					sb.Append("0");
				}
				else
				{
					sb.Append(arrayTxtBox[i].Text);
				}
			}
			sudokuPreconfiguredNumbers = sb.ToString();
		}

		/// <summary>
		/// Maps cells to slots of their group both ways. Members of group g get slots g*fieldLen
		/// onward in cell order; array maps slot to cell, inversArray cell to slot, and fullWidth
		/// marks unused entries. On 4x4, if cells 0, 1, 4 and 5 hold the first sudoDigits
		/// character, array[0..3] is 0, 1, 4, 5 and inversArray[5] is 3.
		/// </summary>
		public void getTopologyArray(int fieldLen, out int[] array, out int[] inversArray)
		{
			int fullWidth = fieldLen * fieldLen;
			array = new int[fullWidth];
			inversArray = new int[fullWidth];
			for (int l = 0; l < fullWidth; l++)
			{
				array[l] = fullWidth;
				inversArray[l] = fullWidth;
			}
			int[] positionInTopoArray = new int[fieldLen];
			int topoDigit = 0;
			for (int k = 0; k < fullWidth; k++)
			{
				if(k < sudoTopologyOrArithmetic.Length)
				{
					topoDigit = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[k]);
					// Characters not in sudoDigits, or naming a group at or past fieldLen, leave
					// the cell unmapped.
					if(topoDigit != -1 && topoDigit < fieldLen)
					{
						array[topoDigit*fieldLen+positionInTopoArray[topoDigit]] = k;
						inversArray[k] = topoDigit*fieldLen+positionInTopoArray[topoDigit];
						positionInTopoArray[topoDigit]++;
					}
				}
			}
		}

		/// <summary>
		/// Puzzle file in the working directory: for r=2, c=3 it is .\db2x3_3.txt unless r2u is
		/// set, then .\db2x3.txt; r = 1 always uses the name without _3.
		/// </summary>
		public static string getDBFile(int r, int c, bool r2u)
		{
			string dbName = ".";
			if(!r2u && r != 1)
			{
				return dbName+"\\db"+r+"x"+c+"_3.txt";
			}
			else
			{
				return dbName+"\\db"+r+"x"+c+".txt";
			}
		}

		/// <summary>
		/// Geometry file by side length, e.g. .\db9topo.txt or .\db9ari.txt.
		/// </summary>
		public static string getGeoFile(int s, bool topoOrAri)
		{
			string dbName = ".";
			if(!topoOrAri)
			{
				return dbName+"\\db"+s+"ari.txt";
			}
			else
			{
				return dbName+"\\db"+s+"topo.txt";
			}
		}

		/// <summary>
		/// Shows the assembly's four-part version in a message box.
		/// </summary>
		public static void GetVersion()
		{
			Version v = Assembly.GetExecutingAssembly().GetName().Version;
			MessageBox.Show("VarSudo by jsample\r\n" + "Version: " + v.Major + "." + v.Minor + "." + v.Build + "." + v.Revision + "\r\n" + "Freeware");
		}

		/// <summary>
		/// Compares two strings treating missing trailing characters as '0': they must agree over
		/// their common length and the longer may only continue with '0'. So "0120" matches "012",
		/// but "0121" does not.
		/// </summary>
		private bool testString(String s1, String s2)
		{
			int length1 = s1.Length;
			int length2 = s2.Length;
			String longstring = (length1 > length2) ? s1 : s2; 
			int maxlength = (length1 > length2) ? length1 : length2;
			int minlength = (length1 > length2) ? length2 : length1;

			// first in both min length the strings must be equal
			for(int i = 0; i < minlength; i++)
			{
				if(s1[i] != s2[i])
				{
					return false;
				}
			}

			// second in rest of string must contain allways '0'
			for(int i = minlength; i < maxlength; i++)
			{
				if(longstring[i] != '0')
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Appends rules, numbers and geometry as one line when findEntry finds no equivalent line;
		/// the file is created when missing. One FileStream serves both reader and writer: with no
		/// match findEntry has read to the end, so the writer appends, and closing the writer
		/// closes the stream.
		/// </summary>
		private bool storeInDB()
		{
			// parameter for store
			bool isStored = false;

			// store actual sudoku in db
			// if not read and look if the setting is already in db
			// create file with ascii encoding
			string dbName = getDBFile(rows, cols, rule2Used);
			FileStream dbStream = new FileStream(dbName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
			StreamReader reader = new StreamReader(dbStream, System.Text.Encoding.ASCII);
			StreamWriter writer = new StreamWriter(dbStream, System.Text.Encoding.ASCII);

			// we don't know that rule bit set but if the digits does set
			if(findEntry(reader) == -1)
			{
				// The third field is written even when empty, leaving a trailing space, so the
				// line splits into three fields and findEntry can match it later.
				writer.WriteLine("{0} {1} {2}", sudokuRules, sudokuPreconfiguredNumbers, sudoTopologyOrArithmetic);
				isStored = true;
			}

			//cleanup
			writer.Close();
			return isStored;
		}

		/// <summary>
		/// Returns the one-based count of the first data line equal to the current puzzle under
		/// testString in all three fields, or -1; a line with only two fields never matches.
		/// </summary>
		private int findEntry(StreamReader stream)
		{
			// read the db elements
			int lineCounter = 0;
			while(!stream.EndOfStream)
			{
				string input = stream.ReadLine();
				if(input != null && input!= "")
				{
					if(input[0] == '0' || input[0] == '1' || input[0] == '2' || input[0] == '3' || input[0] == '4' || input[0] == '5' || input[0] == '6' || input[0] == '7')
					{
						string[] substrings = input.Split(' ');
						lineCounter++;
						int subsize = substrings.Length;

						if(subsize > 1)
						{
							if(testString(substrings[0], sudokuRules) && testString(substrings[1], sudokuPreconfiguredNumbers))
							{
								if(subsize > 2 && testString(substrings[2], sudoTopologyOrArithmetic))
								{
									return lineCounter;
								}
							}
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Appends the geometry to the arithmetic file when rule 7 is set, otherwise to the
		/// topology file when rule 6 is set; with neither, nothing is written.
		/// </summary>
		private bool storeGeoInDB()
		{
			// parameter for store
			bool isStored = false;

			// store actual sudoku in db
			// if not read and look if the setting is already in db
			// create file with ascii encoding
			string dbName = null;
			if(this.rules[7] == 1)
			{
				dbName = getGeoFile(rows*cols, false);
			}
			else if(this.rules[6] == 1)
			{
				dbName = getGeoFile(rows*cols, true);
			}
			if(dbName != null)
			{
				FileStream dbStream = new FileStream(dbName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				StreamReader reader = new StreamReader(dbStream, System.Text.Encoding.ASCII);
				StreamWriter writer = new StreamWriter(dbStream, System.Text.Encoding.ASCII);

				// we don't know that rule bit set but if the digits does set
				if(findGeoEntry(reader) == -1)
				{
					writer.WriteLine("{0}", sudoTopologyOrArithmetic);
					isStored = true;
				}

				//cleanup
				writer.Close();
			}
			return isStored;
		}

		/// <summary>
		/// Like findEntry, but the whole line is compared with the geometry string.
		/// </summary>
		private int findGeoEntry(StreamReader stream)
		{
			// read the db elements
			int lineCounter = 0;
			while(!stream.EndOfStream)
			{
				string input = stream.ReadLine();
				if(input != null && input!= "")
				{
					if(input[0] == '0' || input[0] == '1' || input[0] == '2' || input[0] == '3' || input[0] == '4' || input[0] == '5' || input[0] == '6' || input[0] == '7')
					{
						lineCounter++;
						if(testString(input, sudoTopologyOrArithmetic))
						{
							return lineCounter;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Toggles the cursor cell between normal entry and candidate mode. Going from 2 to 0 keeps
		/// a single character but clears a longer list; going from 0 to 2 keeps the text in the
		/// small font. Locked cells are not affected.
		/// </summary>
		private void buttonM_Click(object sender, System.EventArgs e)
		{
			// only for set fields
			if(topoColor[arrayTxtBoxIndex] == 2)
			{
				topoColor[arrayTxtBoxIndex] = 0;
				if(arrayTxtBox[arrayTxtBoxIndex].Text.Length != 1)
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "";
				}
				arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
			}
			else if(topoColor[arrayTxtBoxIndex] == 0)
			{
				topoColor[arrayTxtBoxIndex] = 2;
				arrayTxtBox[arrayTxtBoxIndex].Font = fontSmall;
			}
		}

		/// <summary>
		/// Turns every unlocked cell back into an empty normal cell; locked cells keep their
		/// digits.
		/// </summary>
		private void resetPlayingGame()
		{
			// only for non preset fields
			for (int i = 0; i < rows*cols*rows*cols; i++)
			{
				if(topoColor[i] != 1)
				{
					arrayTxtBox[i].Text = "";
					topoColor[i] = 0;
				}
				arrayTxtBox[i].Font = fontBig;
			}
		}

		/// <summary>
		/// Checks entries against calcSudo's solution. On a locked cursor cell the whole board is
		/// checked: wrong normal entries are cleared, and candidate lists lacking the right digit
		/// are emptied and made normal again. On any other cursor cell only that cell is checked
		/// the same way.
		/// </summary>
		private void buttonT_Click(object sender, System.EventArgs e)
		{
			string result = calcSudo.showSolution();
			if(topoColor[arrayTxtBoxIndex] == 1)
			{
				for (int i = 0; i < rows*cols*rows*cols; i++)
				{
					// delete only wrong entered values
					if((topoColor[i] == 0) && arrayTxtBox[i].Text != "" && arrayTxtBox[i].Text[0] != result[i])
					{
						arrayTxtBox[i].Text = "";
					}
					// only delete digits not match
					if((topoColor[i] == 2) && arrayTxtBox[i].Text.IndexOf(result[i]) == -1)
					{
						arrayTxtBox[i].Text = "";
						arrayTxtBox[i].Font = fontBig;
						topoColor[i] = 0;
					}
				}
			}
			else if(topoColor[arrayTxtBoxIndex] == 0)
			{
				if(arrayTxtBox[arrayTxtBoxIndex].Text != "" 
					&& arrayTxtBox[arrayTxtBoxIndex].Text[0] != result[arrayTxtBoxIndex])
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "";
				}
			}
			else
			{
				if(arrayTxtBox[arrayTxtBoxIndex].Text.IndexOf(result[arrayTxtBoxIndex]) == -1)
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "";
					arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
					topoColor[arrayTxtBoxIndex] = 0;
				}
			}
		}

		/// <summary>
		/// Like buttonM, but making a cell a candidate cell also fills it with the digits still
		/// possible there; on a locked cursor cell every cell's candidates are filled.
		/// </summary>
		private void buttonP_Click(object sender, System.EventArgs e)
		{
			// only for set fields
			if(topoColor[arrayTxtBoxIndex] == 2)
			{
				topoColor[arrayTxtBoxIndex] = 0;
				if(arrayTxtBox[arrayTxtBoxIndex].Text.Length != 1)
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "";
				}
				arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
			}
			else if(topoColor[arrayTxtBoxIndex] == 0)
			{
				topoColor[arrayTxtBoxIndex] = 2;
				arrayTxtBox[arrayTxtBoxIndex].Font = fontSmall;
				arrayTxtBox[arrayTxtBoxIndex].Text = createPossibilities(arrayTxtBoxIndex);
			}
			else
			{
				fillPossibilities();
			}
		}

		/// <summary>
		/// Recomputes each candidate list and turns each empty unlocked cell, including one showing
		/// the cursor '_', into a blue candidate cell; normal cells holding a digit stay as they
		/// are.
		/// </summary>
		private void fillPossibilities()
		{
			int orders = rows * cols;
			int sqr_orders = orders * orders;
			for (int i = 0; i < sqr_orders; i++)
			{
				if(topoColor[i] == 2)
				{
					arrayTxtBox[i].Text = createPossibilities(i);
				}
				// only empty fields
				if(topoColor[i] == 0)
				{
					if(arrayTxtBox[i].Text == "" || arrayTxtBox[i].Text == "_")
					{
						topoColor[i] = 2;
						arrayTxtBox[i].Font = fontSmall;
						arrayTxtBox[i].ForeColor = Color.Blue;
						arrayTxtBox[i].Text = createPossibilities(i);
					}
				}
			}
		}

		/// <summary>
		/// Toggles digit j in the cursor's candidate list: removed when present, appended
		/// otherwise, so a list "ab" toggled with a gives "b" and toggled with c gives "bc".
		/// </summary>
		private string smallFontWrite(int j)
		{
			string newJ = VarSudoConfig.SudokuScreen.sudoDigits[j-1].ToString();
			string digits = arrayTxtBox[arrayTxtBoxIndex].Text;
			int pos;
			// remove or add the new number to text field
			if((pos = digits.IndexOf(newJ)) == -1)
			{
				if(digits == "")
				{
					digits = newJ;
				}
				else
				{
					digits = digits.Insert(digits.Length, newJ);
				}
			}
			else
			{
				digits = digits.Remove(pos, 1);
			}

			return digits;
		}

		/// <summary>
		/// Builds a separate calculator from the board, leaving candidate cells out so their lists
		/// do not count as entries, and asks it for the values still open at cell j; calcSudo is
		/// not touched.
		/// </summary>
		private string createPossibilities(int j)
		{
			// calculate Topology vector
			int[] sudoTopology;
			int[] sudoInversTopology;
			SudokuCalculator possCalc;

			// instance all sudoku logics
			int orders = rows * cols;
			getTopologyArray(orders, out sudoTopology, out sudoInversTopology);
			setSudokuCalculator(out possCalc, rules, sudoTopology, sudoInversTopology);
			
			// set each value of txtSudokuSets
			// set only the fields without 2 (small) fields
			for(int i=0; i<orders*orders; i++)
			{
				if(topoColor[i] != 2)
				{
					possCalc.sudoField.setField(i, arrayTxtBox[i].Text);
				}
			}

			return possCalc.createPossibleValues(possCalc.sudoField, j);
		}

		/// <summary>
		/// Tells the main form to reset its menu once this form has closed.
		/// </summary>
		private void VarSudoMobile_Closed(object sender, System.EventArgs e)
		{
			// the parameters are dynamically changed, menu needs a reset
			varSudoMain.disableMenuEntry();
		}

		// CALC SUDOKU PAGE RULES ***************************************
		private void menuItemAutoConfigure_Click(object sender, System.EventArgs e)
		{
			// no auto configure if values already set
			if(!menuItemAutoConfigure.Checked)
			{
				// Checked marks a running auto configuration; it stays set while a geometry is
				// requested, so menuSolve_Click resumes auto configuration once the geometry is
				// confirmed. Both menu entries stay disabled until then.
				menuItemAutoConfigure.Checked = true;
				// no auto configure if values already set
				menuItemAutoConfigure.Enabled = false;
				menuItemChangeConfiguration.Enabled = false;

				// we are writing something new - no '_'
				arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
				if(arrayTxtBox[arrayTxtBoxIndex].Text == "_")
				{
					arrayTxtBox[arrayTxtBoxIndex].Text = "";
				}

				// create sudoku string from list for a later compare
				createSudoNumberString();
				
				// if topo/ari rule is set and no preconfig topo/ari is set
				// then use create sudoku
				if(rules[6] == 1)
				{
					// topo set
					if(sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == "")
					{
						// Same geometry request as in menuSolve_Click for Set Numb.
						topoColor = new int[rows*cols*rows*cols];
						arrayTxtBoxIndex=0;
						menuSolve.Text = "Set Top";
						varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
						setStatus("Fill out Topology");
						return;
					}
				}
				if(rules[7] == 1)
				{
					// ari set
					if(sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == "")
					{
						topoColor = new int[rows*cols*rows*cols];
						arrayTxtBoxIndex=0;
						menuSolve.Text = "Set Ari";
						varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
						setStatus("Fill out Arithmetic");
						return;
					}
				}

				// if the number topo and ari are set then we can build sudoku in two ways
				// first automatic with the first two solve solutions
				// second with auto creation of sudoku with specific preconfigured numbers of topo
				// for both we need solver logic enabled
				// Set cursor as hourglass
				Cursor.Current = Cursors.WaitCursor;
				varSudoMode = VarSudoMode.VarSudoSolveMode;
				// The logic is the same... for the first solveSudoku call and autoConfigurNumbers call
				if (!this.menuItemAutoConfigure.Checked)
				{
					this.solveSudoku();
				}
				else
				{
					menuItemAutoConfigure.Checked = false;
					menuItemAutoConfigure.Enabled = true;
					menuItemChangeConfiguration.Enabled = true;
					// Same choice as in menuSolve_Click between extending entered numbers and
					// seeding random digits.
					if(this.numbersSet())
					{
						this.autoConfigurNumbers(0);
					}
					else
					{
						// get logic in fillSudoTopology at calcSudo
						this.autoConfigurNumbers(((rows*cols < 7) ? rows*cols/2 : rows*cols-1));
					}
				}
				// Set cursor as default arrow
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// True when any of the first orders² characters is not '0'; an empty or all-zero string
		/// means no numbers were entered.
		/// </summary>
		private bool numbersSet()
		{
			int orders = rows * cols;
			if(this.sudokuPreconfiguredNumbers == null || this.sudokuPreconfiguredNumbers == "")
			{
				return false;
			}
			else
			{
				for (int i = 0; i < orders*orders && i < this.sudokuPreconfiguredNumbers.Length; i++)
				{
					if(this.sudokuPreconfiguredNumbers[i] != '0')
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns to editing the given digits. Outside the Play state the player's own entries are
		/// cleared first; locked digits stay and become editable givens.
		/// </summary>
		private void menuItemChangeConfiguration_Click(object sender, System.EventArgs e)
		{
			if(menuSolve.Text != "Play")
			{
				resetPlayingGame();
			}
			menuSolve.Text = "Set Numb";
			arrayTxtBoxIndex = 0;
			varSudoMode = VarSudoMode.VarSudoCreateSetNumMode;
			setStatus("Fill out Numbers");

			// hide play buttons
			buttonP.Visible = false;
			buttonT.Visible = false;
			buttonM.Visible = false;
		}

		/// <summary>
		/// Switches from drawing a geometry to paging stored ones; only the Set Top or Set Ari
		/// state changes.
		/// </summary>
		private void menuItemChooseGeo_Click(object sender, System.EventArgs e)
		{
			if(menuSolve.Text == "Set Top")
			{
				menuSolve.Text = "Choose Topo";
				varSudoMode = VarSudoMode.VarSudoCreateChooseTopoMode;
			}
			if(menuSolve.Text == "Set Ari")
			{
				menuSolve.Text = "Choose Ari";
				varSudoMode = VarSudoMode.VarSudoCreateChooseAriMode;
			}
		}

		private void menuItemChooseSudo_Click(object sender, System.EventArgs e)
		{
			backToChooseSudoku();
		}

		/// <summary>
		/// From Play it first solves, and candidates are filled only when that leaves the label at
		/// Solve, i.e. when the solution is unique.
		/// </summary>
		private void menuItemShowPoss_Click(object sender, System.EventArgs e)
		{
			// possible number mode
			if(menuSolve.Text == "Play")
			{
				varSudoMode = VarSudoMode.VarSudoSolveMode;
				// Set cursor as hourglass
				Cursor.Current = Cursors.WaitCursor;
				solveSudoku();
				// Set cursor as default arrow
				Cursor.Current = Cursors.Default;
			}

			// show poss mode
			if(menuSolve.Text == "Solve")
			{
				fillPossibilities();
  			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VarSudoMobile));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuOptions = new System.Windows.Forms.MenuItem();
			this.menuItemVersion = new System.Windows.Forms.MenuItem();
			this.menuItemAutoConfigure = new System.Windows.Forms.MenuItem();
			this.menuItemChangeConfiguration = new System.Windows.Forms.MenuItem();
			this.menuItemChooseTopo = new System.Windows.Forms.MenuItem();
			this.menuItemChooseSudo = new System.Windows.Forms.MenuItem();
			this.menuItemShowPoss = new System.Windows.Forms.MenuItem();
			this.menuItemBack = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuSolve = new System.Windows.Forms.MenuItem();
			this.labelAuthor = new System.Windows.Forms.Label();
			this.labelSolveState = new System.Windows.Forms.Label();
			this.buttonLeft = new System.Windows.Forms.Button();
			this.buttonRight = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.buttonT = new System.Windows.Forms.Button();
			this.buttonM = new System.Windows.Forms.Button();
			this.buttonP = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuOptions);
			this.mainMenu1.MenuItems.Add(this.menuSolve);
			this.menuOptions.MenuItems.Add(this.menuItemVersion);
			this.menuOptions.MenuItems.Add(this.menuItemAutoConfigure);
			this.menuOptions.MenuItems.Add(this.menuItemChangeConfiguration);
			this.menuOptions.MenuItems.Add(this.menuItemChooseTopo);
			this.menuOptions.MenuItems.Add(this.menuItemChooseSudo);
			this.menuOptions.MenuItems.Add(this.menuItemShowPoss);
			this.menuOptions.MenuItems.Add(this.menuItemBack);
			this.menuOptions.MenuItems.Add(this.menuItemExit);
			this.menuOptions.Text = "Menu";
			// 
			// menuItemVersion
			// 
			this.menuItemVersion.Text = "Version Info";
			this.menuItemVersion.Click += new System.EventHandler(this.menuItemVersion_Click);
			// 
			// menuItemAutoConfigure
			// 
			this.menuItemAutoConfigure.Text = "Auto Configure Numbers";
			this.menuItemAutoConfigure.Click += new System.EventHandler(this.menuItemAutoConfigure_Click);
			// 
			// menuItemChangeConfiguration
			// 
			this.menuItemChangeConfiguration.Text = "Change Numbers";
			this.menuItemChangeConfiguration.Click += new System.EventHandler(this.menuItemChangeConfiguration_Click);
			// 
			// menuItemChooseTopo
			// 
			this.menuItemChooseTopo.Text = "Choose Geometry";
			this.menuItemChooseTopo.Click += new System.EventHandler(this.menuItemChooseGeo_Click);
			// 
			// menuItemChooseSudo
			// 
			this.menuItemChooseSudo.Text = "Choose Sudoku";
			this.menuItemChooseSudo.Click += new System.EventHandler(this.menuItemChooseSudo_Click);
			// 
			// menuItemShowPoss
			// 
			this.menuItemShowPoss.Text = "Show Possibilities";
			this.menuItemShowPoss.Click += new System.EventHandler(this.menuItemShowPoss_Click);
			// 
			// menuItemBack
			// 
			this.menuItemBack.Text = "Back";
			this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuSolve
			// 
			this.menuSolve.Text = "Solve";
			this.menuSolve.Click += new System.EventHandler(this.menuSolve_Click);
			// 
			// labelAuthor
			// 
			this.labelAuthor.ForeColor = System.Drawing.Color.White;
			this.labelAuthor.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.labelAuthor.Location = new System.Drawing.Point(0, 0);
			this.labelAuthor.Name = "labelAuthor";
			this.labelAuthor.Size = new System.Drawing.Size(VarSudoConfig.deviceWidth, VarSudoConfig.SudokuScreen.topTextSize);
			this.labelAuthor.Text = "Sudoku Solver Mode";
			this.labelAuthor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelSolveState
			// 
			this.labelSolveState.ForeColor = System.Drawing.Color.White;
			this.labelSolveState.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.labelSolveState.Location = new System.Drawing.Point(0, VarSudoConfig.SudokuScreen.bottomTextPosition);
			this.labelSolveState.Name = "labelSolveState";
			this.labelSolveState.Size = new System.Drawing.Size(VarSudoConfig.deviceWidth, VarSudoConfig.SudokuScreen.bottomTextSize);
			this.labelSolveState.Text = "Multiple Solutions\r\n";
			// 
			// buttonT
			// 
			int buttonWidth = VarSudoConfig.deviceWidth/7-VarSudoConfig.SudokuScreen.buttonDistance;
			this.buttonT.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance, VarSudoConfig.SudokuScreen.moveButtonsPosition);
			this.buttonT.Name = "buttonT";
			this.buttonT.Size = new System.Drawing.Size(buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
			this.buttonT.TabIndex = 57;
			this.buttonT.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.buttonT.Text = "T";
			this.buttonT.BackColor = Color.White;
			this.buttonT.Click += new System.EventHandler(this.buttonT_Click);
			// 
			// buttonM
			// 
			this.buttonM.Location = new System.Drawing.Point(2*VarSudoConfig.SudokuScreen.buttonDistance+buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsPosition);
			this.buttonM.Name = "buttonM";
			this.buttonM.Size = new System.Drawing.Size(buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
			this.buttonM.TabIndex = 58;
			this.buttonM.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.buttonM.Text = "M";
			this.buttonM.BackColor = Color.White;
			this.buttonM.Click += new System.EventHandler(this.buttonM_Click);
			// 
			// buttonP
			// 
			this.buttonP.Location = new System.Drawing.Point(3*VarSudoConfig.SudokuScreen.buttonDistance+buttonWidth*2, VarSudoConfig.SudokuScreen.moveButtonsPosition);
			this.buttonP.Name = "buttonP";
			this.buttonP.Size = new System.Drawing.Size(buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
			this.buttonP.TabIndex = 59;
			this.buttonP.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.buttonP.Text = "P";
			this.buttonP.BackColor = Color.White;
			this.buttonP.Click += new System.EventHandler(this.buttonP_Click);
			// 
			// buttonLeft
			// 
			this.buttonLeft.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.buttonLeft.Location = new System.Drawing.Point(4*VarSudoConfig.SudokuScreen.buttonDistance+buttonWidth*3, VarSudoConfig.SudokuScreen.moveButtonsPosition);
			this.buttonLeft.Name = "buttonLeft";
			this.buttonLeft.Size = new System.Drawing.Size(buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
			this.buttonLeft.TabIndex = 49;
			this.buttonLeft.Text = "←";
			this.buttonLeft.BackColor = Color.White;
			this.buttonLeft.Click += new System.EventHandler(this.button1_Click);
			// 
			// buttonUp
			// 
			this.buttonUp.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.buttonUp.Location = new System.Drawing.Point(5*VarSudoConfig.SudokuScreen.buttonDistance+buttonWidth*4, VarSudoConfig.SudokuScreen.moveButtonsPosition);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
			this.buttonUp.TabIndex = 45;
			this.buttonUp.Text = "↑";
			this.buttonUp.BackColor = Color.White;
			this.buttonUp.Click += new System.EventHandler(this.button1_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.buttonDown.Location = new System.Drawing.Point(6*VarSudoConfig.SudokuScreen.buttonDistance+buttonWidth*5, VarSudoConfig.SudokuScreen.moveButtonsPosition);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
			this.buttonDown.TabIndex = 46;
			this.buttonDown.Text = "↓";
			this.buttonDown.BackColor = Color.White;
			this.buttonDown.Click += new System.EventHandler(this.button1_Click);
			// 
			// buttonRight
			// 
			this.buttonRight.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
			this.buttonRight.Location = new System.Drawing.Point(7*VarSudoConfig.SudokuScreen.buttonDistance+buttonWidth*6, VarSudoConfig.SudokuScreen.moveButtonsPosition);
			this.buttonRight.Name = "buttonRight";
			this.buttonRight.Size = new System.Drawing.Size(buttonWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
			this.buttonRight.TabIndex = 47;
			this.buttonRight.Text = "→";
			this.buttonRight.BackColor = Color.White;
			this.buttonRight.Click += new System.EventHandler(this.button1_Click);
			// 
			// VarSudoMobile
			// 
			this.BackColor = VarSudoConfig.ConfigureScreen.bgFormColor;
			this.ClientSize = new System.Drawing.Size(VarSudoConfig.deviceWidth, VarSudoConfig.deviceHeigth);
			this.Controls.Add(this.buttonP);
			this.Controls.Add(this.buttonM);
			this.Controls.Add(this.buttonT);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.buttonRight);
			this.Controls.Add(this.buttonLeft);
			this.Controls.Add(this.labelAuthor);
			this.Controls.Add(this.labelSolveState);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "VarSudoMobile";
			this.Text = "VarSudoMobile";
			this.Closed += new System.EventHandler(this.VarSudoMobile_Closed);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
