/*
 * Runs one screen of a variable-size Sudoku on Windows Forms. It draws a grid of (rows*cols)² text
 * boxes with an on-screen digit keyboard, browses puzzles stored in line-based text files, and
 * takes digits and region colourings for new puzzles. A SudokuCalculator solves or completes each
 * puzzle, after which the user plays with hint and candidate keys. The caption of menuSolve and
 * the varSudoMode field together act as the state machine: menuSolve_Click branches on the
 * caption, and each digit or arrow press goes through button1_Click and mode to the handler for
 * the current mode. Shared state is the cursor index arrayTxtBoxIndex, the per-cell topoColor
 * array and the three strings for rules, preset digits and geometry, which are read from and
 * appended to the files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Reflection;

namespace VarSudoPC
{
    /// <summary>
    /// One form instance serves one grid shape. rows and cols are fixed by the constructor, so n =
    /// rows*cols and the cell total n*n recur in every loop below. Boxes are rows cells tall and
    /// cols cells wide, as both the bold-line spacing in drawSudokuField and the index formula in
    /// colorColorRule assume.
    /// </summary>
    public class VarSudoMobile : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuOptions;
        private System.Windows.Forms.MenuItem menuItemVersion;
        private System.Windows.Forms.MenuItem menuItemAutoConfigure;
        private System.Windows.Forms.MenuItem menuItemChangeConfiguration;
        private System.Windows.Forms.MenuItem menuItemChooseTopo;
        private System.Windows.Forms.MenuItem menuItemChooseSudo;
        private System.Windows.Forms.MenuItem menuItemBack;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.MenuItem menuSolve;
        /// <summary>
        /// Holds maxSudoRows² boxes created once. Only the first n*n are placed and shown,
        /// addressed as row*n + column, so a cell index means the same thing here, in topoColor and
        /// in every digit or geometry string.
        /// </summary>
        private System.Windows.Forms.TextBox[] arrayTxtBox;
        /// <summary>
        /// Cursor cell index, kept in 0..n*n-1. The cursor cell is drawn red and shows "_" while
        /// empty, and each mover clears that placeholder from the old cell before moving on.
        /// </summary>
        int arrayTxtBoxIndex = 0;
        int rows = 3;
        int cols = 3;
        /// <summary>
        /// Flags by rule index, where 1 means active: index 2 draws bold box lines, 3 colours cells
        /// by their place in the box, 4 and 5 shade the two diagonals, 6 asks for a topology
        /// colouring and 7 for an arithmetic one. The last entry also picks the calculator class in
        /// setSudokuCalculator. databaseLoadEntry replaces the array with a fresh eight-entry one.
        /// </summary>
        int[] rules;
        /// <summary>
        /// Per-cell state whose meaning depends on the mode. While painting or choosing a geometry
        /// it holds the region colour 1..n, with 0 for unpainted. After a solve it holds 1 for a
        /// given, 0 for an open cell and 2 for a cell in candidate mode, which is why the play
        /// handlers compare it with 1 and 2.
        /// </summary>
        int[] topoColor;
        /// <summary>
        /// Decimal number built from digit presses in the browse modes, shared by loadMode and
        /// createModeChooseGeo; the down arrow jumps to it and the up arrow clears it.
        /// </summary>
        int dbNr = 0;
        
        /// <summary>
        /// 1-based number of the stored puzzle to show, and the count of matching entries found by
        /// the last file scan, which recomputes the maximum every time.
        /// </summary>
        int databaseLoadNumber = 1;
        int databaseLoadNumberMax = 0;
        /// <summary>
        /// Same pair for the geometry file read by geoLoadEntry.
        /// </summary>
        int geoLoadNumber = 1;
        int geoLoadNumberMax = 0;

        System.Windows.Forms.Button[] keyboardButton;

        /// <summary>
        /// Chooses between the two database file names in getDBFile.
        /// </summary>
        bool rule2Used;

        /// <summary>
        /// True when the caller passed any active rule. The database scan then lists only entries
        /// whose rule string equals sudokuRules; otherwise it lists all entries and takes the rules
        /// from the chosen one.
        /// </summary>
        bool dbModeRules = false;

        /// <summary>
        /// Active rule indices as digits in ascending order, e.g. "013" for rules 0, 1 and 3. This
        /// is the first field of a database line and also appears in the status title.
        /// </summary>
        string sudokuRules = "";
        /// <summary>
        /// One character per cell, with '0' for empty, as built by createSudoNumberString and
        /// stored as the second field of a database line.
        /// </summary>
        string sudokuPreconfiguredNumbers = "";
        /// <summary>
        /// One character per cell giving the region symbol, built by fillSudoTopology or loaded
        /// from a file. It is the third database field and feeds getTopologyArray and the second
        /// calculator class.
        /// </summary>
        string sudoTopologyOrArithmetic = "";

        /// <summary>
        /// Size of the pre-built text box pool, so grids of up to 12x12 cells fit.
        /// </summary>
        int maxSudoRows = 12;

        /// <summary>
        /// Decides which handler mode() sends a key press to.
        /// </summary>
        enum VarSudoMode
        {
            VarSudoLoadMode,
            VarSudoCreateSetNumMode,
            VarSudoCreateSetTopMode,
            VarSudoCreateChooseTopoMode,
            VarSudoCreateChooseAriMode,
            VarSudoSolveMode
        }

        VarSudoMode varSudoMode;

        /// <summary>
        /// Calculator for the current puzzle, rebuilt by each solve or auto-configure run. The hint
        /// key and the win check read its solution string.
        /// </summary>
        SudokuCalculator calcSudo;

        VarSudoMain varSudoMain;

        private System.Windows.Forms.Label labelAuthor;
        private System.Windows.Forms.Label labelSolveState;
        private System.Windows.Forms.Button buttonLeft;
        private System.Windows.Forms.Button buttonRight;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonT;
        private System.Windows.Forms.Button buttonM;
        private System.Windows.Forms.Button buttonP;

        Font fontBig;
        Font fontSmall;

        /// <summary>
        /// Colour table from the config. Entry 0 is the plain cell background and entry i colours
        /// keyboard key i and region i, so the table needs at least n+1 entries.
        /// </summary>
        Color [] colArray; 

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// rulesInt is the flag array. loadMode chooses browsing stored puzzles over creating a new
        /// one, and vsm is notified when this form closes.
        /// </summary>
        public VarSudoMobile(int r, int c, int[] rulesInt, bool loadMode, bool rule2Usage, VarSudoMain vsm)
        {
            rows = r;
            cols = c;
            rules = rulesInt;
            rule2Used = rule2Usage;
           
            varSudoMain = vsm;

            colArray = VarSudoConfig.SudokuScreen.colArray;
            // Builds sudokuRules from the indices whose flag is 1; flags 1,1,0,1,0,0,0,0 give
            // "013".
            for (int i1 = 0; i1 < rules.Length; i1++)
            {
                if (rules[i1] == 1)
                    sudokuRules += i1;
            }

            if (sudokuRules != "")
                dbModeRules = true;
            
            // InitializeComponent must run before initSudokuField, which hides the T, M and P keys
            // that InitializeComponent creates.
            InitializeComponent();

            Cursor.Current = Cursors.WaitCursor;

            initSudokuField(); 

            // Both paths end in playSudoku, which draws the grid and allocates topoColor before
            // any key or focus event reads it.
            if (loadMode)
            {
                loadScreen();
            }
            else 
                createScreen();

            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Later painters overwrite the backgrounds of earlier ones, so a diagonal wins over the
        /// box colouring and a geometry colouring wins over all. Rules 6 and 7 share one painter
        /// because both keep their data in sudoTopologyOrArithmetic.
        /// </summary>
        void colorRules()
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
        /// Paints each cell by its geometry symbol: the symbol's position in sudoDigits plus one
        /// picks the colour, so the first symbol gets colArray[1]. A symbol missing from sudoDigits
        /// gives -1 + 1 = 0, the plain background, as do cells past the end of a short string.
        /// </summary>
        void colorTopologyOrArithmeticRules()
        {
            //1st check if sudoTopologyOrArithmetic is defined
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
            
                if(i1 < sudoTopologyOrArithmetic.Length)
                {
                    int i2 = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[i1])+1;
                    arrayTxtBox[i1].BackColor = colArray[i2];
                }
                else
                    arrayTxtBox[i1].BackColor = colArray[0];
            }
        }

        /// <summary>
        /// Shades the main diagonal. With n = rows*cols, its cells are the multiples of n+1, e.g.
        /// 0, 5, 10 and 15 for n = 4.
        /// </summary>
        void colorSlashDiagRule()
        {
            int f1 = cols * rows;
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
                //13 25 ...
                if ((i1 % (f1 + 1) == 0))
                    arrayTxtBox[i1].BackColor = Color.Peru;
   
            }
        }

        /// <summary>
        /// Shades the other diagonal, whose cells are the multiples of n-1 strictly between 0 and
        /// n*n-1: 3, 6, 9, 12 for n = 4, and 8, 16, ..., 72 for n = 9. Both ends are excluded
        /// because 0 and n*n-1 sit on the main diagonal. The colour is BurlyWood for even n and
        /// Peru for odd n; for odd n the centre cell lies on both diagonals.
        /// </summary>
        void colorBackSlashDiagRule()
        {
            int f1 = cols * rows;
            int f2 = f1 * f1;
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
                
                if ((i1 != 0) && (i1 != (f2 - 1)) && (i1 % (f1 - 1) == 0))
                {
                    arrayTxtBox[i1].BackColor = (f1 % 2 == 0) ? Color.BurlyWood : Color.Peru;
                }
            }
        }

        /// <summary>
        /// Colours each cell by its position inside its box, so cells in the same place in every
        /// box share a colour. The column within the box is (i%n)%cols and the row within the box
        /// is (i/n)%rows. For rows = cols = 2, cell 5 (row 1, column 1) gets index 1 + 1*2 = 3.
        /// </summary>
        void colorColorRule()
        {
            int f1 = cols * rows;
            int f2 = f1 * f1;
            for (int i1 = 0; i1 < f2; i1++)
            {                
                arrayTxtBox[i1].BackColor =  colArray[((i1 % f1) % cols) + ((i1 / f1) % rows) * cols];   
            }
        }


        /// <summary>
        /// Writes the preset digit string into the grid, treating '0' and positions past the end of
        /// the string as empty. It also resets every background to colArray[0], so colorRules has
        /// to run afterwards to restore the rule shading.
        /// </summary>
        void fillSudokuPreconfiguredNumbers()
        {
            
            for (int in1 = 0; in1 < rows * cols * rows * cols; in1++)
            {
                if ((in1 < sudokuPreconfiguredNumbers.Length) && (sudokuPreconfiguredNumbers[in1] != '0'))
                {
                    arrayTxtBox[in1].Text = sudokuPreconfiguredNumbers[in1].ToString();
                }
                else
                {
                    arrayTxtBox[in1].Text = "";
                }
                arrayTxtBox[in1].BackColor = colArray[0]; 

            }
        }


        /// <summary>
        /// Creates the whole text box pool and the digit keyboard once per form. Each box gets
        /// TabIndex index+100 and each key gets 50+i. The handlers recover the cell or key number
        /// by subtracting those offsets, so the offsets must stay in step with textBox_GotFocus and
        /// button1_Click.
        /// </summary>
        void initSudokuField()
        {
            arrayTxtBox = new System.Windows.Forms.TextBox[maxSudoRows * maxSudoRows];
            for (int i1 = 0; i1 < maxSudoRows ; i1++) 
            {
                for (int i2 = 0; i2 < maxSudoRows ; i2++)
                {
                    // The pool uses a stride of 12 here, while drawSudokuField places boxes with
                    // stride n, so only the first n*n entries matter.
                    int index = i1 * maxSudoRows + i2;
                    arrayTxtBox[index] = new System.Windows.Forms.TextBox();
                    arrayTxtBox[index].Visible = false;
                    arrayTxtBox[index].TabIndex = index + 100 ;
                    // ReadOnly blocks typing into a box; text only changes through the on-screen
                    // keys.
                    arrayTxtBox[index].ReadOnly = true;
   
                    arrayTxtBox[index].GotFocus += new EventHandler(textBox_GotFocus);

                    this.Controls.Add(arrayTxtBox[index]);
                }
            }

            int sudokuFieldLength = rows * cols;

            // Key 0 is the blank clear key, and keys 1..n carry the symbols sudoDigits[0..n-1].
            keyboardButton = new System.Windows.Forms.Button[sudokuFieldLength + 1];

            // Up to six digits plus the clear key fit in one row of double height at a fixed y of
            // 510. Each key is the display width divided by n+1, minus a gap on both sides.
            if (sudokuFieldLength < 7)
            {
                
                for (int i1 = 0; i1 <= sudokuFieldLength; i1++) 
                {                 
                    int locX = VarSudoConfig.SudokuScreen.buttonDistance + VarSudoConfig.DisplaySize.displayWidth * i1/(sudokuFieldLength + 1); /*1st row*/
                    int locY = 510;
                    int fieldH = VarSudoConfig.SudokuScreen.moveButtonsHeigth * 2;
                    int fieldW = VarSudoConfig.DisplaySize.displayWidth /* 2nd row*/ / (sudokuFieldLength + 1) - VarSudoConfig.SudokuScreen.buttonDistance*2;
                    keyboardButton[i1] = new System.Windows.Forms.Button();
                    keyboardButton[i1].Location = new System.Drawing.Point(locX, locY);
                    keyboardButton[i1].Name = "button" + i1;
                    keyboardButton[i1].Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont,
                                                       VarSudoConfig.SudokuScreen.moveButtonsFontSize,
                                                       VarSudoConfig.SudokuScreen.moveButtonsFontStyle); 
                    keyboardButton[i1].Size = new System.Drawing.Size(fieldW, fieldH);
                    if (i1 == 0 )
                        keyboardButton[i1].Text = "";
                    else 
                        keyboardButton[i1].Text = VarSudoConfig.SudokuScreen.sudoDigits[i1-1].ToString();
                    keyboardButton[i1].Click += new EventHandler(button1_Click);
                    keyboardButton[i1].BackColor = colArray[i1];
                    
                    keyboardButton[i1].TabIndex = 50 + i1;
                    this.Controls.Add(keyboardButton[i1]);
                }
            }
            else
            {
                // Larger grids split the n+1 keys over two rows. The slot count n+1 is rounded up
                // to even and each row holds half the slots, so each key is twice the display
                // width divided by that count. For n = 9 there are 10 slots and five keys per row,
                // each displayWidth/5 wide minus the gaps.
                for (int i1 = 0; i1 <= sudokuFieldLength; i1++) 
                {         
                    int locX = VarSudoConfig.SudokuScreen.buttonDistance + VarSudoConfig.DisplaySize.displayWidth*2*i1/(sudokuFieldLength + 1 + (sudokuFieldLength + 1)%2 ); /*1st row*/
                    int locY = VarSudoConfig.SudokuScreen.keyboardPosition;
                    int fieldH = VarSudoConfig.SudokuScreen.moveButtonsHeigth;
                    int fieldW = VarSudoConfig.DisplaySize.displayWidth*2 /* 2nd row*/ / (sudokuFieldLength + 1 + (sudokuFieldLength + 1) % 2) - VarSudoConfig.SudokuScreen.buttonDistance*2;
                    keyboardButton[i1] = new System.Windows.Forms.Button();
                   
                    // Keys from (n+2)/2 onward go to the second row, shifted left by half the
                    // slots, minus one when n+1 is odd. For n = 8, the 9 keys round to 10 slots:
                    // keys 0..4 fill row one, and keys 5..8 map to slots 1..4, so row two starts
                    // one slot in.
                    if (i1 >= (sudokuFieldLength+2)/2)
                    {
                        locX = VarSudoConfig.SudokuScreen.buttonDistance + VarSudoConfig.DisplaySize.displayWidth*2*
                                (i1 - ((sudokuFieldLength + 1 + (sudokuFieldLength + 1) % 2) / 2 - (sudokuFieldLength + 1)%2))/
                                (sudokuFieldLength + 1 + (sudokuFieldLength + 1) % 2);
                        locY = VarSudoConfig.SudokuScreen.keyboardPosition +
                               VarSudoConfig.SudokuScreen.moveButtonsHeigth +
                               VarSudoConfig.SudokuScreen.buttonDistance; // 2nd row
                    }

                    keyboardButton[i1].Location = new System.Drawing.Point(locX, locY);
                    keyboardButton[i1].Name = "button" + i1;
                    keyboardButton[i1].Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont,
                                                       VarSudoConfig.SudokuScreen.moveButtonsFontSize,
                                                       VarSudoConfig.SudokuScreen.moveButtonsFontStyle); 
                    keyboardButton[i1].Size = new System.Drawing.Size(fieldW, fieldH);
                    if (i1 == 0)
                        keyboardButton[i1].Text = "";
                    else
                        keyboardButton[i1].Text = VarSudoConfig.SudokuScreen.sudoDigits[i1 - 1].ToString();
                    keyboardButton[i1].Click += new EventHandler(button1_Click);
                    keyboardButton[i1].BackColor = colArray[i1];

                    keyboardButton[i1].TabIndex = 50 + i1;
                    this.Controls.Add(keyboardButton[i1]);
                }
            }
           
            // The hint, candidate and M keys are shown again only after a solve.
            buttonP.Visible = false;
            buttonT.Visible = false;
            buttonM.Visible = false;
        }

        /// <summary>
        /// Clicking a cell moves the cursor there. The old cursor cell turns black again if it is a
        /// given, blue otherwise, and loses its "_" placeholder. The new cell, found from TabIndex
        /// minus 100, turns red and shows "_" if empty. topoColor must already be allocated.
        /// </summary>
        void textBox_GotFocus(object sender, EventArgs e)
        {   
            int i1;
            if (topoColor[arrayTxtBoxIndex] == 1)
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
            else
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Blue;

            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            }

            i1 = ((TextBox)sender).TabIndex;
          
            if(i1 > 99)
            {
                arrayTxtBoxIndex = i1 - 100;
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                    arrayTxtBox[arrayTxtBoxIndex].Text = "_";
                
            }
        }


        /// <summary>
        /// Hides all 144 boxes; drawSudokuField then shows only the n*n it places.
        /// </summary>
        void hideSudokuField()
        {
            for (int i1 = 0; i1 < maxSudoRows; i1++)
            {
                for (int i2 = 0; i2 < maxSudoRows; i2++)
                    arrayTxtBox[i1 * maxSudoRows + i2].Visible = false;
            }
        }


        /// <summary>
        /// Lays out the n*n boxes and makes both fonts from the cell size. Cells are placed at a
        /// step of sizeSelect-2, so neighbouring borders overlap by two pixels, and the remainder
        /// after dividing by n centres the grid. With rule 2, boldLine = 2 extra pixels go before
        /// every band of rows rows and every stack of cols columns. For a width of 240, rows = cols
        /// = 3 and rule 2: field = 240+9-6 = 243, sizeSelect = 27 and the remainder is 0.
        /// </summary>
        void drawSudokuField()
        {
            int boldLine = 0;
            if (rules[2] == 1) //make the grid
                boldLine = 2;

            int locY = VarSudoConfig.SudokuScreen.sudokuPosition;
            int locX;
            int width = VarSudoConfig.DisplaySize.displayWidth;
            int field = width + rows * cols - boldLine * rows;
            int sizeSelect = field / rows / cols;
            field = field - sizeSelect * rows * cols;
            int sudokuFieldLength = rows * cols;
            
            //Font plus font size
            fontBig = new Font(VarSudoConfig.SudokuScreen.bigFont, sizeSelect / VarSudoConfig.SudokuScreen.bigFontSizeScaleFactor,
                               VarSudoConfig.SudokuScreen.bigFontStyle);
            fontSmall = new Font(VarSudoConfig.SudokuScreen.smallFont, sizeSelect / VarSudoConfig.SudokuScreen.smallFontSizeScaleFactor,
                                 VarSudoConfig.SudokuScreen.smallFontStyle);

            //should the bold line swiched on
            for (int i = 0; i < sudokuFieldLength; i++) 
            {
                // The vertical gap is added before each band, the first one included.
                if (i % rows == 0)
                    locY += boldLine;

                locX = field / 2 + 1;

                for (int j = 0; j < sudokuFieldLength; j++)
                {
                    // The horizontal gap is added before each stack of columns; locX restarts on
                    // every row.
                    if (j % cols == 0)
                        locX += boldLine;

                    //make the Field
                    int index = i * sudokuFieldLength + j;
                    arrayTxtBox[index].Location = new System.Drawing.Point(((sizeSelect - 2) * j + locX) , ((sizeSelect - 2) * i + locY));
                    arrayTxtBox[index].Name = "txtSudokuSet" + index;
                    arrayTxtBox[index].Size = new System.Drawing.Size(sizeSelect, sizeSelect);
                    arrayTxtBox[index].WordWrap = true;
                    arrayTxtBox[index].Multiline = true;
                    arrayTxtBox[index].Font = fontBig;
                    arrayTxtBox[index].Visible = true;
                    arrayTxtBox[index].ForeColor = Color.Black;
                    
                }
            }
        }

        void menuItemExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Browse path: shows the stored puzzle numbered databaseLoadNumber and waits for Play.
        /// playSudoku runs only after the entry is read, so the layout and colours follow that
        /// entry's rules.
        /// </summary>
        void loadScreen()
        {            
            hideSudokuField();
            buttonP.Visible =false;
            buttonT.Visible = false;
            buttonM.Visible = false;
            varSudoMode = VarSudoMode.VarSudoLoadMode;
            menuSolve.Text = "Play";
            visibleKeyboardButtons();
            databaseLoadEntry();
            playSudoku();
        }

        void menuItemBack_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Create path: clears digits and geometry and starts digit entry with the cursor on cell
        /// 0.
        /// </summary>
        void createScreen()
        {
            
            Cursor.Current = Cursors.WaitCursor;

            hideSudokuField();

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

        public void menuItemVersion_Click(object sender, System.EventArgs e)
        {
            VarSudoMobile.GetVersion();
        }

        /// <summary>
        /// The order matters. Digits are written first because that resets the backgrounds, the
        /// layout then shows the boxes, colorRules restores the shading, and topoColor is
        /// reallocated all zero so that no cell counts as a given.
        /// </summary>
        void playSudoku()
        {
            fillSudokuPreconfiguredNumbers();
            drawSudokuField();
            colorRules();
            topoColor = new int[rows * cols * rows * cols];
        }

        /// <summary>
        /// Counts the active rules over every entry but the last and passes that count on. The last
        /// entry chooses the calculator class, and only the second class also receives the geometry
        /// string. Flags 1,1,0,1,0,0,0,0 give a count of 3 and a SudokuCalc.
        /// </summary>
        private void setSudokuCalculator(out SudokuCalculator s, 
                                         int[] sudoSubsetArray,
                                         int[] parTopology,
                                         int[] inversParTopology)
        {
            int count = 0;
            int sudoArrayLength = sudoSubsetArray.Length - 1;
            for (int i1 = 0; i1 < sudoArrayLength; i1++)
            {
                if (sudoSubsetArray[i1] == 1)
                    count++;
            }

            if (sudoSubsetArray[sudoArrayLength] == 0)
                s = new SudokuCalc(rows, cols, sudoSubsetArray, count,parTopology , inversParTopology);
            else
                s = new SudokuEvenOddCalc(rows, cols, sudoSubsetArray, count, sudoTopologyOrArithmetic, parTopology, inversParTopology);
            
        }


        /// <summary>
        /// Builds a fresh calculator from the current geometry and preset digits and runs it.
        /// startSudokuSolver is called again while it returns a positive value, and the final value
        /// picks the outcome: -2 for several solutions, -1 for none, anything else for unique. Only
        /// the unique case writes the puzzle and its geometry to the files. Afterwards every cell
        /// showing a symbol becomes a given in topoColor, the rest are drawn blue, and the T, M and
        /// P keys appear.
        /// </summary>
        void solveSudoku()
        {
            int[] topology;
            int[] topologyInvers;
                 
            int sudokuFieldLength = rows*cols;
            
            //make a Sudoku Field
            getTopologyArray(sudokuFieldLength, out topology, out topologyInvers);
            setSudokuCalculator(out calcSudo, rules, topology, topologyInvers); 
            

            // go through all index
            if (sudokuPreconfiguredNumbers != null && sudokuPreconfiguredNumbers != "")
            {
                //populate the Field
                for (int i1 = 0; i1 < sudokuFieldLength * sudokuFieldLength && i1 < sudokuPreconfiguredNumbers.Length; i1++)
                {
                    calcSudo.sudoField.setField(i1, sudokuPreconfiguredNumbers[i1].ToString());
                }
            }

            int nbrOfSolutions;

            // solve now
            do
            {   //run the Sudoku Solver for all possible combinations
                nbrOfSolutions = calcSudo.startSudokuSolver(calcSudo.sudoField);

            }while(nbrOfSolutions > 0);

            //Output the Solution
            switch (nbrOfSolutions)
            {
                // The caption becomes the next state: "Solve 1" lets menuSolve_Click flip between
                // two solutions, "Solve {}" returns to browsing, and "Solve" reveals the single
                // solution.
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

                    // Give Letter to Change the Result
                    arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
                    if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                        arrayTxtBox[arrayTxtBoxIndex].Text = "_";
                    setStatus("Unique Solution");
                    // A puzzle is appended only when it has exactly one solution and is not stored
                    // already.
                    storeInDB();
                    storeGeoInDB();
                    break;
            }
     
            // Colorize
            topoColor = new int[sudokuFieldLength * sudokuFieldLength];//its by default 0
      
            // Cells holding a symbol become 1, and playMode and the T and P keys then treat them
            // as fixed.
            for (int i = 0; i < sudokuFieldLength * sudokuFieldLength; i++)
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
        /// Decodes the key number from TabIndex. Digit keys give 0..n, and the arrow keys set up in
        /// InitializeComponent give left 49-50 = -1, up -5, down -4 and right -3.
        /// </summary>
        void button1_Click(object sender, System.EventArgs e)
        {
            int tabIndex = ((Button)sender).TabIndex;
            mode(tabIndex - 50);
        }

        /// <summary>
        /// menuSolve's caption is both its label and the state. Each branch matches one caption, so
        /// captions set elsewhere must match these strings exactly.
        /// </summary>
        void menuSolve_Click(object sender, System.EventArgs e)
        {
            if (menuSolve.Text == "Solve {}")
                backToChooseSudoku();
            else if (menuSolve.Text == "Solve")
                showSolution();
            else if (menuSolve.Text == "Solve 2")
            {
                // Shows the other of the two solutions found and swaps the caption, so the next
                // click shows the first one again.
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
                varSudoMode = VarSudoMode.VarSudoSolveMode;
                Cursor.Current = Cursors.WaitCursor;
                solveSudoku();
                Cursor.Current = Cursors.Default;
            }
            else if (menuSolve.Text == "Set Top" ||
                     menuSolve.Text == "Set Ari" ||
                     menuSolve.Text == "Choose Topo" ||
                     menuSolve.Text == "Choose Ari")
            {
                // Ends a geometry step. The cursor mark is cleared, then fillSudoTopology turns
                // the painting into sudoTopologyOrArithmetic. If a region has the wrong size
                // nothing else happens, and the user stays in this step.
                Cursor.Current = Cursors.WaitCursor;
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
              
                //check the topolgy array first
                if (fillSudoTopology())
                {
                    varSudoMode = VarSudoMode.VarSudoSolveMode;

                    // An auto-configure run waiting for its geometry continues here. If digits
                    // were already entered it keeps them; otherwise it seeds random digits, n/2
                    // for n below 7 and n-1 otherwise, e.g. 2 for a 4x4 grid and 8 for a 9x9 grid.
                    if ( menuItemAutoConfigure.Checked == false)
                        solveSudoku();
                    else
                    {
                        menuItemAutoConfigure.Checked = false;
                        menuItemAutoConfigure.Enabled = true;
                        menuItemChangeConfiguration.Enabled = true;
                        if (numbersSet())
                            autoConfigurNumbers(0);
                        else

                            autoConfigurNumbers((rows * cols < 7) ? rows * cols / 2 : rows * cols - 1);
                    
                    }

                    
                }
                Cursor.Current = Cursors.Default;
            }
            else if (menuSolve.Text == "Set Numb")
            {
                // The "_" placeholder must be cleared before createSudoNumberString, or it would
                // be stored as a cell character.
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";

                createSudoNumberString();

                // Rules 6 and 7 need a geometry before solving. The first one missing switches to
                // painting mode with an empty topoColor; the puzzle is solved only when neither is
                // missing.
                if ((rules[6] == 1) && (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == ""))
                {
                    topoColor = new int[rows * cols * rows * cols];
                    arrayTxtBoxIndex = 0;
                    menuSolve.Text = "Set Top";
                    varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
                    setStatus("Fill out Topology");
                }
                else if ((rules[7] == 1) && (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == ""))
                {
                    topoColor = new int[rows * cols * rows * cols];
                    arrayTxtBoxIndex = 0;
                    menuSolve.Text = "Set Ari";
                    varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
                    setStatus("Fill out Arithmetic");
                }
                else
                {
                    varSudoMode = VarSudoMode.VarSudoSolveMode;
                    Cursor.Current = Cursors.WaitCursor;
                    solveSudoku();
                    Cursor.Current = Cursors.Default;
                }

                
            }
        }

        /// <summary>
        /// Builds a puzzle with a unique solution. It seeds randomNumbers distinct symbols, the
        /// k-th symbol once each and at most n-1 of them, on random cells; with 0 it takes the
        /// user's digits instead. It then solves, and while two solutions come back it writes
        /// solution 1's value into the first cell where the two differ, reloads all cells into a
        /// new calculator and solves again. Each round adds one given until the solution is unique
        /// or none remains.
        /// </summary>
        void autoConfigurNumbers(int randomNumbers)
        {
            int[] topology;
            int[] topologyInvers;

            int sudokuFieldLength = rows * cols;

            //make a Sudoku Field
            getTopologyArray(sudokuFieldLength, out topology, out topologyInvers);
            setSudokuCalculator(out calcSudo, rules, topology, topologyInvers);

            //insert Random Numbers
            Random rand = new Random();
            int randVal;
            int numbValue = 1;

            for (; numbValue < sudokuFieldLength && numbValue <= randomNumbers; numbValue++)
            {
                do
                {
                    // Retries until the chosen cell does not already hold a single value, so no
                    // cell is seeded twice.
                    randVal = rand.Next(0, sudokuFieldLength * sudokuFieldLength);
                } while (calcSudo.sudoField.getField(randVal).Length == 1);
              
                calcSudo.sudoField.setField(randVal, VarSudoConfig.SudokuScreen.sudoDigits[numbValue - 1].ToString());
                arrayTxtBox[randVal].Text = VarSudoConfig.SudokuScreen.sudoDigits[numbValue - 1].ToString();
                createSudoNumberString();
            }

            // With no random seeds, the user's digits are read from the grid into the string and
            // then into the calculator.
            if (randomNumbers == 0)
            {
                //populate the Field
                createSudoNumberString();
                if (sudokuPreconfiguredNumbers != null && sudokuPreconfiguredNumbers != "")
                {
                    for (int i1 = 0; i1 < sudokuFieldLength * sudokuFieldLength && i1 < sudokuPreconfiguredNumbers.Length; i1++)
                    {
                        calcSudo.sudoField.setField(i1, sudokuPreconfiguredNumbers[i1].ToString());
                    }
                }
            }

            string solution1 = "";
            string solution2 = "";
            int nbrOfChanges;

            //if the solution is not unique set one differing number and try again
            while (createSudokuNumbers(out solution1, out solution2) == -2)
            {
                setSudokuCalculator(out calcSudo, rules, topology, topologyInvers);
                nbrOfChanges = 0;
                // nbrOfChanges lets only the first differing cell change per round; every cell,
                // changed or not, is reloaded from its box.
                for (int i = 0; i < sudokuFieldLength * sudokuFieldLength; i++)
                {
                    if (solution1[i] != solution2[i] && nbrOfChanges == 0)
                    {
                        nbrOfChanges++;
                        arrayTxtBox[i].Text = solution1[i].ToString();
                    }
                    calcSudo.sudoField.setField(i, arrayTxtBox[i].Text);
                }

                createSudoNumberString();
            }
            
            // Colorize
            topoColor = new int[sudokuFieldLength * sudokuFieldLength];//its by default 0
            for (int i = 0; i < sudokuFieldLength * sudokuFieldLength; i++)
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
        /// Runs the solver the same way as solveSudoku and returns its final code. On -2 it returns
        /// both solution strings for autoConfigurNumbers to compare, and on -1 they stay empty. On
        /// a unique result it stores the puzzle and geometry, as solveSudoku does.
        /// </summary>
        int createSudokuNumbers(out string s1, out string s2)
        {
            int nbrOfSolutions;
            //get s1 s2
            s1 = "";
            s2 = "";
            //check uniquenes of the sudoku
            do
            {
                nbrOfSolutions = calcSudo.startSudokuSolver(calcSudo.sudoField);

            } while (nbrOfSolutions > 0);

            switch (nbrOfSolutions)
            {
                case -2:
                    menuSolve.Text = "Solve 1";
                    s1 = calcSudo.showSolution1();
                    s2 = calcSudo.showSolution2();
                    break;
                case -1:
                    menuSolve.Text = "Solve {}";
                    setStatus("No Solution");
                    break;
                default:
                    {
                        menuSolve.Text = "Solve";
                        calcSudo.showSolution();
                        arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
                        if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                            arrayTxtBox[arrayTxtBoxIndex].Text = "_";
                        setStatus("Unique Solution");
                        storeInDB();
                        storeGeoInDB();
                    } break;
            }

            return nbrOfSolutions;
        }

        /// <summary>
        /// Fills every cell from the calculator's second solution; givens stay black and filled-in
        /// cells are blue.
        /// </summary>
        void showSolution2()
        {
            string solution = calcSudo.showSolution2();
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
                if (topoColor[i1] == 1)
                    arrayTxtBox[i1].ForeColor = Color.Black;
                else
                    arrayTxtBox[i1].ForeColor = Color.Blue;
                arrayTxtBox[i1].Text = solution[i1].ToString();
            }

        }

        /// <summary>
        /// Same as showSolution2 but with the first solution.
        /// </summary>
        void showSolution1()
        {
            string solution = calcSudo.showSolution1();
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
                if (topoColor[i1] == 1)
                    arrayTxtBox[i1].ForeColor = Color.Black;
                else
                    arrayTxtBox[i1].ForeColor = Color.Blue;
                arrayTxtBox[i1].Text = solution[i1].ToString();
            }

        }

        /// <summary>
        /// Reveals the unique solution and also restores the big font, since cells in candidate
        /// mode used the small one.
        /// </summary>
        void showSolution()
        {
            string solution = calcSudo.showSolution();
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
                if (topoColor[i1] == 1)
                    arrayTxtBox[i1].ForeColor = Color.Black;
                else
                    arrayTxtBox[i1].ForeColor = Color.Blue;
                arrayTxtBox[i1].Text = solution[i1].ToString();
                arrayTxtBox[i1].Font = fontBig;
            }

        }

        /// <summary>
        /// Turns the painted colours into the region string, one digit a cell, with '0' for
        /// unpainted cells. For regions it returns false if any used colour does not cover exactly
        /// n cells. For 4x4, each used colour must hold exactly 4 cells.
        /// </summary>
        bool fillSudoTopology()
        {
            sudoTopologyOrArithmetic = "";
            int[] check = new int[rows * cols];

            // copy the colors into the topology string
            for (int i1 = 0; i1 < rows*cols*rows*cols; i1++)
            {
                // Colour c becomes the symbol sudoDigits[c-1] and is counted in check[c-1].
                // Colours stay within 1..n because only keys 1..n paint.
                sudoTopologyOrArithmetic += (topoColor[i1] == 0 ? '0' : VarSudoConfig.SudokuScreen.sudoDigits[topoColor[i1] - 1]);
                if (topoColor[i1] != 0)
                    check[topoColor[i1] - 1]++;
            }

            // Arithmetic geometries skip the size check; only topology regions must each hold
            // exactly n cells.
            if (menuSolve.Text != "Set Ari" && menuSolve.Text != "Choose Ari")
                for (int i1 = 0; i1 < rows * cols; i1++)
                {
                    if (check[i1] != 0 && check[i1] != rows * cols)
                        return false;
                }
            
            return true;
        }

        /// <summary>
        /// Sends a key to the handler for the current mode. Key codes are 1..n for digits, 0 for
        /// the clear key, -1 left, -3 right, -4 down and -5 up.
        /// </summary>
        void mode(int i)
        {
            if (varSudoMode == VarSudoMode.VarSudoLoadMode)
                loadMode(i);

            if (varSudoMode == VarSudoMode.VarSudoCreateSetNumMode)
                createModeSetNum(i);

            if (varSudoMode == VarSudoMode.VarSudoCreateSetTopMode)
                createModeSetTop(i);

            if (varSudoMode == VarSudoMode.VarSudoSolveMode)
                playMode(i);

            if (varSudoMode == VarSudoMode.VarSudoCreateChooseTopoMode)
                createModeChooseGeo(i, true);

            if (varSudoMode == VarSudoMode.VarSudoCreateChooseAriMode)
                createModeChooseGeo(i, false);
        }

        /// <summary>
        /// Play handler. On a non-given cell, a digit writes the symbol, or in candidate mode
        /// toggles it in the list, and the clear key empties the cell and leaves candidate mode. On
        /// a given, input is ignored, except that the clear key wipes every non-given cell. The
        /// cursor then moves and the grid is checked against the solution.
        /// </summary>
        void playMode(int i)
        {
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            }
           
            if (topoColor[arrayTxtBoxIndex] != 1)
            {
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Blue;

                if (i > 0) // text input
                {
                    if (topoColor[arrayTxtBoxIndex] == 0)
                        arrayTxtBox[arrayTxtBoxIndex].Text = VarSudoConfig.SudokuScreen.sudoDigits[i - 1].ToString();
                    else
                        arrayTxtBox[arrayTxtBoxIndex].Text = smallFontWrite(i);
                }
                else
                {
                    if (i == 0)
                    {
                        arrayTxtBox[arrayTxtBoxIndex].Text = "";
                        topoColor[arrayTxtBoxIndex] = 0;
                        arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
                    }
                }
            }
            else
            {
                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
                if (i == 0)
                    resetPlayingGame();
            }
            
            // After a key press on a given, the cursor steps to the next cell, wrapping from the
            // last cell to cell 0. On other cells it stays put, so several candidates can be
            // toggled in one cell.
            if ((i >= 0) && (topoColor[arrayTxtBoxIndex] == 1))
                arrayTxtBoxIndex = (arrayTxtBoxIndex + 1) % (rows * cols * rows * cols);
            else
            {
   
                // Left and right wrap within the row: for n = 9, left from 18 goes to 26 and right
                // from 26 returns to 18. Up adds n*n before subtracting n, so the modulo never
                // sees a negative value; for n = 4, up from 3 gives (3+16-4)%16 = 15.
                if (i == -1)
                {
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex += rows * cols;
                    arrayTxtBoxIndex -= 1;
                }
                if (i == -3)
                {
                    arrayTxtBoxIndex += 1;
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex -= rows * cols;
                }
                if (i == -5)
                {
                    arrayTxtBoxIndex += rows * cols * rows * cols;
                    arrayTxtBoxIndex = (arrayTxtBoxIndex - rows * cols) % (rows * cols * rows * cols);
                }
                if (i == -4)
                {
                    arrayTxtBoxIndex = (arrayTxtBoxIndex + rows * cols) % (rows * cols * rows * cols);
                }
            }          
            
            
                

            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red; 
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                arrayTxtBox[arrayTxtBoxIndex].Text = "_";


            // Runs after every play key, so filling the last cell brings up the result message at
            // once.
            checkEmptyFieldOrSolution();
        }

        /// <summary>
        /// Counts the cells holding exactly one digit symbol and how many of them match the
        /// solution string. Only a full grid gives a message: if all are correct it returns to
        /// browsing, otherwise it reports wrong numbers.
        /// </summary>
        void checkEmptyFieldOrSolution()
        {
            int sudokuFieldLen = rows * cols * rows * cols;
            int fieldFilled = 0;
            int correctNumber = 0;
            string sol = calcSudo.showSolution();

            for (int i1 = 0; i1 < sudokuFieldLen; i1++)
            {
                if (arrayTxtBox[i1].Text.Length == 1 && VarSudoConfig.SudokuScreen.sudoDigits.Contains(arrayTxtBox[i1].Text)) 
                {
                    fieldFilled++;
                    if(arrayTxtBox[i1].Text[0] == sol[i1])
                         correctNumber++;   
                }
            }

            if (fieldFilled == sudokuFieldLen && correctNumber == sudokuFieldLen)
            {
                MessageBox.Show("Sudoku solved");      
                backToChooseSudoku();
            }

            if (fieldFilled == sudokuFieldLen && correctNumber != sudokuFieldLen)
                MessageBox.Show("Sudoku wrong numbers set");
        }

        /// <summary>
        /// Returns to browsing and re-reads the entry at the current databaseLoadNumber. It
        /// restores colours and fonts without running drawSudokuField again.
        /// </summary>
        void backToChooseSudoku()
        {
            int size = rows * cols * rows * cols;
            for (int i1 = 0; i1 < size; i1++)
            {
                arrayTxtBox[i1].BackColor = Color.White;
                arrayTxtBox[i1].ForeColor = Color.Black;
                arrayTxtBox[i1].Font = fontBig;
            }
            varSudoMode = VarSudoMode.VarSudoLoadMode;
            databaseLoadEntry();

            this.fillSudokuPreconfiguredNumbers();
            this.colorRules();
            menuSolve.Text = "Play";
        }

        /// <summary>
        /// Digit entry for a new puzzle. A digit writes its symbol and the clear key empties the
        /// cell; either one advances the cursor by one cell, wrapping at the end. Arrows move as in
        /// play.
        /// </summary>
        void createModeSetNum(int i)
        {
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            }
            if (i > 0) // text input
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = VarSudoConfig.SudokuScreen.sudoDigits[i - 1].ToString();
            }
            else
            {
                if (i == 0)
                {
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";
                }
            }

            if (i >= 0)
                arrayTxtBoxIndex = (arrayTxtBoxIndex + 1) % (rows * cols * rows * cols);
            else
            {
                if (i == -1)
                {
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex += rows * cols;
                    arrayTxtBoxIndex -= 1;
                }
                if (i == -3)
                {
                    arrayTxtBoxIndex += 1;
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex -= rows * cols;
                }
                if (i == -5)
                {
                    arrayTxtBoxIndex += rows * cols * rows * cols;
                    arrayTxtBoxIndex = (arrayTxtBoxIndex - rows * cols) % (rows * cols * rows * cols);
                }
                if (i == -4)
                {
                    arrayTxtBoxIndex = (arrayTxtBoxIndex + rows * cols) % (rows * cols * rows * cols);
                }
            }
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                arrayTxtBox[arrayTxtBoxIndex].Text = "_";
        }

        /// <summary>
        /// Painting a geometry: key i colours the cell with colArray[i] and records i in topoColor,
        /// and key 0 unpaints it. The cursor then advances as in digit entry, and fillSudoTopology
        /// later reads topoColor.
        /// </summary>
        void createModeSetTop(int i)
        {
            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
            {
                arrayTxtBox[arrayTxtBoxIndex].Text = "";
            }
            if (i > 0) // is something is selected
            {
                arrayTxtBox[arrayTxtBoxIndex].BackColor = colArray[i];
                topoColor[arrayTxtBoxIndex] = i;
            }
            else
            {
                if (i == 0)
                {
                    arrayTxtBox[arrayTxtBoxIndex].BackColor = colArray[0];
                    topoColor[arrayTxtBoxIndex] = 0;
                }
            }

            if (i >= 0)
                arrayTxtBoxIndex = (arrayTxtBoxIndex + 1) % (rows * cols * rows * cols);
            else
            {
                if (i == -1)
                {
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex += rows * cols;
                    arrayTxtBoxIndex -= 1;
                }
                if (i == -3)
                {
                    arrayTxtBoxIndex += 1;
                    if (arrayTxtBoxIndex % (rows * cols) == 0)
                        arrayTxtBoxIndex -= rows * cols;
                }
                if (i == -5)
                {
                    arrayTxtBoxIndex += rows * cols * rows * cols;
                    arrayTxtBoxIndex = (arrayTxtBoxIndex - rows * cols) % (rows * cols * rows * cols);
                }
                if (i == -4)
                {
                    arrayTxtBoxIndex = (arrayTxtBoxIndex + rows * cols) % (rows * cols * rows * cols);
                }
            }

            arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Red;
            if (arrayTxtBox[arrayTxtBoxIndex].Text == "")
                arrayTxtBox[arrayTxtBoxIndex].Text = "_";
        }

        /// <summary>
        /// Browses stored geometries with the same key scheme as loadMode and loads the chosen one.
        /// Its symbols are copied into topoColor as colours 1..n, so finishing this step with
        /// menuSolve goes through fillSudoTopology like a painted geometry.
        /// </summary>
        void createModeChooseGeo(int i, bool topoOrAri)
        {
            switch (i)
            {
                case -5: dbNr = 0; break;
                case -4: geoLoadNumber = (dbNr < geoLoadNumberMax && dbNr != 0) ? dbNr : geoLoadNumberMax; break;
                case -3: if (geoLoadNumber < geoLoadNumberMax) geoLoadNumber++; break;
                case -1: if (geoLoadNumber > 1) geoLoadNumber--; break;
                case -2: case 0: geoLoadNumber = 1; break;
                default: geoLoadNumber = geoLoadNumberMax * (i - 1) / rows / cols + 1; dbNr = dbNr * 10 + i; break;
            }
            geoLoadEntry(topoOrAri);
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
                // A symbol missing from sudoDigits gives colour 0, unpainted.
                if (i1 < sudoTopologyOrArithmetic.Length)
                    topoColor[i1] = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[i1]) + 1;
                else
                    topoColor[i1] = 0;
            }
            colorRules();
        }

        /// <summary>
        /// Browses database entries. Up clears the typed number; down jumps to it if it lies
        /// between 1 and max-1, otherwise to the last entry. Right and left step by one within
        /// 1..max, and the clear key returns to entry 1. A digit key i jumps to max*(i-1)/n+1 and
        /// appends i to the typed number. With max = 100 and n = 9: key 5 shows entry 45 and sets
        /// 5, key 2 shows 12 and sets 52, and down shows 52.
        /// </summary>
        void loadMode(int i)
        {
            switch (i)
            {
                case -5:dbNr = 0; break;
                case -4:databaseLoadNumber = (dbNr < databaseLoadNumberMax && dbNr != 0) ? dbNr : databaseLoadNumberMax; break;
                case -3:if(databaseLoadNumber < databaseLoadNumberMax)databaseLoadNumber++; break;
                case -1:if(databaseLoadNumber > 1)databaseLoadNumber--; break;
                case -2:case 0:databaseLoadNumber = 1; break;
                default:databaseLoadNumber = databaseLoadNumberMax * (i - 1) / rows / cols + 1;dbNr = dbNr * 10 + i; break;
            }
            // The entry is loaded first because filling and colouring use the strings and rules it
            // sets.
            databaseLoadEntry();
            this.fillSudokuPreconfiguredNumbers();
            this.colorRules();
        }

        void visibleKeyboardButtons()
        {
            buttonDown.Visible = true;
            buttonLeft.Visible = true;
            buttonRight.Visible = true;
            buttonUp.Visible = true;
        }

        /// <summary>
        /// The top label shows size and rules, e.g. "9x9 Sudoku [3x3] Rules: 013"; the bottom label
        /// shows the given message, or nothing for null.
        /// </summary>
        void setStatus(string result)
        {
            string title = "" +
                             (rows * cols) + "x" + (rows * cols) +
                             " Sudoku [" + rows +
                             "x" + cols +
                             "] Rules: " + sudokuRules; 
            labelAuthor.Text = title;
            labelSolveState.Text = (result == null) ? "" : result;         
        }

        /// <summary>
        /// Scans the database file for this box shape. It counts lines that start with a rule digit
        /// 0..7 and hold at least two space-separated fields: rules, digits and an optional
        /// geometry. In rule mode only lines whose rule field equals sudokuRules count; otherwise
        /// every such line counts and the chosen one also sets sudokuRules. The
        /// databaseLoadNumber-th counted line is loaded, and a missing file only changes the status
        /// text.
        /// </summary>
        void databaseLoadEntry()
        {            
            databaseLoadNumberMax = 0;
            string dburl = getDBFile(rows, cols, rule2Used);
          
            if (File.Exists(dburl))
            {
                StreamReader dbFile = File.OpenText(dburl);
                while (!dbFile.EndOfStream)
                {
                    string instr = dbFile.ReadLine();

                    // Lines that do not start with a rule digit are skipped and not counted.
                    if (instr != null && instr != "" &&
                       (instr[0] == '0' || instr[0] == '1' || instr[0] == '2' || instr[0] == '3' || instr[0] == '4' || instr[0] == '5' || instr[0] == '6' || instr[0] == '7')) // the number belongs to the rules
                    {
                        string[] instrRules = instr.Split(' ');
                        int len = instrRules.Length;
                        
                        if (len > 1)
                        {
                            if (!dbModeRules) //show all
                           {
                               databaseLoadNumberMax++;
                            
                               if (databaseLoadNumberMax == databaseLoadNumber)
                               {   sudokuRules = instrRules[0];
                                   sudokuPreconfiguredNumbers = instrRules[1];
                               
                                   if (len > 2)
                                   {
                                       sudoTopologyOrArithmetic = instrRules[2];
                                   }
                                   else sudoTopologyOrArithmetic = "";
                               }
                           
                           }
                            else 
                            { 
                            
                                // This is an exact string comparison, unlike the zero-tolerant
                                // testString used by findEntry.
                                if (sudokuRules == instrRules[0])
                                {
                                   databaseLoadNumberMax++;
                               
                                   if (databaseLoadNumberMax == databaseLoadNumber)
                                   {                                
                                        sudokuPreconfiguredNumbers = instrRules[1];
                                       
                                        if (len > 2)
                                        {
                                            sudoTopologyOrArithmetic = instrRules[2];
                                        }
                                        else sudoTopologyOrArithmetic = "";
                                   }
                                }
                            }
                        }
                    }
                }

                // An empty or unmatched file gives an empty grid; without preset rules the rules
                // fall back to 0 and 1.
                if (databaseLoadNumberMax == 0)
                {
                    if (!dbModeRules) sudokuRules = "01";
                    sudokuPreconfiguredNumbers = "";
                    sudoTopologyOrArithmetic = "";
                }

                // rules is rebuilt from the rule string: each character minus 48, the code of '0',
                // is a rule index, so "013" sets entries 0, 1 and 3 and clears the others.
                rules = new int[8];
                for (int i = 0; i < sudokuRules.Length; i++)
                {
                    int digit = sudokuRules[i] - 48;
                    if (digit >= 0 && digit <= 7)
                        rules[digit] = 1;
                }
       
                // The status reads "Choose: k/max", or 0/0 when nothing matched.
                int result = (databaseLoadNumberMax == 0)? 0 : databaseLoadNumber;
                setStatus("Choose: " + result + '/' + databaseLoadNumberMax);
                dbFile.Close();
            }
            else
            {
                setStatus("no " + dburl);
            }



        }

        /// <summary>
        /// Reads the topology or arithmetic file for this grid size, one geometry per line. It
        /// keeps the geoLoadNumber-th line starting with 0..7 in sudoTopologyOrArithmetic; a
        /// missing file leaves everything unchanged.
        /// </summary>
        void geoLoadEntry(bool topoOrAri)
        {
            geoLoadNumberMax = 0;
            string dburl = getGeoFile(rows*cols, topoOrAri);

            if (File.Exists(dburl))
            {
                StreamReader dbFile = File.OpenText(dburl);
                while (!dbFile.EndOfStream)
                {
                    string instr = dbFile.ReadLine();
                    if (instr != null && instr != "" &&
                       (instr[0] == '0' || instr[0] == '1' || instr[0] == '2' || instr[0] == '3' || instr[0] == '4' || instr[0] == '5' || instr[0] == '6' || instr[0] == '7')) // the number belongs to the rules
                    {
                        geoLoadNumberMax++;

                        if (geoLoadNumberMax == geoLoadNumber)
                        {
                            sudoTopologyOrArithmetic = instr;
                        }
                    }
                }

                if (geoLoadNumberMax == 0)
                {
                    sudoTopologyOrArithmetic = "";
                }
                int result = (geoLoadNumberMax == 0) ? 0 : geoLoadNumber;
                setStatus("Choose Geo: " + result + '/' + geoLoadNumberMax);
                dbFile.Close();
            }
        }

        /// <summary>
        /// Serialises the grid row by row, one box's text per position with '0' for an empty box.
        /// Callers clear the cursor's "_" first so that it is not stored.
        /// </summary>
        public void createSudoNumberString()
        {
            StringBuilder sudoNum = new StringBuilder("");
            for (int i1 = 0; i1 < rows * cols * rows * cols; i1++)
            {
                if (arrayTxtBox[i1].Text == "")
                    sudoNum.Append("0");
                else
                    sudoNum.Append(arrayTxtBox[i1].Text);
            }
            sudokuPreconfiguredNumbers = sudoNum.ToString();
        }

        /// <summary>
        /// Groups cell indices by region. Region v, the symbol's index in sudoDigits, owns slots
        /// v*n to v*n+n-1, and its k-th cell in reading order gets slot v*n+k. array maps each slot
        /// to its cell and inversArray maps each cell back to its slot; unset entries hold n*n,
        /// which lies outside the cell range. For n = 4, if cells 0, 1, 4 and 5 carry the first
        /// symbol, then array[0..3] = 0, 1, 4, 5 and inversArray[4] = 2.
        /// </summary>
        public void getTopologyArray(int fieldLen, out int[] array, out int[] inversArray)
        {
            // array contains for each 4x4 sudoku field 
            //  0 1 2 3
            //  4 5 6 7
            //  8 9 ...

            //inversPermArray the invers of the arrai l.c. if pos 4 is 1 invers pos 1 is 4 (4x4 size)
            // 3
            //1 7
            //2 ... 
            int nbrOfFieldIndices = fieldLen * fieldLen;
            array = new int[nbrOfFieldIndices];
            inversArray = new int[nbrOfFieldIndices];
            int[] geoCoordinates = new int[fieldLen];

            for(int i = 0; i < nbrOfFieldIndices; i++)
            {
                array[i] = nbrOfFieldIndices;
                inversArray[i] = nbrOfFieldIndices;
            }

            int value;
            for (int i = 0; i < nbrOfFieldIndices; i++)
            {
                if (i < sudoTopologyOrArithmetic.Length)
                {
                    value = VarSudoConfig.SudokuScreen.sudoDigits.IndexOf(sudoTopologyOrArithmetic[i]);
                    // Symbols missing from sudoDigits or beyond its first n are skipped, so those
                    // cells keep the n*n marker.
                    if (value != -1 && value < fieldLen)
                    {
                        array[value * fieldLen + geoCoordinates[value]] = i;
                        inversArray[i] = value * fieldLen + geoCoordinates[value];
                        geoCoordinates[value]++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a path in the working directory from the box shape: .\db3x3_3.txt for 3x3 boxes
        /// without rule 2, and .\db3x3.txt with rule 2 or when r is 1.
        /// </summary>
        static public string getDBFile(int r, int c, bool r2u)
        {
            string dburl = ".";
            if (!r2u && (r != 1))
                dburl += "\\db" + r + 'x' + c + "_3.txt";
            else
                dburl += "\\db" + r + 'x' + c + ".txt";
            
            return dburl;
        }

        /// <summary>
        /// Geometry files are keyed by grid size only, e.g. .\db9topo.txt and .\db9ari.txt for n =
        /// 9.
        /// </summary>
        static public string getGeoFile(int s, bool topoOrAri)
        {
            string dburl = ".";
           
            if (!topoOrAri)
                dburl += "\\db" + s + "ari.txt";
            else
                dburl += "\\db" + s + "topo.txt";

            return dburl;
        }

        /// <summary>
        /// Shows the four parts of the running assembly's version number in a message box.
        /// </summary>
        static public void GetVersion()
        {

            System.Version v = Assembly.GetExecutingAssembly().GetName().Version;

            MessageBox.Show("VarSudo by jdoe\r\nVersion: " +
                             v.Major + '.' + v.Minor + '.' + v.Build + '.' + v.Revision +
                            "\r\nFreeware");
        }

        /// <summary>
        /// Treats two strings as equal when they agree over the shorter length and the longer one
        /// holds only '0' after that, so trailing empty cells do not matter. "0123" matches
        /// "012300" but not "0124", and an empty string matches any run of zeros.
        /// </summary>
        private bool testString(string s1, string s2)
        {
            
            int len1 = s1.Length;
            int len2 = s2.Length;  
            
            string longer = (len1 > len2) ? s1 : s2;
            int max = (len1 > len2) ? len1 : len2;
            int min = (len1 > len2) ? len2 : len1;
            
            //both s1 and s2 are equal on at least on the lenght of the shorter string
            for (int i1 = 0; i1 < min; i1++)
            {
                if (s1[i1] != s2[i1])
                return false;
            }

            //and the remaining characters are in the longer string are all '0"
            for (int i1 = min; i1 < max; i1++)
            {
                if (longer[i1] != '0')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Appends the current rules, digits and geometry as one space-separated line unless
        /// findEntry finds the same puzzle. Reader and writer share one FileStream, so the line is
        /// written where the reader stopped after scanning the file. Closing the writer also closes
        /// the stream. Returns true only when a line was added.
        /// </summary>
        private bool storeInDB()
        {
            bool result = false;

            string dburl = getDBFile(rows, cols, rule2Used);
            
            FileStream fout = new FileStream(dburl, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            StreamReader readFout = new StreamReader(fout, Encoding.ASCII);
            StreamWriter writeFout =  new StreamWriter(fout, Encoding.ASCII);
          
            //Search for the set 
            if (findEntry(readFout) == -1)
            {                
                writeFout.WriteLine("{0} {1} {2}", sudokuRules, sudokuPreconfiguredNumbers, sudoTopologyOrArithmetic);
                result = true;
            }
            writeFout.Close();

            return result;
        }

        /// <summary>
        /// Returns the 1-based position of the matching line among the lines that start with a rule
        /// digit, or -1. Rules, digits and geometry must all match under testString, and a line
        /// needs a third field to match at all.
        /// </summary>
        private int findEntry(StreamReader stream)
        {
            int searchIndex = 0;
            //go through all secuences
            while (!stream.EndOfStream)
            {
                string instr = stream.ReadLine();
               
                if (instr != null && instr != "" &&
                   (instr[0]== '0' || instr[0] == '1' || instr[0] == '2' || instr[0] == '3' || instr[0] == '4' || instr[0] == '5' || instr[0] == '6' || instr[0] == '7')) // the number belongs to the rules
                {
                    string[] instrRules = instr.Split(' ');
                    searchIndex++;
                    int len = instrRules.Length;
                    //the Rules are same                   
                    if (len > 1 && testString(instrRules[0], sudokuRules)) //the Rule String is the same
                    {
                        if (testString(instrRules[1], sudokuPreconfiguredNumbers))
                        {
                            //and the Number Pattern is the same
                            if (len > 2  && testString(instrRules[2], sudoTopologyOrArithmetic))
                            {
                                return searchIndex;
                                //and the Topology and Arithmetic are same
                            }
                        }
                    }
                }
            }
           return -1; 
        }

        /// <summary>
        /// Stores the geometry in the arithmetic file when rule 7 is active, otherwise in the
        /// topology file when rule 6 is. With neither, nothing is written and it returns false;
        /// duplicates are detected by findGeoEntry.
        /// </summary>
        private bool storeGeoInDB()
        {
            bool result = false;

            string dburl = null;
           
            //Topology or Arithmetic Rule Loaded
            if (rules[7] == 1)
            {
                dburl = getGeoFile(rows * cols, false);                
            }
            else
            {
                if (rules[6] == 1)
                {
                    dburl = getGeoFile(rows * cols, true);              
                }
            }

            if (dburl != null)
            {
                FileStream fout = new FileStream(dburl, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamReader readFout = new StreamReader(fout, Encoding.ASCII);
                StreamWriter writeFout = new StreamWriter(fout, Encoding.ASCII);

                //Search for the set 
                if (findGeoEntry(readFout) == -1)
                {
                    writeFout.WriteLine("{0}", sudoTopologyOrArithmetic);
                    result = true;
                }
                writeFout.Close(); 
            }
            return result;
        }

        /// <summary>
        /// Works like findEntry, except that each qualifying line is a whole geometry string
        /// compared with testString.
        /// </summary>
        private int findGeoEntry(StreamReader stream)
        {
            int searchIndex = 0;
            //go through all secuences
            while (!stream.EndOfStream)
            {
                string instr = stream.ReadLine();

                if (instr != null && instr != "" &&
                   (instr[0] == '0' || instr[0] == '1' || instr[0] == '2' || instr[0] == '3' || instr[0] == '4' || instr[0] == '5' || instr[0] == '6' || instr[0] == '7')) // the number belongs to the rules
                {  
                    searchIndex++;
                    if (testString(instr, sudoTopologyOrArithmetic)) //the Rule String is the same
                    {
                        return searchIndex;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Acts only when the caption is "Solve". It toggles the cursor cell between normal (0, big
        /// font) and candidate mode (2, small font), emptying a list of several symbols on the way
        /// out. Givens are left alone.
        /// </summary>
        void buttonM_Click(object sender, EventArgs e)
        {
            if (menuSolve.Text == "Solve")
            {
                if (topoColor[arrayTxtBoxIndex] == 2)
                {
                    topoColor[arrayTxtBoxIndex] = 0;
                    if (arrayTxtBox[arrayTxtBoxIndex].Text.Length > 1)// possibilities
                        arrayTxtBox[arrayTxtBoxIndex].Text = "";// clean up
                    arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
                }
                else
                {
                    if (topoColor[arrayTxtBoxIndex] == 0)
                    {
                        topoColor[arrayTxtBoxIndex] = 2; //PossibilityMode
                        arrayTxtBox[arrayTxtBoxIndex].Font = fontSmall;
                    }
                }
            }
        }

        /// <summary>
        /// Clears every non-given cell and candidate mode and restores the big font everywhere, so
        /// the puzzle starts again from its givens.
        /// </summary>
        void resetPlayingGame()
        {
            int sudokuFieldLength = rows * cols;
            for (int i1 = 0; i1 < sudokuFieldLength * sudokuFieldLength; i1++)
            {
                if (topoColor[i1] != 1)
                {
                    arrayTxtBox[i1].Text = "";
                    topoColor[i1] = 0;
                }
                arrayTxtBox[i1].Font = fontBig;
            }
        }

        /// <summary>
        /// Hint key that removes wrong entries by comparing them with the calculator's solution.
        /// With the cursor on a given it checks the whole grid: a normal cell whose first character
        /// differs is emptied, and a candidate list lacking the right symbol is emptied and
        /// returned to normal mode. Otherwise only the cursor cell is checked in the same way.
        /// </summary>
        void buttonT_Click(object sender, System.EventArgs e)
        {
            string sol = calcSudo.showSolution();
            int sudokuFieldLength = rows * cols;
            int i1;

            if (topoColor[arrayTxtBoxIndex] == 1)
            {                
                for (i1 = 0; i1 < sudokuFieldLength * sudokuFieldLength; i1++)
                {            
                    if ((topoColor[i1] == 0) && (arrayTxtBox[i1].Text != ""))
                    { 
                        if (arrayTxtBox[i1].Text[0] != sol[i1])
                            arrayTxtBox[i1].Text = "";
                    }

                    if ((topoColor[i1] == 2) && (arrayTxtBox[i1].Text.IndexOf(sol[i1]) == -1))
                    {
                        arrayTxtBox[i1].Text = "";
                        arrayTxtBox[i1].Font = fontBig;
                        topoColor[i1] = 0;
                    }
 
                }
            }
            else
            {
                if (topoColor[arrayTxtBoxIndex] == 0)
                {
                    if (arrayTxtBox[arrayTxtBoxIndex].Text != "" && arrayTxtBox[arrayTxtBoxIndex].Text[0] != sol[arrayTxtBoxIndex])
                        arrayTxtBox[arrayTxtBoxIndex].Text = "";
                }
                else
                {
                    if (arrayTxtBox[arrayTxtBoxIndex].Text.IndexOf(sol[arrayTxtBoxIndex]) == -1)
                    {
                        arrayTxtBox[arrayTxtBoxIndex].Text = "";
                        arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
                        topoColor[arrayTxtBoxIndex] = 0;
                    }                
                }
            }
        }

        /// <summary>
        /// Candidate key. On a candidate cell it returns the cell to normal mode; on a normal cell
        /// it switches to candidate mode and fills in the symbols the rules still allow there. On a
        /// given it refreshes every candidate list and turns every empty normal cell into a
        /// candidate cell.
        /// </summary>
        void buttonP_Click(object sender, System.EventArgs e)
        {
            if (topoColor[arrayTxtBoxIndex] == 2)// Textframe possibility
            {
                topoColor[arrayTxtBoxIndex] = 0; //normalmode
                if (arrayTxtBox[arrayTxtBoxIndex].Text.Length > 1)// possibilities
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";// clean up
                arrayTxtBox[arrayTxtBoxIndex].Font = fontBig;
            }
            else
            {
                if (topoColor[arrayTxtBoxIndex] == 0) //normalmode create Possib
                {
                    topoColor[arrayTxtBoxIndex] = 2; //possibilityMode
                    arrayTxtBox[arrayTxtBoxIndex].Font = fontSmall; // setTxtFont

                    arrayTxtBox[arrayTxtBoxIndex].Text = this.createPossibilities(arrayTxtBoxIndex); //Create Possib
                }
                else // none number
                {
                    //Show all other Possibilities
                    int sudokuFieldLength = rows * cols; 
                    for (int i1 = 0; i1 < sudokuFieldLength * sudokuFieldLength; i1++)
                    {
                        if (topoColor[i1] == 2)//update all possibilities
                        {
                            arrayTxtBox[i1].Text = createPossibilities(i1);
                        }
                        if (topoColor[i1] == 0 && arrayTxtBox[i1].Text == "")//update all possible indices and font
                        {
                            topoColor[i1] = 2;
                            arrayTxtBox[i1].Font = fontSmall;
                            arrayTxtBox[i1].ForeColor = Color.Blue;
                            arrayTxtBox[i1].Text = createPossibilities(i1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles digit j in the cursor cell's candidate list by appending it or removing it. The
        /// digit is written as the grid's symbol, so 10 to 12 are a, b and c.
        /// </summary>
        string smallFontWrite(int j)//Based on a digit the Number is added in the graphicString, which soll be written
        {
            string digit = VarSudoConfig.SudokuScreen.sudoDigits[j - 1].ToString();
            string StringOfPossibilities = arrayTxtBox[arrayTxtBoxIndex].Text; // Load a potential string to manipulate
            int index;
            // Appending keeps the symbols in the order they were toggled on, not in sorted order.
            if ((index = StringOfPossibilities.IndexOf(digit)) == -1) //Digit doesnt exist in String
            {
                if (StringOfPossibilities == "")//Is the String Empty
                    StringOfPossibilities = digit; // make from String a digit string
                else
                    StringOfPossibilities = StringOfPossibilities.Insert(StringOfPossibilities.Length, digit);
            }
            else
                StringOfPossibilities = StringOfPossibilities.Remove(index, 1); //delete digit from string

            return StringOfPossibilities;
        }

        /// <summary>
        /// Asks a separate calculator for the allowed symbols of cell j. Candidate cells are left
        /// out because their text is a list, not a value. Givens and typed digits are loaded, so
        /// the answer depends on the user's entries as well as the givens.
        /// </summary>
        string createPossibilities(int j)
        {
            SudokuCalculator possibleCalc;
            int[] topology;
            int[] topologyInvers;

            int sudokuFieldLength = rows * cols;

            //make a Sudoku Field
            getTopologyArray(sudokuFieldLength, out topology, out topologyInvers);
            setSudokuCalculator(out possibleCalc, rules, topology, topologyInvers); 

            //Fill Sudoku Calc with the Number
            for (int i1 = 0; i1 < sudokuFieldLength * sudokuFieldLength; i1++)
            {
                if (topoColor[i1] != 2)
                    possibleCalc.sudoField.setField(i1, arrayTxtBox[i1].Text);
            }
            //check Possibilities
            return (possibleCalc.createPossibleValues(possibleCalc.sudoField, j));
        }

        /// <summary>
        /// Tells the main form that this screen has closed.
        /// </summary>
        private void VarSudoMobile_Closed(object sender, System.EventArgs e)
        {
            varSudoMain.disableMenuEntry();
        }

        /// <summary>
        /// Starts an automatic digit fill. The item is ticked and, together with Change Numbers,
        /// disabled until the run ends. If the rules need a geometry first, it switches to painting
        /// and stays ticked, and menuSolve_Click finishes the run once the geometry is accepted.
        /// Otherwise it seeds digits at once, keeping any the user already typed.
        /// </summary>
        void menuItemAutoConfigure_Click(object sender, System.EventArgs e)
        {
            if (menuItemAutoConfigure.Checked == false)
            {
                menuItemAutoConfigure.Checked = true;
                menuItemAutoConfigure.Enabled = false;
                menuItemChangeConfiguration.Enabled = false;

                arrayTxtBox[arrayTxtBoxIndex].ForeColor = Color.Black;
              
                if (arrayTxtBox[arrayTxtBoxIndex].Text == "_")
                    arrayTxtBox[arrayTxtBoxIndex].Text = "";

              

                createSudoNumberString();

                if ((rules[6] == 1) && (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == ""))
                {
                    topoColor = new int[rows * cols * rows * cols];
                    arrayTxtBoxIndex = 0;
                    menuSolve.Text = "Set Top";
                    varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
                    setStatus("Fill out Topology");
                }
                else if ((rules[7] == 1) && (sudoTopologyOrArithmetic == null || sudoTopologyOrArithmetic == ""))
                {
                    topoColor = new int[rows * cols * rows * cols];
                    arrayTxtBoxIndex = 0;
                    menuSolve.Text = "Set Ari";
                    varSudoMode = VarSudoMode.VarSudoCreateSetTopMode;
                    setStatus("Fill out Arithmetic");
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                    varSudoMode = VarSudoMode.VarSudoSolveMode;

                    if (menuItemAutoConfigure.Checked == false)
                        solveSudoku();
                    else
                    {
                        menuItemAutoConfigure.Checked = false;
                        menuItemAutoConfigure.Enabled = true;
                        menuItemChangeConfiguration.Enabled = true;
                        if (numbersSet())
                            autoConfigurNumbers(0);
                        else
                            autoConfigurNumbers((rows * cols < 7) ? rows * cols / 2 : rows * cols - 1);
                    }
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// True when the digit string holds any non-'0' character within its first n*n positions.
        /// </summary>
        bool numbersSet()
        {
            if (sudokuPreconfiguredNumbers == null || sudokuPreconfiguredNumbers == "")
                return false;

            for (int i1 = 0; i1 < rows * cols * rows * cols && i1 < sudokuPreconfiguredNumbers.Length; i1++)
                if (sudokuPreconfiguredNumbers[i1] != '0')
                    return true;

            return false;
        }

        /// <summary>
        /// Returns to digit entry with the givens still on screen; outside the Play state it first
        /// wipes the player's entries. The geometry string is kept, so the next Set Numb step skips
        /// painting when one exists.
        /// </summary>
        void menuItemChangeConfiguration_Click(object sender, EventArgs e)
        {
            if (menuSolve.Text != "Play")
            {
                resetPlayingGame();
            }
            menuSolve.Text = "Set Numb";

            arrayTxtBoxIndex = 0;
            varSudoMode = VarSudoMode.VarSudoCreateSetNumMode;
            setStatus("Fill out Numbers");

            buttonP.Visible = false;
            buttonT.Visible = false;
            buttonM.Visible =false;

           
            
        }

        /// <summary>
        /// Acts only while a geometry is being painted. It switches to browsing stored geometries,
        /// where keys go to createModeChooseGeo and menuSolve still accepts the result.
        /// </summary>
        void menuItemChooseGeo_Click(object sender, System.EventArgs e)
        {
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

        void menuItemChooseSudo_Click(object sender, EventArgs e)
        {
            backToChooseSudoku();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, the two status labels and seven fixed keys in one row, each a seventh
        /// of the display wide. The four arrows share button1_Click and are told apart by TabIndex:
        /// left 49, up 45, down 46, right 47. T, M and P have their own handlers. The caption
        /// "Solve" set here is replaced by loadScreen or createScreen.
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
            // 
            // menuOptions
            // 
            this.menuOptions.MenuItems.Add(this.menuItemVersion);
            this.menuOptions.MenuItems.Add(this.menuItemAutoConfigure);
            this.menuOptions.MenuItems.Add(this.menuItemChangeConfiguration);
            this.menuOptions.MenuItems.Add(this.menuItemChooseTopo);
            this.menuOptions.MenuItems.Add(this.menuItemChooseSudo);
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
            this.labelAuthor.Size = new System.Drawing.Size(VarSudoConfig.DisplaySize.displayWidth, VarSudoConfig.SudokuScreen.topTextSize);
            this.labelAuthor.Text = "Sudoku Solver Mode";
            this.labelAuthor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelSolveState
            // 
            this.labelSolveState.ForeColor = System.Drawing.Color.White;
            this.labelSolveState.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.labelSolveState.Location = new System.Drawing.Point(0, VarSudoConfig.SudokuScreen.bottomTextPosition);
            this.labelSolveState.Name = "labelSolveState";
            this.labelSolveState.Size = new System.Drawing.Size(VarSudoConfig.DisplaySize.displayWidth, VarSudoConfig.SudokuScreen.bottomTextSize);
            this.labelSolveState.Text = "Multiple Solutions\r\n";
            // 
            // buttonT
            // 
            int fieldW = VarSudoConfig.DisplaySize.displayWidth / 7 - VarSudoConfig.SudokuScreen.buttonDistance;
            this.buttonT.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonT.Name = "buttonT";
            this.buttonT.Size = new System.Drawing.Size(fieldW, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonT.TabIndex = 57;
            this.buttonT.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonT.Text = "T";
            this.buttonT.BackColor = Color.White;
            this.buttonT.Click += new System.EventHandler(this.buttonT_Click);
            // 
            // buttonM
            // 
            this.buttonM.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance * 2 + fieldW, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonM.Name = "buttonM";
            this.buttonM.Size = new System.Drawing.Size(fieldW, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonM.TabIndex = 58;
            this.buttonM.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonM.Text = "M";
            this.buttonM.BackColor = Color.White;
            this.buttonM.Click += new System.EventHandler(this.buttonM_Click);
            // 
            // buttonP
            // 
            this.buttonP.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance * 3 + fieldW * 2, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonP.Name = "buttonP";
            this.buttonP.Size = new System.Drawing.Size(fieldW, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonP.TabIndex = 59;
            this.buttonP.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonP.Text = "P";
            this.buttonP.BackColor = Color.White;
            this.buttonP.Click += new System.EventHandler(this.buttonP_Click);
            // 
            // buttonLeft
            // 
            this.buttonLeft.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonLeft.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance * 4 + fieldW * 3, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new System.Drawing.Size(fieldW, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonLeft.TabIndex = 49;
            this.buttonLeft.Text = "←";
            this.buttonLeft.BackColor = Color.White;
            this.buttonLeft.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonUp.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance * 5 + fieldW * 4, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(fieldW, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonUp.TabIndex = 45;
            this.buttonUp.Text = "↑";
            this.buttonUp.BackColor = Color.White;
            this.buttonUp.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonDown.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance * 6 + fieldW * 5, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(fieldW, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonDown.TabIndex = 46;
            this.buttonDown.Text = "↓";
            this.buttonDown.BackColor = Color.White;
            this.buttonDown.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonRight
            // 
            this.buttonRight.Font = new System.Drawing.Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonRight.Location = new System.Drawing.Point(VarSudoConfig.SudokuScreen.buttonDistance * 7 + fieldW * 6, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(fieldW, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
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
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Menu = mainMenu1;
            this.MinimizeBox = false;
            this.Name = "VarSudoMobile";
            this.Text = "VarSudoMobile";
            this.Closed += new System.EventHandler(this.VarSudoMobile_Closed);
            this.ResumeLayout(false);
        }
    }
}
