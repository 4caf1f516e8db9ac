/*
 * Shows a Sudoku grid of read-only text boxes with an on-screen keypad on a Windows Forms form,
 * and uses it to browse puzzles stored in text files next to the executable, enter new puzzles and
 * region layouts, solve them through a SudokuCalculator and then play them with pencil marks and
 * hints. Every keypad button, arrow button and hardware key ends up in mode(i), which dispatches
 * on varSudoMode; positive i is a digit button, 0 clears and negative values move the cursor. The
 * Solve menu caption doubles as the state of the solve workflow, and menuSolve_Click picks its
 * action by comparing that caption with fixed strings. Shared fields carry the state:
 * arrayTxtBoxIndex is the cursor cell, topoColor holds per-cell play flags or region numbers, and
 * three strings hold the current rules, givens and layout. A uniquely solved puzzle is appended to
 * its puzzle file, and its layout to a layout file when rule 6 or 7 is set, unless an equal entry
 * is already there.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace VarSudoMobile
{
    public partial class VarSudoMobile : Form
    {
        // GENERIC SUDOKU VARIABLES
        private int rows = 3;
        /// <summary>
        /// rows and cols are the box height and width; the grid side is rows*cols and the cell
        /// count rows*cols*rows*cols, e.g. 3 and 3 give a 9x9 grid of 81 cells.
        /// </summary>
        private int cols = 3;
        // local variables to store the original rules
        private int[] rules;

        // TOPOLOGY VARIABLES
        private int[] topoColor;

        // SUDOKU FIELD VARIABLES
        private TextBox[] arrayTxtBox;
        /// <summary>
        /// Cursor cell as an index into arrayTxtBox, in row-major order from 0 to side*side-1. The
        /// boxes are read-only, so the cursor is shown by red text and a "_" placeholder in an
        /// empty cell; arrayTxtBox holds 144 boxes, but only the first side*side are placed and
        /// shown.
        /// </summary>
        private int arrayTxtBoxIndex;

        // DATABASE VARIABLES
        private int databaseLoadNumber = 1;
        /// <summary>
        /// Count of matching entries found by the last databaseLoadEntry call; databaseLoadNumber
        /// is a 1-based position among them.
        /// </summary>
        private int databaseLoadNumberMax;
        /// <summary>
        /// Entry number typed with digit keys in the browse modes: each digit i turns it into
        /// dbNr*10+i, the down key jumps to it and the up key clears it.
        /// </summary>
        private int dbNr;
        /// <summary>
        /// 1-based position in the layout file used by createModeChooseGeo; geoLoadNumberMax is the
        /// count of layout lines found there.
        /// </summary>
        private int geoLoadNumber = 1;
        private int geoLoadNumberMax;
        /// <summary>
        /// Digits of the enabled rule indices, e.g. rules 0, 1 and 3 give "013"; it is also the
        /// first field of each puzzle-file line and the filter used when dbModeRules is set.
        /// </summary>
        private string sudokuRules = "";
        /// <summary>
        /// One character per cell in row-major order, '0' for an empty cell; a string shorter than
        /// the grid leaves the remaining cells empty.
        /// </summary>
        private string sudokuPreconfiguredNumbers = "";
        /// <summary>
        /// One character per cell naming its region by that character's position in sudoDigits;
        /// characters not found there leave the cell outside any region.
        /// </summary>
        private string sudoTopologyOrArithmetic = "";
        /// <summary>
        /// True when the constructor received at least one enabled rule; databaseLoadEntry then
        /// lists only entries whose rule field equals sudokuRules, otherwise it lists all entries
        /// and adopts the chosen entry's rules.
        /// </summary>
        private bool dbModeRules;
        /// <summary>
        /// Selects between the two puzzle-file names built by getDBFile.
        /// </summary>
        private bool rule2Used = false;

        /// <summary>
        /// Text boxes are created for a 12x12 grid up front, so rows*cols must not exceed 12; the
        /// hardware keys reach digit 12 through A, B and C.
        /// </summary>
        private int maxSudoRows = 12;
        // MOBILE VARIABLES
        private Button[] keyboardButton;

        // state variables
        private enum VarSudoMode { VarSudoLoadMode, VarSudoCreateSetNumMode, VarSudoCreateSetTopMode, VarSudoCreateChooseTopoMode, VarSudoCreateChooseAriMode, VarSudoSolveMode };

        /// <summary>
        /// Decides which handler mode(i) calls for each key and button press.
        /// </summary>
        private VarSudoMode varSudoMode;

        // class variables
        private SudokuCalculator calcSudo;
        /// <summary>
        /// Receives disableMenuEntry when this form closes.
        /// </summary>
        private VarSudoMain varSudoMain;

        /// <summary>
        /// Both fonts are rebuilt by drawSudokuField from the cell size; fontBig shows single
        /// values, fontSmall pencil candidate lists.
        /// </summary>
        private Font fontBig;
        private Font fontSmall;
        /// <summary>
        /// Index 0 is the blank-cell background; index k from 1 to side colours keypad button k and
        /// region k.
        /// </summary>
        private Color[] colArray;
        /// <summary>
        /// Per-digit tally of filled cells, rebuilt by checkEmptyFieldOrSolution for the status
        /// line.
        /// </summary>
        private int[] sudoStats;

        /// <summary>
        /// r and c are the box height and width, rulesInt holds one flag per rule, and loadMode
        /// picks between browsing stored puzzles and entering a new one. The rule string is built
        /// before InitializeComponent, and initSudokuField has to run after it because it hides
        /// buttons created there and adds its controls to the same form.
        /// </summary>
        public VarSudoMobile(int r, int c, int[] rulesInt, bool loadMode, bool rule2Usage, VarSudoMain vsm)
        {
            // init
            rows = r;
            cols = c;
            rules = rulesInt;
            rule2Used = rule2Usage;
            varSudoMain = vsm;

            colArray = VarSudoConfig.SudokuScreen.colArray;
            // for storing the rules that are used, to filter out the files that are relevant for selecting
            for (int i = 0; i < rules.Length; i++)
            {
                // Example: {1,1,0,1,0,0,0,0} appends 0, 1 and 3, giving "013".
                if (rules[i] == 1)
                    sudokuRules = sudokuRules + i;
            }
            if (sudokuRules != "")
                dbModeRules = true;
            // create screen
            InitializeComponent();
            Cursor.Current = Cursors.WaitCursor;
            // Creates all cells and the keypad; sizing and drawing wait for playSudoku, which runs
            // after the rules and puzzle are known.
            initSudokuField();
            if (loadMode)
                loadScreen();
            else
                createScreen();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Paints backgrounds in a fixed order so later rules paint over earlier ones: rule 3
        /// colours every cell, then the two diagonals (rules 4 and 5), then regions (rules 6 and 7
        /// share one colouring). Callers reset backgrounds with initColorTopologyOrArithmeticRules
        /// first, because cells a rule skips keep whatever colour they had.
        /// </summary>
        private void colorRules()
        {
            if (rules[3] == 1)
                colorColorRule();
            if (rules[4] == 1)
                colorSlashDiagRule();
            if (rules[5] == 1)
                colorBackSlashDiagRule();
            if (rules[6] == 1)
                colorTopologyOrArithmeticRules();
            if (rules[7] == 1)
                colorTopologyOrArithmeticRules();
        }

        /// <summary>
        /// Colours each cell by the region named in sudoTopologyOrArithmetic; cells beyond the end
        /// of that string keep their colour.
        /// </summary>
        private void colorTopologyOrArithmeticRules()
        {
            int colIndex;
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if (i < sudoTopologyOrArithmetic.Length)
                {
                    // The character's position in sudoDigits plus one picks the colArray entry, so
                    // the first digit maps to colArray[1]; a character not found gives IndexOf -1,
                    // hence 0, and the cell is skipped.
                    colIndex = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[i]) + 1;
                    if (colIndex != 0)
                        arrayTxtBox[i].BackColor = colArray[colIndex];
                }
            }
        }

        private void initColorTopologyOrArithmeticRules()
        {
            // Resets every cell to the blank background colArray[0].
            for (int i = 0; i < rows * cols * rows * cols; i++) arrayTxtBox[i].BackColor = colArray[0];
        }

        /// <summary>
        /// Colours the top-left to bottom-right diagonal, whose cells are the multiples of side+1,
        /// e.g. 0, 10, 20, ..., 80 on a 9x9 grid.
        /// </summary>
        private void colorSlashDiagRule()
        {
            int row = cols * rows;
            for (int i = 0; i < (rows * cols * rows * cols); i++)
                if (i % (row + 1) == 0) arrayTxtBox[i].BackColor = Color.Peru;
        }

        /// <summary>
        /// Colours the top-right to bottom-left diagonal, the multiples of side-1 between 1 and
        /// side*side-2, e.g. 8, 16, ..., 72 on 9x9. The first and last cells are excluded because 0
        /// and side*side-1 are also multiples of side-1 (80 = 10*8). With an odd side both
        /// diagonals share the centre cell and both use Peru; with an even side they do not meet
        /// and this one uses BurlyWood.
        /// </summary>
        private void colorBackSlashDiagRule()
        {
            int row = cols * rows;
            int row2 = row * row;
            for (int i = 0; i < (rows * cols * rows * cols); i++)
                if (i != 0 && i != row2 - 1 && i % (row - 1) == 0) arrayTxtBox[i].BackColor = (row % 2 == 0) ? Color.BurlyWood : Color.Peru;
        }

        private void colorColorRule()
        {
            int row = cols * rows;
            for (int i = 0; i < (row * row); i++)
            {
                // Colour index is column within the box plus row within the box times cols, so
                // cells at the same position in their boxes share a colour and every box shows the
                // colours 0 to side-1. Example with 3x3 boxes, cell 40 (row 4, column 4): 4%3 = 1
                // plus (4%3)*3 = 3 gives colArray[4].
                arrayTxtBox[i].BackColor = colArray[(((i % row) % cols) + ((((i / row) % rows)) * cols))];
            }
        }

        /// <summary>
        /// fills the sudoku fields with the predefined numbers
        /// </summary>
        private void fillSudokuPreconfiguredNumbers()
        {
            // Also resets each background to colArray[0], so colorRules must run afterwards to
            // bring back rule colours.
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                // Both '0' and positions past the end of the string give an empty cell.
                if (i < sudokuPreconfiguredNumbers.Length && sudokuPreconfiguredNumbers[i] != '0')
                    arrayTxtBox[i].Text = sudokuPreconfiguredNumbers[i].ToString();
                else
                    arrayTxtBox[i].Text = "";
                arrayTxtBox[i].BackColor = colArray[0];
            }
        }

        /// <summary>
        /// generates the fields for the sudoku
        /// </summary>
        private void initSudokuField()
        {
            // Sized for the largest supported grid; the index i*12+j only fixes creation order,
            // while drawSudokuField places and shows the first side*side boxes with its own
            // side-based index.
            arrayTxtBox = new TextBox[maxSudoRows * maxSudoRows];
            // generate all cells, means more as 4x4
            for (int i = 0; i < maxSudoRows; i++)
            {
                for (int j = 0; j < maxSudoRows; j++)
                {
                    int ii = i * maxSudoRows + j;
                    arrayTxtBox[ii] = new TextBox();
                    arrayTxtBox[ii].Visible = false;
                    // TabIndex encodes the cell: textBox_GotFocus subtracts 100 to recover the
                    // index, which keeps cells apart from the keypad and arrow buttons, whose
                    // TabIndex values are below 100.
                    arrayTxtBox[ii].TabIndex = ii + 100;
                    // Read-only, so every entry goes through textBox_KeyDown and the on-screen
                    // buttons.
                    arrayTxtBox[ii].ReadOnly = true;
                    arrayTxtBox[ii].GotFocus += new EventHandler(textBox_GotFocus);
                    arrayTxtBox[ii].KeyDown += new KeyEventHandler(textBox_KeyDown);
                    this.Controls.Add(arrayTxtBox[ii]);
                }
            }
            // generate keyboard
            int buttonLen = rows * cols;
            // side+1 buttons: button 0 clears a cell and button k enters sudoDigits[k-1]; k is
            // also the code mode receives.
            keyboardButton = new Button[buttonLen + 1];
            int cXcoord, cYcoord, cHeight, cWidth;
            // Up to six digits fit in one row of double-height buttons at a fixed y of 510; larger
            // grids use two rows.
            if (buttonLen < 7)
            {
                for (int i = 0; i <= buttonLen; i++)
                {
                    // Each of the side+1 buttons gets an equal slot of the display width; e.g.
                    // with a 240-pixel display and side 4 the slots are 48 pixels apart, each
                    // button 48 minus twice buttonDistance wide.
                    cXcoord = VarSudoConfig.SudokuScreen.buttonDistance + VarSudoConfig.DisplaySize.displayWidth * i / (buttonLen + 1);
                    cYcoord = 510;
                    cHeight = VarSudoConfig.SudokuScreen.moveButtonsHeigth * 2;
                    cWidth = VarSudoConfig.DisplaySize.displayWidth / (buttonLen + 1) - VarSudoConfig.SudokuScreen.buttonDistance * 2;
                    // main buttons
                    keyboardButton[i] = new Button();
                    keyboardButton[i].Location = new Point(cXcoord, cYcoord);
                    keyboardButton[i].Name = "button" + i;
                    keyboardButton[i].Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
                    keyboardButton[i].Size = new Size(cWidth, cHeight);
                    if (i == 0)
                        keyboardButton[i].Text = "";
                    else
                        keyboardButton[i].Text = "" + VarSudoConfig.SudokuScreen.sudoDigits[i - 1];
                    keyboardButton[i].Click += new EventHandler(button1_Click);
                    keyboardButton[i].BackColor = colArray[i];
                    // TabIndex 50+i is how button1_Click maps a button back to i; the arrow
                    // buttons use 49, 47, 46 and 45, which map to -1, -3, -4 and -5.
                    keyboardButton[i].TabIndex = 50 + i;
                    this.Controls.Add(keyboardButton[i]);
                }
            }
            else
            {
                for (int i = 0; i <= buttonLen; i++)
                {
                    // The side+1 buttons are padded to an even count m (side+1, plus one if odd)
                    // and split into two rows of m/2 slots, each slot 2*displayWidth/m wide.
                    cXcoord = VarSudoConfig.SudokuScreen.buttonDistance + VarSudoConfig.DisplaySize.displayWidth * 2 * i / (buttonLen + 1 + (buttonLen + 1) % 2);
                    cYcoord = VarSudoConfig.SudokuScreen.keyboardPosition;
                    cHeight = VarSudoConfig.SudokuScreen.moveButtonsHeigth;
                    cWidth = VarSudoConfig.DisplaySize.displayWidth * 2 / (buttonLen + 1 + (buttonLen + 1) % 2) - VarSudoConfig.SudokuScreen.buttonDistance * 2;
                    // main buttons
                    keyboardButton[i] = new Button();
                    // Buttons from (side+2)/2 on move to the second row. Side 9: m = 10, buttons
                    // 0-4 stay on top and 5-9 take slots 0-4 below. Side 8: m = 10, buttons 0-4 on
                    // top and 5-8 take slots 1-4, so the shorter row is shifted one slot right.
                    if (i >= (buttonLen + 2) / 2)
                    {
                        cXcoord = VarSudoConfig.SudokuScreen.buttonDistance + VarSudoConfig.DisplaySize.displayWidth * 2 * (i - (buttonLen + 1 + (buttonLen + 1) % 2) / 2 + (buttonLen + 1) % 2) / (buttonLen + 1 + (buttonLen + 1) % 2);
                        cYcoord = VarSudoConfig.SudokuScreen.keyboardPosition + VarSudoConfig.SudokuScreen.moveButtonsHeigth + VarSudoConfig.SudokuScreen.buttonDistance;
                    }
                    keyboardButton[i].Location = new Point(cXcoord, cYcoord);
                    keyboardButton[i].Name = "button" + i;
                    keyboardButton[i].Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
                    keyboardButton[i].Size = new Size(cWidth, cHeight);
                    if (i == 0)
                        keyboardButton[i].Text = "";
                    else
                        keyboardButton[i].Text = "" + VarSudoConfig.SudokuScreen.sudoDigits[i - 1];
                    keyboardButton[i].Click += new EventHandler(button1_Click);
                    keyboardButton[i].BackColor = colArray[i];
                    keyboardButton[i].TabIndex = 50 + i;
                    this.Controls.Add(keyboardButton[i]);
                }
            }
            // T, M and P stay hidden until solveSudoku or autoConfigurNumbers shows them.
            buttonP.Visible = false;
            buttonT.Visible = false;
            buttonM.Visible = false;
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Hardware keys become the same codes as the on-screen buttons. A digit key counts
            // only when the digit is at most side (buttonLen is side+1), so on a 4x4 grid keys 5-9
            // do nothing; A, B and C stand for 10, 11 and 12.
            int buttonLen = rows * cols + 1;
            switch (e.KeyCode)
            {
                case Keys.D0:
                case Keys.NumPad0:
                    if (0 < buttonLen) mode(0);
                    break;
                case Keys.D1:
                case Keys.NumPad1:
                    if (1 < buttonLen) mode(1);
                    break;
                case Keys.D2:
                case Keys.NumPad2:
                    if (2 < buttonLen) mode(2);
                    break;
                case Keys.D3:
                case Keys.NumPad3:
                    if (3 < buttonLen) mode(3);
                    break;
                case Keys.D4:
                case Keys.NumPad4:
                    if (4 < buttonLen) mode(4);
                    break;
                case Keys.D5:
                case Keys.NumPad5:
                    if (5 < buttonLen) mode(5);
                    break;
                case Keys.D6:
                case Keys.NumPad6:
                    if (6 < buttonLen) mode(6);
                    break;
                case Keys.D7:
                case Keys.NumPad7:
                    if (7 < buttonLen) mode(7);
                    break;
                case Keys.D8:
                case Keys.NumPad8:
                    if (8 < buttonLen) mode(8);
                    break;
                case Keys.D9:
                case Keys.NumPad9:
                    if (9 < buttonLen) mode(9);
                    break;
                case Keys.A:
                    if (10 < buttonLen) mode(10);
                    break;
                case Keys.B:
                    if (11 < buttonLen) mode(11);
                    break;
                case Keys.C:
                    if (12 < buttonLen) mode(12);
                    break;
                // Arrow codes equal the arrow buttons' TabIndex minus 50: left -1, right -3, up
                // -5, down -4.
                case Keys.Left:
                    mode(-1);
                    break;
                case Keys.Right:
                    mode(-3);
                    break;
                case Keys.Up:
                    mode(-5);
                    break;
                case Keys.Down:
                    mode(-4);
                    break;
                // M and P run their handlers even while their buttons are hidden; T only acts when
                // its button is visible.
                case Keys.M:
                    buttonM_Click(sender, e);
                    break;
                case Keys.T:
                    if (buttonT.Visible) buttonT_Click(sender, e);
                    break;
                case Keys.P:
                    buttonP_Click(sender, e);
                    break;
            }
        }

        /// <summary>
        /// checks and calls solve sudoku, if we are in load mode
        /// </summary>
        private void textBox_GotFocus(object sender, EventArgs e)
        {
            // were entering the first textbox?
            if (varSudoMode == VarSudoMode.VarSudoLoadMode)
            {
                // The first focus on a cell while browsing acts like pressing Play: it leaves
                // browse mode and solves the shown puzzle before the cursor moves.
                varSudoMode = VarSudoMode.VarSudoSolveMode;
                Cursor.Current = Cursors.WaitCursor;
                solveSudoku();
                Cursor.Current = Cursors.Default;
            }

            // set the old field to blue again
            if (topoColor[arrayTxtBoxIndex] == 1)
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
            else
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Blue;
            // The old cursor cell loses its "_" placeholder; its colour was just reset to black
            // for a given (topoColor 1) or blue otherwise.
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            // now set new focus
            int tabIndex = ((TextBox)sender).TabIndex;
            // Only cell text boxes have a TabIndex of 100 or more; the new cursor index is that
            // TabIndex minus 100.
            if (tabIndex > 99)
            {
                arrayTxtBoxIndex = tabIndex - 100;
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                {
                    arrayTxtBox[arrayTxtBoxIndex].Text = "_";
                }
            }
        }

        /// <summary>
        /// draws the sudoku fields according to resizing of the screen
        /// </summary>
        private void drawSudokuField()
        {
            // init
            int offSetPadding = 0;
            // there is a white line added at the corners that differs the cells
            if (rules[2] == 1)
                offSetPadding = 2;
            int cFieldYcoord = VarSudoConfig.SudokuScreen.sudokuPosition;
            int cFieldWidth = VarSudoConfig.DisplaySize.displayWidth;
            // the offset of each cell is caluculated to get a equally balanced cell for all window sizes
            int offSetField = cFieldWidth + rows * cols - offSetPadding * rows;
            // we need full sizes as integer so this way we store the rest
            int offSetMod = offSetField / rows / cols;
            // Cell size and leftover width, worked for width 240, side 9 and no padding:
            // offSetField = 240+9 = 249, offSetMod = 249/9 = 27 is the cell size, and the
            // remainder 249-243 = 6 is kept for centring.
            offSetField = offSetField - offSetMod * rows * cols;
            int numRowsTimesCols = rows * cols;
            // set fonts so the fonts are fitting into each other cell
            fontBig = new Font(VarSudoConfig.SudokuScreen.bigFont, offSetMod / VarSudoConfig.SudokuScreen.bigFontSizeScaleFactor, VarSudoConfig.SudokuScreen.bigFontStyle); // large font in number mode
            fontSmall = new Font(VarSudoConfig.SudokuScreen.smallFont, offSetMod / VarSudoConfig.SudokuScreen.smallFontSizeScaleFactor, VarSudoConfig.SudokuScreen.smallFontStyle); // small font in possibilty mode
            // start to draw cell
            for (int k1 = 0; k1 < numRowsTimesCols; k1++)
            {
                // With rules[2] set, two extra pixels go before every band of rows rows and every
                // band of cols columns, including the first, leaving gaps between boxes; the same
                // total was taken off the width before computing the cell size.
                if (k1 % rows == 0) cFieldYcoord = cFieldYcoord + offSetPadding;
                // The grid starts half the leftover width in, e.g. 6/2+1 = 4 pixels.
                int cFieldXcoord = offSetField / 2 + 1;
                for (int k2 = 0; k2 < numRowsTimesCols; k2++)
                {
                    if (k2 % cols == 0) cFieldXcoord = cFieldXcoord + offSetPadding;
                    int sudOff = k1 * numRowsTimesCols + k2;
                    // Cells step by offSetMod-2 while being offSetMod wide, so neighbours overlap
                    // by two pixels and share their borders; in the example columns sit at x = 4,
                    // 29, 54, ...
                    arrayTxtBox[sudOff].Location = new Point((offSetMod - 2) * k2 + cFieldXcoord, (offSetMod - 2) * k1 + cFieldYcoord);
                    arrayTxtBox[sudOff].Name = "txtSudokuSet" + (sudOff);
                    arrayTxtBox[sudOff].Size = new Size(offSetMod, offSetMod);
                    arrayTxtBox[sudOff].WordWrap = true;
                    // Multiline with word wrap lets a pencil cell show a long candidate list in
                    // fontSmall over several lines.
                    arrayTxtBox[sudOff].Multiline = true;
                    arrayTxtBox[sudOff].TextAlign = HorizontalAlignment.Center;
                    arrayTxtBox[sudOff].Font = fontBig; // large font in number mode
                    arrayTxtBox[sudOff].Visible = true;
                    arrayTxtBox[sudOff].ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// exits the application
        /// </summary>
        private void menuItemExit_Click(object sender, EventArgs e)
        {
            // Ends the whole application, not only this form.
            Application.Exit();
        }

        /// <summary>
        /// result print with load options
        /// </summary>
        private void loadScreen()
        {
            // at menu enty there are no possbilities so hide button
            buttonP.Visible = false;
            buttonT.Visible = false;
            buttonM.Visible = false;
            // Browse mode: digits and arrows page through the puzzle file via loadMode, and the
            // Solve menu reads Play.
            varSudoMode = VarSudoMode.VarSudoLoadMode;
            menuSolve.Text = "Play";
            visibleKeyboardButtons();

            // load sudoku together with the corresponding settings
            databaseLoadEntry();
            // databaseLoadEntry runs first so that playSudoku draws with the loaded rules, givens
            // and layout.
            playSudoku();
        }

        /// <summary>
        /// exit and close form
        /// </summary>
        private void menuItemBack_Click(object sender, EventArgs e)
        {
            // Closing raises Closed, which reaches varSudoMain through VarSudoMobile_Closed.
            Close();
        }

        /// <summary>
        /// screen to create a new sudoku
        /// </summary>
        private void createScreen()
        {
            Cursor.Current = Cursors.WaitCursor;
            buttonP.Visible = false;
            buttonT.Visible = false;
            buttonM.Visible = false;
            // Both puzzle strings are cleared so playSudoku draws an empty, uncoloured grid.
            sudokuPreconfiguredNumbers = "";
            sudoTopologyOrArithmetic = "";
            visibleKeyboardButtons();
            // "Set Numb" makes the next Solve click capture the entered givens.
            menuSolve.Text = "Set Numb";
            arrayTxtBoxIndex = 0;
            varSudoMode = VarSudoMode.VarSudoCreateSetNumMode;
            setStatus("Fill out Numbers");
            playSudoku();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// ShowVersion
        /// </summary>
        public void menuItemVersion_Click(object sender, EventArgs e)
        {
            GetVersion();
        }

        private void playSudoku()
        {
            // Order matters: filling resets backgrounds, drawSudokuField sizes and shows the cells
            // and builds the fonts, and the rule colours are then painted over the cleared
            // backgrounds.
            fillSudokuPreconfiguredNumbers();
            drawSudokuField();
            initColorTopologyOrArithmeticRules();
            colorRules();
            // topoColor starts all zero. In play it is the per-cell state: 1 marks a given (black,
            // never edited), 0 an editable cell with one value, 2 a pencil cell with a candidate
            // list in fontSmall; while a layout is painted it holds each cell's region number
            // 1..side instead.
            topoColor = new int[rows * cols * rows * cols];
        }

        /// <summary>
        /// Counts the enabled rules among all flags but the last and lets the last flag choose the
        /// calculator: SudokuCalc when it is 0, SudokuEvenOddCalc otherwise, which also receives
        /// the layout string. With eight flags the selector is rules[7].
        /// </summary>
        private void setSudokuCalculator(out SudokuCalculator s, int[] sudoSubsetArray, int[] parTopology, int[] inversParTopology)
        {
            int count = 0;
            int len = sudoSubsetArray.Length - 1;
            for (int i = 0; i < len; i++) { if (sudoSubsetArray[i] == 1) count++; }
            if (sudoSubsetArray[len] == 0) s = new SudokuCalc(this.rows, this.cols, sudoSubsetArray, count, parTopology, inversParTopology);
            else s = new SudokuEvenOddCalc(this.rows, this.cols, sudoSubsetArray, count, sudoTopologyOrArithmetic, parTopology, inversParTopology);
        }

        /// <summary>
        /// tries to solve and shows result in textbox
        /// </summary>
        private void solveSudoku()
        {
            // calculate
            int[] parTopology, inversParTopology;
            int len = rows * cols;
            // The region arrays come from the current layout string; with no layout every slot
            // holds the sentinel side*side.
            getTopologyArray(len, out parTopology, out inversParTopology);
            setSudokuCalculator(out calcSudo, rules, parTopology, inversParTopology);

            if (sudokuPreconfiguredNumbers != null && sudokuPreconfiguredNumbers != "")
            {
                // Givens are copied one character per cell, including '0' for empty cells.
                for (int i = 0; i < len * len && i < sudokuPreconfiguredNumbers.Length; i++)
                    calcSudo.sudoField.setField(i, sudokuPreconfiguredNumbers[i].ToString());
            }

            // start solving
            int solveState;
            // Keeps calling startSudokuSolver while it returns a positive value; the loop ends on
            // zero or a negative code.
            do
            {
                solveState = calcSudo.startSudokuSolver(calcSudo.sudoField);
            } while (solveState > 0);
            // -2 means multiple solutions and -1 none; any other final value is handled as a
            // unique solution.
            switch (solveState)
            {
                case -2: // multiple solutions
                    // The caption now also carries the outcome for menuSolve_Click: "Solve
                    // 1"/"Solve 2" flip between two solutions, "Solve {}" returns to browsing,
                    // "Solve" shows the unique solution.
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
                    arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
                    if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                    {
                        arrayTxtBox[arrayTxtBoxIndex].Text = "_";
                    }
                    setStatus("Unique Solution");
                    // Only uniquely solvable puzzles are saved, and each file skips an entry it
                    // already holds.
                    storeInDB();
                    storeGeoInDB();
                    break;
            }
            // Cells holding a value now become givens (topoColor 1) and stay black; the rest turn
            // blue for the player's entries.
            topoColor = new int[rows * cols * rows * cols];
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if (arrayTxtBox[i].Text != "" && arrayTxtBox[i].Text != "_")
                    topoColor[i] = 1;
                else
                    arrayTxtBox[i].ForeColor = Color.Blue;
            }
            buttonP.Visible = true;
            buttonT.Visible = true;
            buttonM.Visible = true;
        }

        /// <summary>
        /// all button clicks are sent to the mode function
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // TabIndex minus 50 gives the mode code: 0..side for keypad buttons, -1, -3, -4 or -5
            // for the arrow buttons.
            int tabIndex = ((Button)sender).TabIndex;
            mode(tabIndex - 50);
        }

        /// <summary>
        /// The caption is the state: every branch compares menuSolve.Text with a fixed string, so
        /// any caption set elsewhere must match one of these exactly.
        /// </summary>
        private void menuSolve_Click(object sender, EventArgs e)
        {
            if (menuSolve.Text == "Solve {}")
            {
                backToChooseSudoku();
            }
            else if (menuSolve.Text == "Solve")
            {
                showSolution();
            }
            else if (menuSolve.Text == "Solve 2")
            {
                // Showing one of two solutions relabels the item to offer the other one next.
                showSolution2();
                menuSolve.Text = "Solve 1";
            }
            else if (menuSolve.Text == "Solve 1")
            {
                showSolution1();
                menuSolve.Text = "Solve 2";
            }
            else if (menuSolve.Text == "Play")
            {
                // Play leaves browse mode and solves the shown puzzle so that playing can start.
                varSudoMode = VarSudoMode.VarSudoSolveMode;
                Cursor.Current = Cursors.WaitCursor;
                solveSudoku();
                Cursor.Current = Cursors.Default;
            }
            else if (menuSolve.Text == "Set Top" || menuSolve.Text == "Set Ari" || menuSolve.Text == "Choose Topo" || menuSolve.Text == "Choose Ari")
            {
                Cursor.Current = Cursors.WaitCursor;
                // Layout accepted here: the placeholder is removed first so it does not stay in
                // the grid, then the painted regions are turned into sudoTopologyOrArithmetic.
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                // A rejected topology (a painted region without exactly side cells) leaves the
                // state unchanged, so the user can keep painting.
                if (fillSudoTopology())
                {
                    varSudoMode = VarSudoMode.VarSudoSolveMode;
                    // Checked means Auto Configure started this run and paused for a layout; it
                    // now ends with generated givens instead of a plain solve.
                    if (!menuItemAutoConfigure.Checked)
                    {
                        solveSudoku();
                    }
                    else
                    {
                        menuItemAutoConfigure.Checked = false;
                        menuItemAutoConfigure.Enabled = true;
                        menuItemChangeConfiguration.Enabled = true;
                        // Givens the user entered are kept and only completed to a unique puzzle;
                        // otherwise distinct random digits are placed: side/2 for sides below 7 (2
                        // on 4x4), else side-1 (8 on 9x9).
                        if (numbersSet())
                            autoConfigurNumbers(0);
                        else
                            autoConfigurNumbers((rows * cols) < 7 ? (rows * cols) / 2 : rows * cols - 1);
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            else if (menuSolve.Text == "Set Numb")
            {
                // The placeholder must go before createSudoNumberString, which copies each box's
                // text as it stands into the givens string.
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                createSudoNumberString();
                // Rules 6 and 7 need a region layout; without one the user is sent to paint it,
                // with topoColor reset to hold region numbers and the cursor at cell 0.
                if (rules[6] == 1)
                {
                    if (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == "")
                    {
                        topoColor = new int[rows * cols * rows * cols];
                        arrayTxtBoxIndex = 0;
                        menuSolve.Text = "Set Top";
                        varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
                        setStatus("Fill out Topology");
                        return;
                    }

                }
                if (rules[7] == 1)
                {
                    if (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == "")
                    {
                        topoColor = new int[rows * cols * rows * cols];
                        arrayTxtBoxIndex = 0;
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
        /// autoConfigurNumbers assures solvability
        /// -> adds what is currently available, find topo if not known, set a unique solution with X missing numbers
        /// </summary>
        private void autoConfigurNumbers(int randomNumbers)
        {
            // random sudoku set generator
            int[] parTopology, inversParTopology;
            string s1, s2;
            int len = rows * cols;
            getTopologyArray(len, out parTopology, out inversParTopology);
            setSudokuCalculator(out calcSudo, rules, parTopology, inversParTopology);
            // Starts from a fresh calculator for the current rules and layout, so the random
            // placements begin on an empty field.
            Random r = new Random();
            // Digit i-1 for i = 1 up to randomNumbers, but never more than side-1 digits, goes
            // into a random free cell; every placed digit is different, so the placed cells cannot
            // repeat a value among themselves.
            for (int i = 1; i < len && i <= randomNumbers; i++)
            {
                int tmp = r.Next(0, len * len);
                // Draws again while the calculator already has a one-character value at that cell.
                while (calcSudo.sudoField.getField(tmp).Length == 1)
                    tmp = r.Next(0, len * len);
                calcSudo.sudoField.setField(tmp, "" + VarSudoConfig.SudokuScreen.sudoDigits[i - 1]);
                arrayTxtBox[tmp].Text = "" + VarSudoConfig.SudokuScreen.sudoDigits[i - 1];
                createSudoNumberString();
            }
            // With randomNumbers 0 the user's own givens are loaded into the calculator instead.
            if (randomNumbers == 0)
            {
                createSudoNumberString();
                if (sudokuPreconfiguredNumbers != null && sudokuPreconfiguredNumbers != "")
                {
                    for (int i = 0; i < len * len && i < sudokuPreconfiguredNumbers.Length; i++)
                        calcSudo.sudoField.setField(i, sudokuPreconfiguredNumbers[i].ToString());
                }
            }
            // Each round with two solutions fixes the first cell where they differ to its value in
            // the first solution and rebuilds the calculator from the grid, ruling out the second
            // solution; rounds repeat until the solver reports a unique solution or none. Example:
            // if s1 and s2 first differ at cell 17, cell 17 gets s1[17] and the next round starts
            // with one more given.
            while (createSudokuNumbers(out s1, out s2) == -2)
            {
                // found multiple solutions in random set, find geo differences between
                setSudokuCalculator(out calcSudo, rules, parTopology, inversParTopology);
                int sDiffCount = 0;
                for (int i = 0; i < len * len; i++)
                {
                    if (s1[i] != s2[i] && sDiffCount == 0)
                    {
                        sDiffCount++;
                        arrayTxtBox[i].Text = "" + s1[i];
                    }
                    calcSudo.sudoField.setField(i, arrayTxtBox[i].Text);
                }
                createSudoNumberString();
            }
            // after all sudokus are solvable, play with them
            topoColor = new int[rows * cols * rows * cols];
            // As after a normal solve, every cell that now holds a value becomes a given and the
            // rest turn blue.
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if (arrayTxtBox[i].Text != "" && arrayTxtBox[i].Text != "_")
                    topoColor[i] = 1;
                else
                    arrayTxtBox[i].ForeColor = Color.Blue;
            }
            buttonP.Visible = true;
            buttonT.Visible = true;
            buttonM.Visible = true;
        }

        /// <summary>
        /// creates a sudoku solution for the actual set sudoku
        /// </summary>
        /// <param name="s1">first unique solution generated</param>
        /// <param name="s2">second unique solution generated if more than one</param>
        /// <returns>success</returns>
        private int createSudokuNumbers(out string s1, out string s2)
        {
            // Same solving loop and outcomes as solveSudoku, but on multiple solutions it returns
            // both solution strings instead of setting a status, so autoConfigurNumbers can
            // compare them; s1 and s2 stay empty in the other cases.
            int solveState;
            s1 = "";
            s2 = "";
            do
            {
                solveState = calcSudo.startSudokuSolver(calcSudo.sudoField);
            } while (solveState > 0);
            switch (solveState)
            {
                case -2: // multiple solutions
                    menuSolve.Text = "Solve 1";
                    s1 = calcSudo.showSolution1();
                    s2 = calcSudo.showSolution2();
                    break;
                case -1:
                    menuSolve.Text = "Solve {}";
                    setStatus("No Solution");
                    break;
                default:
                    menuSolve.Text = "Solve";
                    calcSudo.showSolution();
                    arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
                    if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                    {
                        arrayTxtBox[arrayTxtBoxIndex].Text = "_";
                    }
                    setStatus("Unique Solution");
                    storeInDB();
                    storeGeoInDB();
                    break;
            }
            return solveState;
        }

        /// <summary>
        /// fills the second solution for multiple solutions.
        /// </summary>
        private void showSolution2()
        {
            // Overwrites every cell with the second solution, keeping givens black and the rest
            // blue.
            string s2 = calcSudo.showSolution2();
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if (topoColor[i] == 1)
                    arrayTxtBox[i].ForeColor = Color.Black;
                else
                    arrayTxtBox[i].ForeColor = Color.Blue;
                arrayTxtBox[i].Text = s2[i].ToString();
            }
        }

        /// <summary>
        /// fills the first solution for multiple solutions.
        /// </summary>
        private void showSolution1()
        {
            // Overwrites every cell with the first solution, keeping givens black and the rest
            // blue.
            string s1 = calcSudo.showSolution1();
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if (topoColor[i] == 1)
                    arrayTxtBox[i].ForeColor = Color.Black;
                else
                    arrayTxtBox[i].ForeColor = Color.Blue;
                arrayTxtBox[i].Text = s1[i].ToString();
            }
        }

        /// <summary>
        /// fills the values in solution mode.
        /// </summary>
        private void showSolution()
        {
            // Also resets fonts to fontBig, so former pencil cells show their single value at full
            // size.
            string solution = calcSudo.showSolution();
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if (topoColor[i] == 1)
                    arrayTxtBox[i].ForeColor = Color.Black;
                else
                    arrayTxtBox[i].ForeColor = Color.Blue;
                arrayTxtBox[i].Text = solution[i].ToString();
                arrayTxtBox[i].Font = fontBig;
            }
        }

        /// <summary>
        /// returns true if there are no doubles of esp. arithmetic
        /// </summary>
        private bool fillSudoTopology()
        {
            // Encodes topoColor as one character per cell: '0' for an unpainted cell, otherwise
            // sudoDigits[region-1].
            sudoTopologyOrArithmetic = "";
            // frequency[k] counts the cells painted with region k+1.
            int[] frequency = new int[rows * cols];
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                sudoTopologyOrArithmetic = sudoTopologyOrArithmetic + (topoColor[i] == 0 ? '0' : VarSudoConfig.SudokuScreen.sudoDigits[topoColor[i] - 1]);
                if (topoColor[i] != 0) frequency[topoColor[i] - 1]++;
            }
            // in arithmetic region we can have unlimited number of regions but topology sudoku may only have rows*cols number of regions.
            if (menuSolve.Text != "Set Ari" && menuSolve.Text != "Choose Ari")
                for (int i = 0; i < rows * cols; i++)
                    if (frequency[i] != 0 && frequency[i] != rows * cols)
                        return false;
            // Reached when every painted topology region had exactly side cells (4 on a 4x4 grid;
            // unused regions are allowed), or always under the Ari captions, where region sizes
            // are not limited.
            return true;
        }

        /// <summary>
        /// main button and key control
        /// </summary>
        /// <param name="i">
        /// -5 == up
        /// -4 == down
        /// -3 == right
        /// -2 == ?
        /// -1 == left
        /// 0 == -
        /// </param>
        private void mode(int i)
        {
            // The mode checks are separate ifs, not else-ifs, so a handler that switched
            // varSudoMode to a state tested further down would also have that state's handler run
            // for the same key.
            if (varSudoMode == VarSudoMode.VarSudoLoadMode)
            {
                loadMode(i);
            }
            if (varSudoMode == VarSudoMode.VarSudoCreateSetNumMode)
            {
                createModeSetNum(i);
            }
            if (varSudoMode == VarSudoMode.VarSudoCreateSetTopMode)
            {
                createModeSetTop(i);
            }
            if (varSudoMode == VarSudoMode.VarSudoSolveMode)
            {
                playMode(i);
            }
            if (varSudoMode == VarSudoMode.VarSudoCreateChooseTopoMode)
            {
                createModeChooseGeo(i, true);
            }
            if (varSudoMode == VarSudoMode.VarSudoCreateChooseAriMode)
            {
                createModeChooseGeo(i, false);
            }
        }

        /// <summary>
        /// main mode under play
        /// </summary>
        /// <param name="i">
        /// -5 == up
        /// -4 == down
        /// -3 == right
        /// -2 == - ?
        /// -1 == left
        /// 0 == -
        /// </param>
        private void playMode(int i)
        {
            // The placeholder is removed before editing so it never becomes part of a value or
            // candidate list.
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            // Givens are never edited; every other cell is drawn blue.
            if (topoColor[arrayTxtBoxIndex] != 1)
            {
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Blue;
                if (i > 0)
                {
                    // A normal cell takes the digit as its single value; a pencil cell (2) toggles
                    // it in its candidate list.
                    if (topoColor[arrayTxtBoxIndex] == 0)
                        arrayTxtBox[arrayTxtBoxIndex].Text = "" + VarSudoConfig.SudokuScreen.sudoDigits[i - 1];
                    else
                        arrayTxtBox[arrayTxtBoxIndex].Text = smallFontWrite(i);
                }
                else if (i == 0)
                {
                    // Clearing also drops pencil mode and restores the big font.
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                    topoColor[arrayTxtBoxIndex] = 0;
                    arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
                }
            }
            else
            {
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
                // 0 on a given wipes all player entries through resetPlayingGame.
                if (i == 0)
                {
                    resetPlayingGame();
                }
            }
            // find next empty utilizable cell
            if (i >= 0 && topoColor[arrayTxtBoxIndex] == 1)
                arrayTxtBoxIndex = (arrayTxtBoxIndex + 1) % (rows * cols * rows * cols);
            else
            {
                // A digit or clear on a given advances the cursor one cell, wrapping from the last
                // cell to 0; on an editable cell it stays put, so several candidates can be
                // toggled in a row. Left wraps within the row: on 9x9, index 18 (column 0) becomes
                // 18+9-1 = 26, the last column of the same row.
                if (i == -1)
                {
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex = arrayTxtBoxIndex + rows * cols;
                    arrayTxtBoxIndex = arrayTxtBoxIndex - 1;
                }
                // Right wraps to column 0 of the same row: index 26 becomes 27, column 0 of the
                // next row, so 9 is taken off, giving 18.
                if (i == -3)
                {
                    arrayTxtBoxIndex = arrayTxtBoxIndex + 1;
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex = arrayTxtBoxIndex - rows * cols;
                }
                if (i == -5)
                {
                    // Up adds the cell count first so the value is non-negative before %, since C#
                    // % keeps the sign: index 3 gives (3+81-9)%81 = 75, the bottom row.
                    arrayTxtBoxIndex = arrayTxtBoxIndex + rows * cols * rows * cols;
                    arrayTxtBoxIndex = (arrayTxtBoxIndex - rows * cols) % (rows * cols * rows * cols);
                }
                if (i == -4)
                {
                    // Down wraps from the bottom row to the top: 75 gives (75+9)%81 = 3.
                    arrayTxtBoxIndex = (arrayTxtBoxIndex + rows * cols) % (rows * cols * rows * cols);
                }
            }
            // The new cursor cell turns red and shows "_" if empty; the grid is then checked after
            // every key.
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "_";
            }

            // is everything correctly filled / wait to get solved 
            checkEmptyFieldOrSolution();

        }

        /// <summary>
        /// counts entries and finds solution if correctly or incorrectly solved
        /// </summary>
        private void checkEmptyFieldOrSolution()
        {
            // Counts cells holding exactly one sudoDigits character, tallying each digit for the
            // status line, and counts how many of them equal calcSudo's solution at the same
            // position; a pencil cell with one candidate counts as filled.
            int allSymbolsArr = rows * cols * rows * cols;
            int counter = 0;
            int checkResult = 0;

            string solution = calcSudo.showSolution();
            sudoStats = new int[rows * cols];
            for (int i = 0; i < allSymbolsArr; i++)
            {
                if (arrayTxtBox[i].Text.Length == 1 && VarSudoConfig.SudokuScreen.sudoDigits.Contains(arrayTxtBox[i].Text))
                {
                    counter++;
                    sudoStats[VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(arrayTxtBox[i].Text)]++;
                    if (arrayTxtBox[i].Text[0] == solution[i])
                        checkResult++;
                }
            }
            // Status example on 4x4 with 13 filled cells: "4 3 4 2 : 13".
            labelSolveState.Text = "";
            for (int i = 0; i < rows * cols; i++)
                labelSolveState.Text += sudoStats[i] + " ";
            labelSolveState.Text += ": " + counter;
            // after solving sudoku, all the cells are filled
            if (counter == allSymbolsArr && checkResult == allSymbolsArr)
            {
                // Every cell filled and correct ends the game and returns to browsing.
                MessageBox.Show("Sudoku solved");
                backToChooseSudoku();
            }
            if (counter == allSymbolsArr && checkResult != allSymbolsArr)
            {
                // Every cell filled but with mismatches only shows a message, and play goes on.
                MessageBox.Show("Sudoku wrong numbers set");
            }
        }

        /// <summary>
        /// after we play the sudoku we go back to the result screen
        /// </summary>
        private void backToChooseSudoku()
        {
            // Clears play colours and fonts, then reloads the entry at databaseLoadNumber so the
            // grid shows the stored puzzle again with its rule colours.
            int allSymbolsArr = rows * cols * rows * cols;
            for (int i = 0; i < allSymbolsArr; i++)
            {
                arrayTxtBox[i].BackColor = Color.White;
                arrayTxtBox[i].ForeColor = Color.Black;
                arrayTxtBox[i].Font = fontBig;
            }
            // reload sudoku from db
            varSudoMode = VarSudoMode.VarSudoLoadMode;
            // databaseLoadEntry also rebuilds rules from the entry, so colorRules below uses that
            // entry's rules.
            databaseLoadEntry();
            fillSudokuPreconfiguredNumbers();
            initColorTopologyOrArithmeticRules();
            colorRules();
            menuSolve.Text = "Play";
        }

        /// <summary>
        /// create mode field entry and possiblilty entry
        /// </summary>
        /// <param name="i">index from keypad buttons</param>
        private void createModeSetNum(int i)
        {
            // Entering givens: digits are written as single values with no given check, the cursor
            // advances after every digit or clear, wrapping after the last cell, and arrows move
            // it with the same wrapping as in playMode.
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            // number entry
            if (i > 0)
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "" + VarSudoConfig.SudokuScreen.sudoDigits[i - 1];
            }
            else if (i == 0)
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            }
            // find next empty cell
            if (i >= 0)
                arrayTxtBoxIndex = (arrayTxtBoxIndex + 1) % (rows * cols * rows * cols);
            else
            {
                if (i == -1)
                {
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex = arrayTxtBoxIndex + rows * cols;
                    arrayTxtBoxIndex = arrayTxtBoxIndex - 1;
                }
                if (i == -3)
                {
                    arrayTxtBoxIndex = arrayTxtBoxIndex + 1;
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex = arrayTxtBoxIndex - rows * cols;
                }
                if (i == -5)
                {
                    arrayTxtBoxIndex = arrayTxtBoxIndex + rows * cols * rows * cols;
                    arrayTxtBoxIndex = (arrayTxtBoxIndex - rows * cols) % (rows * cols * rows * cols);
                }
                if (i == -4)
                {
                    arrayTxtBoxIndex = (arrayTxtBoxIndex + rows * cols) % (rows * cols * rows * cols);
                }
            }
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "_";
            }
        }

        /// <summary>
        /// Painting a layout: digit i makes the cursor cell region i (background colArray[i],
        /// topoColor i) and 0 unassigns it; the cursor then advances as in number entry.
        /// </summary>
        private void createModeSetTop(int i)
        {
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            if (i > 0)
            {
                arrayTxtBox[arrayTxtBoxIndex].BackColor = colArray[i];
                topoColor[arrayTxtBoxIndex] = i;
            }
            else if (i == 0)
            {
                arrayTxtBox[arrayTxtBoxIndex].BackColor = colArray[0];
                topoColor[arrayTxtBoxIndex] = 0;
            }
            if (i >= 0)
                arrayTxtBoxIndex = (arrayTxtBoxIndex + 1) % (rows * cols * rows * cols);
            else
            {
                if (i == -1)
                {
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex = arrayTxtBoxIndex + rows * cols;
                    arrayTxtBoxIndex = arrayTxtBoxIndex - 1;
                }
                if (i == -3)
                {
                    arrayTxtBoxIndex = arrayTxtBoxIndex + 1;
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex = arrayTxtBoxIndex - rows * cols;
                }
                if (i == -5)
                {
                    arrayTxtBoxIndex = arrayTxtBoxIndex + rows * cols * rows * cols;
                    arrayTxtBoxIndex = (arrayTxtBoxIndex - rows * cols) % (rows * cols * rows * cols);
                }
                if (i == -4)
                {
                    arrayTxtBoxIndex = (arrayTxtBoxIndex + rows * cols) % (rows * cols * rows * cols);
                }
            }
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "_";
            }
        }

        /// <summary>
        /// Browses the layout file instead of painting; topoOrAri picks the topo or ari file.
        /// </summary>
        private void createModeChooseGeo(int i, bool topoOrAri)
        {
            switch (i)
            {
                // Up clears the typed number; down jumps to it when it is nonzero and below the
                // count, else to the last entry; right and left step by one within 1..count.
                case -5: dbNr = 0; break;
                case -4: geoLoadNumber = (dbNr < geoLoadNumberMax && dbNr != 0) ? dbNr : geoLoadNumberMax; break;
                case -3: if (geoLoadNumber < geoLoadNumberMax) geoLoadNumber++; break;
                case -1: if (geoLoadNumber > 1) geoLoadNumber--; break;
                case -2: geoLoadNumber = 1; break;
                case 0: geoLoadNumber = 1; break;
                // A digit jumps proportionally through the file and appends to the typed number.
                // Example with 100 entries on 9x9: digit 5 gives 100*4/9+1 = 45 and dbNr 0 becomes
                // 5; a following 3 gives 100*2/9+1 = 23 and dbNr 53, which down then opens.
                default: geoLoadNumber = (geoLoadNumberMax * (i - 1) / rows / cols) + 1; dbNr = dbNr * 10 + i; break;
            }
            // The file is read again on each key; the selected layout is copied back into
            // topoColor as region numbers, so the Solve click can validate and reuse it.
            geoLoadEntry(topoOrAri);
            for (int ii = 0; ii < rows * cols * rows * cols; ii++)
            {
                // Characters not in sudoDigits give region 0 through IndexOf -1.
                if (ii < sudoTopologyOrArithmetic.Length)
                    topoColor[ii] = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[ii]) + 1;
                else
                    topoColor[ii] = 0;
            }
            initColorTopologyOrArithmeticRules();
            colorRules();
        }

        /// <summary>
        /// Same key scheme as createModeChooseGeo, but over puzzle-file entries; the chosen entry
        /// is drawn with its givens and rule colours.
        /// </summary>
        private void loadMode(int i)
        {
            switch (i)
            {
                case -5: dbNr = 0; break;
                case -4: databaseLoadNumber = (dbNr < databaseLoadNumberMax && dbNr != 0) ? dbNr : databaseLoadNumberMax; break;
                case -3: if (databaseLoadNumber < databaseLoadNumberMax) databaseLoadNumber++; break;
                case -1: if (databaseLoadNumber > 1) databaseLoadNumber--; break;
                case -2: databaseLoadNumber = 1; break;
                case 0: databaseLoadNumber = 1; break;
                default: databaseLoadNumber = (databaseLoadNumberMax * (i - 1) / rows / cols) + 1; dbNr = dbNr * 10 + i; break;

            }
            databaseLoadEntry();
            fillSudokuPreconfiguredNumbers();
            initColorTopologyOrArithmeticRules();
            colorRules();
        }

        /// <summary>
        /// visible the keypad visible buttons
        /// </summary>
        private void visibleKeyboardButtons()
        {
            buttonDown.Visible = true;
            buttonLeft.Visible = true;
            buttonRight.Visible = true;
            buttonUp.Visible = true;
        }

        /// <summary>
        /// prints a solve state
        /// </summary>
        private void setStatus(string result)
        {
            // Header example for 3x3 boxes and rules "013": "9x9 Sudoku [3x3] Rules: 013".
            labelAuthor.Text = (rows * cols) + "x" + (rows * cols) + " Sudoku [" + rows + "x" + cols + "] Rules: " + sudokuRules;
            labelSolveState.Text = result == null ? "" : result;
        }

        /// <summary>
        /// loads sudokus after array is ready 
        /// </summary>
        private void databaseLoadEntry()
        {
            // Rescans the whole puzzle file on every call; the count of matching entries becomes
            // databaseLoadNumberMax and the entry at 1-based position databaseLoadNumber is
            // loaded.
            databaseLoadNumberMax = 0;
            string choosenFile = getDBFile(rows, cols, rule2Used);
            if (File.Exists(choosenFile))
            {
                StreamReader file = File.OpenText(choosenFile);
                string lineData;
                string[] spl;
                int len;
                while (!file.EndOfStream)
                {
                    lineData = file.ReadLine();
                    // Only lines starting with a rule digit 0-7 are entries; other lines are
                    // skipped and not counted.
                    if (lineData != null && lineData != "" && (lineData[0] == '0' || lineData[0] == '1' ||
                                                               lineData[0] == '2' || lineData[0] == '3' ||
                                                               lineData[0] == '4' || lineData[0] == '5' ||
                                                               lineData[0] == '6' || lineData[0] == '7'))
                    {
                        // Fields are space separated: rule digits, one character per cell for the
                        // givens, and an optional layout.
                        spl = lineData.Split(' ');
                        len = spl.Length;
                        if (len > 1)
                        {
                            // Without preset rules every entry counts, and the selected one also
                            // supplies sudokuRules.
                            if (!dbModeRules)
                            {
                                databaseLoadNumberMax++;
                                if (databaseLoadNumberMax == databaseLoadNumber)
                                {
                                    sudokuRules = spl[0];
                                    sudokuPreconfiguredNumbers = spl[1];
                                    if (len > 2)
                                    sudoTopologyOrArithmetic = spl[2];
                                    else
                                    sudoTopologyOrArithmetic = "";
                                }
                            }
                            else if (sudokuRules == spl[0])
                            {
                                // With preset rules only entries whose rule field equals
                                // sudokuRules exactly count, so "013" does not match "0134".
                                databaseLoadNumberMax++;
                                if (databaseLoadNumberMax == databaseLoadNumber)
                                {
                                    sudokuPreconfiguredNumbers = spl[1];
                                    if (len > 2)
                                    sudoTopologyOrArithmetic = spl[2];
                                    else
                                    sudoTopologyOrArithmetic = "";
                                }
                            }
                        }
                    }
                }
                // With no matching entry the puzzle is empty; without preset rules the rules fall
                // back to "01".
                if (databaseLoadNumberMax == 0)
                {
                    if (!dbModeRules) sudokuRules = "01";
                    sudokuPreconfiguredNumbers = "";
                    sudoTopologyOrArithmetic = "";
                }
                // store rules to variable
                rules = new int[8];
                // rules is rebuilt as eight flags from the rule digits, so it follows the loaded
                // entry; digits outside 0-7 are ignored. Example: "013" sets rules[0], rules[1]
                // and rules[3].
                for (int i = 0; i < sudokuRules.Length; i++)
                {
                    int index = sudokuRules[i] - '0';
                    if (index >= 0 && index <= 7) rules[index] = 1;
                }
                // Status shows position and count, e.g. "Choose: 3/17", or 0/0 when nothing
                // matched.
                int dispLNum = databaseLoadNumberMax == 0 ? 0 : databaseLoadNumber;
                setStatus("Choose: " + dispLNum + "/" + databaseLoadNumberMax);
                file.Close();
            }
            else
            {
                // Without the file the status names the missing path, and rules and puzzle strings
                // keep their previous values.
                setStatus("no " + choosenFile);
            }
        }
        
        /// <summary>
        /// gets the topology depending on the sudokuSize
        /// </summary>
        /// <param name="topoOrAri">decides geo or topo</param>
        private void geoLoadEntry(bool topoOrAri)
        {
            // Each qualifying line of the layout file is one whole layout string; the one at
            // geoLoadNumber (1-based) becomes sudoTopologyOrArithmetic. If the file is absent
            // nothing changes and no status is set.
            geoLoadNumberMax = 0;
            string choosenFile = getGeoFile(rows * cols, topoOrAri);
            if (File.Exists(choosenFile))
            {
                StreamReader file = File.OpenText(choosenFile);
                string lineData;
                while (!file.EndOfStream)
                {
                    lineData = file.ReadLine();
                    if (lineData != null && lineData != "" && (lineData[0] == '0' || lineData[0] == '1' ||
                                                               lineData[0] == '2' || lineData[0] == '3' ||
                                                               lineData[0] == '4' || lineData[0] == '5' ||
                                                               lineData[0] == '6' || lineData[0] == '7'))
                    {
                        geoLoadNumberMax++;
                        if (geoLoadNumberMax == geoLoadNumber)
                        {
                            sudoTopologyOrArithmetic = lineData;
                        }
                    }
                }
                if (geoLoadNumberMax == 0)
                {
                    sudoTopologyOrArithmetic = "";
                }
                int disGeoLNum = geoLoadNumberMax == 0 ? 0 : geoLoadNumber;
                setStatus("Choose Geo: " + disGeoLNum + "/" + geoLoadNumberMax);
                file.Close();
            }
        }

        /// <summary>
        /// returns string as result of what user filled in
        /// </summary>
        public void createSudoNumberString()
        {
            // Builds the givens string from the grid, '0' for an empty box and any other text
            // copied as it stands, so it has one character per cell only while no box holds more;
            // callers remove the "_" placeholder first.
            StringBuilder sudokuNr = new StringBuilder("");
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if(arrayTxtBox[i].Text == "")
                    sudokuNr.Append("0");
                else
                    sudokuNr.Append(arrayTxtBox[i].Text);
            }
            sudokuPreconfiguredNumbers = sudokuNr.ToString();
        }

        /// <summary>
        /// creates the topology/arithmetic array
        /// </summary>
        /// <param name="fieldLen">array length to return</param>
        /// <returns>inversArray same length as array, looks up coordinate to a given index</returns>
        public void getTopologyArray(int fieldLen, out int[] array, out int[] inversArray)
        {
            // Groups cells by region: array lists region k's cells in index order at slots k*side
            // to k*side+side-1, and inversArray maps a cell back to its slot. Unfilled slots and
            // cells outside any region keep the sentinel side*side.
            int len = fieldLen * fieldLen;
            array = new int[len];
            inversArray = new int[len];
            int[] arrayFrequency = new int[fieldLen];
            for (int i = 0; i < len; i++)
            {
                array[i] = len;
                inversArray[i] = len;
            }
            int numb = 0;
            for (int i = 0; i < len; i++)
            {
                if (i < sudoTopologyOrArithmetic.Length)
                {
                    numb = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[i]);
                    // Region numbers are positions in sudoDigits; characters not found, or at
                    // position side or above, are ignored.
                    if (numb != -1 && numb < fieldLen)
                    {
                        // Example side 4: if cells 0, 1, 4 and 5 carry the first digit, they fill
                        // array[0..3] with 0, 1, 4, 5, and inversArray[4] = 2.
                        array[numb * fieldLen + arrayFrequency[numb]] = i;
                        inversArray[i] = numb * fieldLen + arrayFrequency[numb];
                        arrayFrequency[numb]++;
                    }
                }
            }
        }

        /// <summary>
        /// find right sudokus in database
        /// </summary>
        /// <param name="r">sudoku array x length</param>
        /// <param name="c">sudoku array y length</param>
        /// <param name="r2u">rule2 clickable</param>
        public static string getDBFile(int r, int c, bool r2u)
        {
            // Files sit next to the executable. Example r=3, c=3: "db3x3_3.txt" when r2u is false,
            // "db3x3.txt" when it is true; with r=1 the second form is used either way.
            string exe = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!r2u && r != 1)
                return exe + "\\db" + r + "x" + c + "_3.txt";
            else
                return exe + "\\db" + r + "x" + c + ".txt";
        }

        /// <summary>
        /// find right geometries in database
        /// </summary>
        /// <param name="s">arrayTxt length</param>
        /// <param name="topoOrAri">true -> topo, false -> ari</param>
        /// <returns>string of file</returns>
        public static string getGeoFile(int s, bool topoOrAri)
        {
            // Example with s=9: "db9topo.txt" for true, "db9ari.txt" for false.
            string exe = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!topoOrAri)
                return exe + "\\db" + s + "ari.txt";
            else
                return exe + "\\db" + s + "topo.txt";
        }

        /// <summary>
        /// gets version and shows it in a message box
        /// </summary>
        public static void GetVersion()
        {
            // The message shows all four parts of the executing assembly's version.
            System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            MessageBox.Show("VarSudo by sysalia\r\n" +
            "Version: " + version.Major + "." + version.Minor + "." + version.Build + "." + version.Revision + "\r\n" +
            "Freeware");
        }

        private bool testString(string s1, string s2)
        {
            // Treats two strings as equal when they agree on their common prefix and the longer
            // one goes on only with '0' characters, so trailing empty cells or unassigned regions
            // do not make entries differ. Examples: "0120" and "012" match; "012" and "0121" do
            // not.
            int len1 = s1.Length;
            int len2 = s2.Length;
            string str = len1 > len2 ? s1 : s2;
            int maxL = len1 > len2 ? len1 : len2;
            int minL = len1 > len2 ? len2 : len1;
            for (int i = 0; i < minL; i++) { if (s1[i] != s2[i]) return false; }
            for (int i = minL; i < maxL; i++) { if (str[i] != '0') return false; }
            return true;
        }
        /// <summary>
        /// store the actual sudoku to the database if not existing
        /// </summary>
        private bool storeInDB()
        {
            bool stored = false;
            string dbFile = getDBFile(rows, cols, rule2Used);
            // One FileStream is shared by a reader and a writer: findEntry reads until a match or
            // the end, and only when nothing matched, with the stream then at its end, is the new
            // entry written, so it lands after the existing lines.
            FileStream fs = new FileStream(dbFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            StreamReader sr = new StreamReader(fs, Encoding.ASCII);
            StreamWriter sw = new StreamWriter(fs, Encoding.ASCII);
            if (findEntry(sr) == -1)
            {
                // All three fields are written, the layout possibly empty, which keeps the line
                // matchable by findEntry's three-field test.
                sw.WriteLine("{0} {1} {2}", sudokuRules, sudokuPreconfiguredNumbers, sudoTopologyOrArithmetic);
                stored = true;
            }
            // Closing the writer flushes the line and closes the shared stream; the return value
            // tells whether a line was added.
            sw.Close();
            return stored;
        }

        /// <summary>
        /// searches in the db for rules, sudoaufgabe und geo odaer ari
        /// </summary>
        private int findEntry(StreamReader stream)
        {
            // Returns the 1-based number of the first entry line whose rules, givens and layout
            // all match the current ones under testString, or -1; lines with fewer than three
            // fields never match.
            int searchCount = 0;
            while (!stream.EndOfStream)
            {
                string lineData = stream.ReadLine();
                if (lineData != null && lineData != "" && (lineData[0] == '0' || lineData[0] == '1' ||
                                                           lineData[0] == '2' || lineData[0] == '3' ||
                                                           lineData[0] == '4' || lineData[0] == '5' ||
                                                           lineData[0] == '6' || lineData[0] == '7'))
                {
                    string[] spl = lineData.Split(' ');
                    searchCount++;
                    int len = spl.Length;
                    if (len > 1 && testString(spl[0], sudokuRules) && testString(spl[1], sudokuPreconfiguredNumbers) && len > 2 && testString(spl[2], sudoTopologyOrArithmetic))
                    {
                        return searchCount;
                    }
                }
            }
            return -1;
        }

        private bool storeGeoInDB()
        {
            // Saves the current layout to the ari file when rule 7 is set, else to the topo file
            // when rule 6 is set, and does nothing otherwise; writing follows the same
            // read-then-append pattern as storeInDB.
            bool stored = false;
            string dbFile = null;
            if (rules[7] == 1)
                dbFile = getGeoFile(rows * cols, false);
            else if (rules[6] == 1)
                dbFile = getGeoFile(rows * cols, true);
            // get database
            if (dbFile != null)
            {
                FileStream fs = new FileStream(dbFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamReader sr = new StreamReader(fs, Encoding.ASCII);
                StreamWriter sw = new StreamWriter(fs, Encoding.ASCII);
                if (findGeoEntry(sr) == -1)
                {
                    sw.WriteLine("{0}", sudoTopologyOrArithmetic);
                    stored = true;
                }
                sw.Close();
            }
            return stored;
        }

        private int findGeoEntry(StreamReader stream)
        {
            // Compares each entry line with the current layout as a whole through testString and
            // returns its 1-based number, or -1.
            int searchCount = 0;
            while (!stream.EndOfStream)
            {
                string lineData = stream.ReadLine();
                if (lineData != null && lineData != "" && (lineData[0] == '0' || lineData[0] == '1' ||
                                                           lineData[0] == '2' || lineData[0] == '3' ||
                                                           lineData[0] == '4' || lineData[0] == '5' ||
                                                           lineData[0] == '6' || lineData[0] == '7'))
                {
                    searchCount++;
                    if (testString(lineData, sudoTopologyOrArithmetic))
                    {
                        return searchCount;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// sets small font and removes if pressed again
        /// </summary>
        private void buttonM_Click(object sender, EventArgs e)
        {
            // Toggles pencil mode on the cursor cell: a pencil cell returns to normal, losing its
            // text unless it holds exactly one character; an editable cell becomes a pencil cell
            // in fontSmall and keeps its text. Givens are left alone.
            if (topoColor[arrayTxtBoxIndex] == 2)
            {
                topoColor[arrayTxtBoxIndex] = 0;
                if (arrayTxtBox[arrayTxtBoxIndex].Text.Length != 1)
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
            }
            else if (topoColor[arrayTxtBoxIndex] == 0)
            {
                topoColor[arrayTxtBoxIndex] = 2;
                arrayTxtBox[arrayTxtBoxIndex].Font = fontSmall;
            }
            return;
        }

        private void resetPlayingGame()
        {
            // Clears all player input: non-given cells lose their text and pencil state, and every
            // cell gets the big font back.
            for (int i = 0; i < rows * cols * rows * cols; i++)
            {
                if (topoColor[i] != 1)
                {
                    arrayTxtBox[i].Text = "";
                    topoColor[i] = 0;
                }
                arrayTxtBox[i].Font = fontBig;
            }
        }

        /// <summary>
        /// checks for all the double pencil entries in mode topolog/geometry
        /// </summary>
        private void buttonT_Click(object sender, EventArgs e)
        {
            // Checks entries against calcSudo's solution string. With the cursor on a given every
            // cell is checked: wrong single values are cleared and pencil cells whose list lacks
            // the correct digit become empty normal cells. On an editable cell only its value is
            // checked, on a pencil cell only its list; correct entries stay.
            string solvedString1 = calcSudo.showSolution();
            if (topoColor[arrayTxtBoxIndex] == 1)
            {
                for (int i = 0; i < rows * cols * rows * cols; i++)
                {
                    if (topoColor[i] == 0 && arrayTxtBox[i].Text != "" && arrayTxtBox[i].Text[0] != solvedString1[i])
                        arrayTxtBox[i].Text = "";
                    if (topoColor[i] == 2 && arrayTxtBox[i].Text.IndexOf(solvedString1[i]) == -1)
                    {
                        arrayTxtBox[i].Text = "";
                        arrayTxtBox[i].Font = fontBig;
                        topoColor[i] = 0;
                    }
                }
            }
            else if (topoColor[arrayTxtBoxIndex] == 0)
            {
                if (arrayTxtBox[arrayTxtBoxIndex].Text != "" && arrayTxtBox[arrayTxtBoxIndex].Text[0] != solvedString1[arrayTxtBoxIndex])
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
            }
            else
            {
                if (arrayTxtBox[arrayTxtBoxIndex].Text.IndexOf(solvedString1[arrayTxtBoxIndex]) == -1)
                {
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                    arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
                    topoColor[arrayTxtBoxIndex] = 0;
                }
            }
            return;
        }

        /// <summary>
        /// fills possibilities in focused element and all other elemetns
        /// </summary>
        private void buttonP_Click(object sender, EventArgs e)
        {
            // Pencil cell: back to normal as in buttonM_Click. Editable cell: becomes a pencil
            // cell whose text is replaced by the computed candidates. Given: fills candidates over
            // the whole grid.
            if (topoColor[arrayTxtBoxIndex] == 2)
            {
                topoColor[arrayTxtBoxIndex] = 0;
                if (arrayTxtBox[arrayTxtBoxIndex].Text.Length != 1)
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
            }
            else if (topoColor[arrayTxtBoxIndex] == 0)
            {
                topoColor[arrayTxtBoxIndex] = 2;
                arrayTxtBox[arrayTxtBoxIndex].Font = fontSmall;
                arrayTxtBox[arrayTxtBoxIndex].Text = createPossibilities(arrayTxtBoxIndex);
            }
            else
            {
                fillPossibilities();
            }
            return;
        }

        /// <summary>
        /// fills all empty elements with possibilities
        /// </summary>
        private void fillPossibilities()
        {
            // Recomputes lists for existing pencil cells and turns every empty normal cell,
            // including the cursor's "_", into a pencil cell with candidates; cells holding a
            // typed value keep it. Each cell builds its own calculator through
            // createPossibilities.
            int rowProCol = rows * cols;
            for (int i = 0; i < rowProCol * rowProCol; i++)
            {
                if (topoColor[i] == 2)
                    arrayTxtBox[i].Text = createPossibilities(i);
                if (topoColor[i] == 0) // assure that focused pencil mode doesn't get overwritten with possibilities
                {
                    if (arrayTxtBox[i].Text == "" || arrayTxtBox[i].Text == "_")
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
        /// concatenates numbers in cells with pencil mode entries
        /// </summary>
        /// <param name="j">index</param>
        private string smallFontWrite(int j)
        {
            // Toggles the digit for key j in the cursor cell's candidate text: appended if absent,
            // removed if present. Example: "135" with 3 becomes "15", then with 7 becomes "157".
            string digit = VarSudoConfig.SudokuScreen.sudoDigits[j - 1].ToString();
            string s = arrayTxtBox[arrayTxtBoxIndex].Text;
            int nIndex = -1;
            if ((nIndex = s.IndexOf(digit)) == -1)
            {
                if (s == "") s = digit;
                else s = s.Insert(s.Length, digit);
            }
            else s = s.Remove(nIndex, 1);
            return s;
        }

        private string createPossibilities(int j)
        {
            // Builds a fresh calculator from the grid and asks it for the candidates of cell j.
            // Pencil cells are not copied in, so their candidate lists are not taken as values;
            // givens, typed values and empty cells are.
            SudokuCalculator possCalc;
            int[] parTopology, inversParTopology;
            int len = rows * cols;
            getTopologyArray(len, out parTopology, out inversParTopology);
            setSudokuCalculator(out possCalc, rules, parTopology, inversParTopology);
            for (int i = 0; i < len * len; i++)
            {
                if (topoColor[i] != 2)
                    possCalc.sudoField.setField(i, arrayTxtBox[i].Text);
            }
            return possCalc.createPossibleValues(possCalc.sudoField, j);
        }

        private void VarSudoMobile_Closed(object sender, EventArgs e)
        {
            // Lets varSudoMain update its menu whenever this form closes.
            varSudoMain.disableMenuEntry();
        }

        private void menuItemAutoConfigure_Click(object sender, EventArgs e)
        {
            // Acts only when not already checked; the item stays checked and both configuration
            // items stay disabled while a run is pending, so a second click cannot start another
            // one.
            if (!menuItemAutoConfigure.Checked)
            {
                menuItemAutoConfigure.Checked = true;
                menuItemAutoConfigure.Enabled = false;
                menuItemChangeConfiguration.Enabled = false;
                // to find out/confirm this settings
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                // Captures the entered givens after removing the placeholder, as the Set Numb step
                // does.
                createSudoNumberString();
                // If a layout is still needed, the run pauses in layout entry with the item still
                // checked, and menuSolve_Click finishes it once the layout is accepted.
                if (rules[6] == 1)
                {
                    if (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == "")
                    {
                        topoColor = new int[rows * cols * rows * cols];
                        arrayTxtBoxIndex = 0;
                        menuSolve.Text = "Set Top";
                        varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
                        setStatus("Fill out Topology");
                        return;
                    }

                }
                if (rules[7] == 1)
                {
                    if (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == "")
                    {
                        topoColor = new int[rows * cols * rows * cols];
                        arrayTxtBoxIndex = 0;
                        menuSolve.Text = "Set Ari";
                        varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
                        setStatus("Fill out Arithmetic");
                        return;
                    }
                }
                Cursor.Current = Cursors.WaitCursor;
                varSudoMode = VarSudoMode.VarSudoSolveMode;
                if (!menuItemAutoConfigure.Checked)
                {
                    solveSudoku();
                }
                else
                {
                    menuItemAutoConfigure.Checked = false;
                    menuItemAutoConfigure.Enabled = true;
                    menuItemChangeConfiguration.Enabled = true;
                    // Same choice as in menuSolve_Click: keep the user's givens if any, else place
                    // side/2 or side-1 distinct random digits.
                    if (numbersSet())
                        autoConfigurNumbers(0);
                    else
                        autoConfigurNumbers((rows * cols) < 7 ? (rows * cols) / 2 : rows * cols - 1);
                }
                Cursor.Current = Cursors.Default;
            }
        }

        private bool numbersSet()
        {
            // True when the givens string has a non-'0' character within the grid's cell count;
            // null or empty gives false.
            if (sudokuPreconfiguredNumbers == null || sudokuPreconfiguredNumbers == "")
                return false;
            else
            {
                for (int i = 0; i < rows * cols * rows * cols && i < sudokuPreconfiguredNumbers.Length; i++)
                    if (sudokuPreconfiguredNumbers[i] != '0')
                        return true;
            }
            return false;
        }

        private void menuItemChangeConfiguration_Click(object sender, EventArgs e)
        {
            // Returns to entering givens; unless the caption is Play, non-given entries are
            // cleared first, so only the givens remain to edit.
            if (menuSolve.Text != "Play")
                resetPlayingGame(); // dont need to reset, when it is already known
            menuSolve.Text = "Set Numb";
            arrayTxtBoxIndex = 0;
            varSudoMode = VarSudoMode.VarSudoCreateSetNumMode;
            setStatus("Fill out Numbers");
            // T, M and P are hidden again until the next solve.
            buttonP.Visible = false;
            buttonT.Visible = false;
            buttonM.Visible = false;
        }

        private void menuItemChooseGeo_Click(object sender, EventArgs e)
        {
            // Only in the Set Top or Set Ari state: switches from painting to browsing the
            // matching layout file, after which digits and arrows go to createModeChooseGeo; the
            // new caption keeps the Solve click on the layout-acceptance branch.
            if (menuSolve.Text == "Set Top")
            {
                menuSolve.Text = "Choose Topo";
                varSudoMode = VarSudoMode.VarSudoCreateChooseTopoMode;
            }
            if (menuSolve.Text == "Set Ari")
            {
                menuSolve.Text = "Choose Ari";
                varSudoMode = VarSudoMode.VarSudoCreateChooseAriMode;
            }
        }

        private void menuItemChooseSudo_Click(object sender, EventArgs e)
        {
            // Returns to browsing and reloads the current entry, discarding the game in progress.
            backToChooseSudoku();
        }

        private void menuItemShowPoss_Click(object sender, EventArgs e)
        {
            // Candidates are only filled when the caption is Solve, which solveSudoku sets after a
            // unique solution.
            if (menuSolve.Text == "Solve") fillPossibilities();
        }
    }
}
