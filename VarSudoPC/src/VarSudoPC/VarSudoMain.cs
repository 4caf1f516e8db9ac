/*
 * Runs the start menu as a small wizard over one shared grid of twelve buttons. Screen 1 picks the
 * board size, screen 2 picks how that size splits into rows and columns and whether the "(2)" form
 * is chosen (kept in rule2Used), and screen 3 picks the active rules. Reaching screen 4 opens the
 * game window and returns the menu to screen 1. Clicks only change rows, cols, rule2Used, buttonNr
 * and sudokuRulesInt and then redraw the current screen through the setScreen table, while Next
 * and Back move currentScreen. Each screen also shows how many matching lines the database file
 * holds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace VarSudoPC
{
    public class VarSudoMain : Form
    {
        /// <summary>
        /// Indexed by currentScreen. Slot 0 is Application.Exit, slot 4 opens the game, and slots 1
        /// to 3 redraw a menu screen.
        /// </summary>
        private delegate void MainScreen();
        private MainScreen[] setScreen;
        private int currentScreen = 1;
        
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Laid out in six rows of two columns, with even indexes on the left and odd on the right.
        /// Each button's TabIndex equals its index, which button_Click reads, and the last two
        /// double as the action pair s1.
        /// </summary>
        private Button[] s0 = new Button[12];
        private Button[] s1 = new Button[2];
        /// <summary>
        /// Index of the chosen action button: 10 (s0.Length-2) selects "Load DB" and 11 selects the
        /// other action.
        /// </summary>
        private int buttonNr;
        /// <summary>
        /// This initial value matters only if screen 1 is left without a click: the 3x3 split then
        /// shows its "(2)" slot as selected.
        /// </summary>
        private bool rule2Used = true;
        /// <summary>
        /// Eight flags indexed like rule buttons 0 to 7; recreated as all zero each time screen 2
        /// is drawn.
        /// </summary>
        private int[] sudokuRulesInt;
        private int rows = 3;
        private int cols = 3;
        private bool databaseMode = true;

        private void createRules(int buttonIndex)
        { 
            // Indexes 8 to 11 never toggle a rule; the action buttons are handled by the caller.
            if (buttonIndex < 8)
            {
                // Rules 6 and 7 exclude each other: before one is switched on, the other is
                // cleared. Example: flags[6]=0 and flags[7]=1, then a click on 6 gives flags[6]=1
                // and flags[7]=0.
                if (buttonIndex==6)
                {
                    if (sudokuRulesInt[6]==0 && sudokuRulesInt[7]==1) sudokuRulesInt[7] = 0;
                }
                if (buttonIndex==7) 
                {
                    if (sudokuRulesInt[7]==0 && sudokuRulesInt[6]==1) sudokuRulesInt[6] = 0;
                }
                // Square (2) is never toggled here, and neither is Color (3) when rule2Used is
                // false; setS3 sets both. Row and Column do toggle, but setS3 runs after every
                // click and puts them back to 1.
                if (buttonIndex != 2 && !(!rule2Used && buttonIndex == 3))
                {
                    if (sudokuRulesInt[buttonIndex] == 1)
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

        VarSudoMobile sudokuPlayer;
        public void disableMenuEntry() { menuItemBack2.Enabled = false; }

        public VarSudoMain()
        {
            // Must precede InitializeComponent, which sizes and places every control from the
            // configuration values.
            VarSudoConfig.configurationFromFile(true);
            InitializeComponent();
            this.BackColor = VarSudoConfig.ConfigureScreen.bgFormColor;
            s1[0] = s0[10];
            s1[1] = s0[11];
            // Starts with the "Load DB" action selected.
            buttonNr = s0.Length - 2;

            setScreen = new MainScreen[] { Application.Exit, setS1, setS2, setS3, setLast };  // first entry is actionBackto 0
            setScreen[currentScreen].Invoke();
        }
        
        private void setLast()
        {
            // Replaces the previous game object; menuItemBack2 then reopens this latest one.
            sudokuPlayer = new VarSudoMobile(rows, cols, sudokuRulesInt, databaseMode, rule2Used, this);
            menuItemBack2.Enabled = true;
            sudokuPlayer.Show();
        }

        private void setS1()
        {
            labelSudoku.Text = "Sudoku";
            labelStatus.Text = "Size";
            for (int bi = 0; bi < s0.Length; bi++)
            {
                // Labels run from 3x3 to 14x14, but the last two buttons are hidden again below
                // because they are the action pair, so only sizes 3 to 12 are offered.
                string buttonText = (bi + 3).ToString();
                s0[bi].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
                s0[bi].Text = buttonText + "x" + buttonText;
                s0[bi].Visible = true;
            }
            // After a click on screen 1, rows is 1 and cols is index+3, so rows*cols-3 is the
            // clicked index. Initially 3*3-3 = 6, which marks "9x9".
            s0[rows * cols - 3].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
            s1[0].Visible = false;
            s1[1].Visible = false;
            labelStatsField.Text = "DB Entries: " + allStats();
        }

        private void setS2()
        {
            int[] subKind;
            // subKind holds one pair of slots per divisor: the even slot is the plain split, the
            // odd slot is its "(2)" form, and 0 marks a hidden slot.
            findSubSizeNumbers(out subKind, rows*cols);  
            int sudokuSize = rows * cols;
            labelSudoku.Text = "Sudo "+sudokuSize+"x"+sudokuSize;
            labelStatus.Text = "Subsize";
            
            for (int bi = 0; bi < subKind.Length; bi++)
            {
                if (subKind[bi] > 0)
                {
                    s0[bi].Visible = true;
                    int r = subKind[bi], c = sudokuSize / subKind[bi];
                    s0[bi].Text = r+"x"+c;
                    // Which of the two slots is highlighted depends on whether rule2Used matches
                    // the slot's parity.
                    if (bi % 2 == 1) s0[bi].Text +=" (2)";
                    s0[bi].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
                    if (rule2Used)
                    {
                        if (r == rows && c == cols && bi % 2 == 1) s0[bi].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
                    }
                    else
                    {
                        if (r == rows && c == cols && bi % 2 == 0) s0[bi].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
                    }
                }
                else s0[bi].Visible = false;
            }
            setAction();
            // Overrides the "Create" text that setAction set, on this screen only.
            s1[1].Text = "Set Rules";
            // Coming back to this screen therefore clears every rule chosen on screen 3.
            sudokuRulesInt = new int[] { 0, 0, 0, 0, 0, 0, 0, 0 };
            labelStatsField.Text = "DB Entries: " + databaseStats(rows, cols, rule2Used, null);
        }
        
        private void setS3()
        {
            // These forced values are rewritten on every redraw, so clicks on buttons 0 and 1 have
            // no lasting effect.
            sudokuRulesInt[0] = 1; // set always to 1
            sudokuRulesInt[1] = 1; // set always to 1
            labelSudoku.Text = "Sudoku " + (rows * cols) + "x" + (rows * cols);
            labelStatus.Text = "(" + rows + "x" + cols + ") Rules";
            if (rule2Used)
            {
                sudokuRulesInt[2] = 1; // set always to 1
            }
            else
            {
                // Without the "(2)" form, Square is off and Color is on.
                sudokuRulesInt[2] = 0;  // depends on sudoku size
                sudokuRulesInt[3] = 1;  // set always to 1
            }
            for (int i = 0; i < 8; i++)
            {
                s0[i].Visible = true;
                if (sudokuRulesInt[i] == 1) s0[i].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;else s0[i].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
            }
            s0[9].Visible = false;
            s0[8].Visible = false;
            // A one-row split turns Square and Color off and hides their buttons.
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
            setAction();
            labelStatsField.Text = "DB Entries: " + databaseStats(rows, cols, rule2Used, sudokuRulesInt);
        }
       
        /// <summary>
        /// Matches the highlight and databaseMode to buttonNr; any other buttonNr value leaves both
        /// unchanged.
        /// </summary>
        private void setAction()
        {
            if (buttonNr == s0.Length-2)
            {
                s1[0].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
                s1[1].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
                s1[0].Text = "Load DB";
                s1[1].Text = "Create";
                s1[0].Visible = true;
                s1[1].Visible = true;
                databaseMode = true;
            }
            else if (buttonNr == s0.Length-1)
            {
                s1[0].BackColor = VarSudoConfig.ConfigureScreen.backgroundColor;
                s1[1].BackColor = VarSudoConfig.ConfigureScreen.selectionColor;
                s1[0].Text = "Load DB";
                s1[1].Text = "Create";
                s1[0].Visible = true;
                s1[1].Visible = true;
                databaseMode = false;
            }
        }

        private void findSubSizeNumbers(out int[] subKind, int size)
        {
            // Ten slots at two per divisor, so at most five divisors are recorded and any further
            // divisors are dropped.
            subKind = new int[s0.Length-2];
            int subindex = 0;
            // Only divisors up to size/2 are tried, so the full size never becomes the row count.
            // For size 9, divisor 1 fills [1,0] and divisor 3 fills [3,3], giving "1x9", a hidden
            // button, "3x3" and "3x3 (2)". For size 12, divisors 1, 2, 3, 4 and 6 fill all ten
            // slots.
            for (int bi = 1; bi <= size / 2 && subindex < s0.Length - 2; bi++)
            {
                if (size % bi == 0)
                {
                    subKind[subindex] = bi;    // number1 x number
                    subindex++;
                    if (subindex < 2)
                    {
                        subKind[subindex] = 0;      // not allowed
                        subindex++;
                    }
                    else
                    {
                        subKind[subindex] = bi;    // number2 x multiplikation
                        subindex++;
                    }
                }
            }
        }

        private void findSubKindRowCols(int subKindNumber)
        {
            int[] subKind;
            int size = rows * cols;
            findSubSizeNumbers(out subKind, size);
            // Indexes 10 and 11, the action buttons, fall outside subKind and leave rows, cols and
            // rule2Used unchanged.
            if (subKindNumber < subKind.Length)
            {
                rows = subKind[subKindNumber];
                cols = size / rows;
                if (subKindNumber % 2 == 1) rule2Used = true; else rule2Used = false;
            }
        }
        
        // Event handling

        private void button_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            if (button != null)
            {   int kind = button.TabIndex;
                switch (currentScreen)
                {
                    case 1:
                        // Every size starts as a single row of kind+3 cells; screen 2 then chooses
                        // the actual split.
                        rows = 1; cols = kind + 3;rule2Used = false;
                        break;
                    case 2: 
                        // The action pair only records the choice here; the redraw below updates
                        // its colors and databaseMode.
                        if (kind == s0.Length - 2 || kind == s0.Length - 1) buttonNr = kind;
                        findSubKindRowCols(kind);
                        break;
                    case 3:
                        if (kind == s0.Length - 2 || kind == s0.Length - 1) buttonNr = kind;
                        createRules(kind);
                        break;
                }
                setScreen[currentScreen].Invoke();
            }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Screen 1 is the lowest screen reachable, so slot 0 (Exit) is never invoked from
            // here.
            if (currentScreen > 1)
            {
                currentScreen--;
                setScreen[currentScreen].Invoke();
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // With "Load DB" selected on screen 2, the rules screen is skipped and the game opens
            // with all rule flags zero, then the menu returns to screen 1.
            if (currentScreen == 2 && buttonNr == s0.Length - 2)
            {
                currentScreen = 1;
                setLast();
                setScreen[currentScreen].Invoke();
            }
            else
            {
                currentScreen++;
                setScreen[currentScreen].Invoke();
                // Delegates compare equal when they wrap the same method on the same object, so
                // this is true only for slot 4: the game has just opened and the menu goes back to
                // screen 1.
                if (setScreen[currentScreen] == new MainScreen(setLast))
                {
                    currentScreen = 1;
                    setScreen[currentScreen].Invoke();
                }
            }
        }
        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void menuItemVersion_Click(object sender, EventArgs e)
        {
            VarSudoMobile.GetVersion();
        }

        private void menuItemBack2_Click(object sender, EventArgs e)
        {
            // The menu entry is enabled only by setLast, which also assigns sudokuPlayer.
            sudokuPlayer.Show();
            sudokuPlayer.BringToFront();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VarSudoMain));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemVersion = new System.Windows.Forms.MenuItem();
            this.menuItemBack2 = new System.Windows.Forms.MenuItem();
            this.menuItemBack = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemNext = new System.Windows.Forms.MenuItem();

            for (int i = 0; i < s0.Length; i++) s0[i] = new Button();
            this.labelSudoku = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelStatsField = new System.Windows.Forms.Label();
            this.SuspendLayout();
                        // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemMenu);
            this.mainMenu1.MenuItems.Add(this.menuItemNext);
            this.menuItemMenu.MenuItems.Add(this.menuItemVersion);
            this.menuItemMenu.MenuItems.Add(this.menuItemBack2);
            this.menuItemMenu.MenuItems.Add(this.menuItemBack);
            this.menuItemMenu.MenuItems.Add(this.menuItemExit);
            this.menuItemMenu.Text = "Menu";
            this.menuItemVersion.Text = "Version Info";
            this.menuItemVersion.Click += new System.EventHandler(this.menuItemVersion_Click);
            this.menuItemBack.Text = "Back";
            this.menuItemBack.Click += new System.EventHandler(this.buttonBack_Click);
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            this.menuItemNext.Text = "Next";
            this.menuItemNext.Click += new System.EventHandler(this.buttonNext_Click);
            this.menuItemBack2.Enabled = false;
            this.menuItemBack2.Text = "Back to Last Game";
            this.menuItemBack2.Click += new System.EventHandler(this.menuItemBack2_Click);
            // 
            // Label 
            //
            int wi =  VarSudoConfig.DisplaySize.displayWidth;
            int distance = VarSudoConfig.ConfigureScreen.buttonDistance;
            int width = VarSudoConfig.ConfigureScreen.buttonWidth;
            int heigth = VarSudoConfig.ConfigureScreen.buttonHeigth;
            int posx1 =  VarSudoConfig.ConfigureScreen.buttonPosX1;
            int posx2 =  VarSudoConfig.ConfigureScreen.buttonPosX2;
            int posy = VarSudoConfig.ConfigureScreen.buttonPosY1;
            int lbTitle = VarSudoConfig.ConfigureScreen.labelMainTitle;
            int lbSubTitle = VarSudoConfig.ConfigureScreen.labelSubTitle;
            int lbStatsSubTitle = VarSudoConfig.ConfigureScreen.labelStats;


            this.labelSudoku.Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.labelMainTitleFont, VarSudoConfig.ConfigureScreen.labelMainTitleFontSize, VarSudoConfig.ConfigureScreen.labelMainTitleFontStyle);
            this.labelSudoku.ForeColor = System.Drawing.Color.White;
            this.labelSudoku.Location = new System.Drawing.Point(distance, distance);
            this.labelSudoku.Name = "labelSudoku";
            this.labelSudoku.Size = new System.Drawing.Size(wi - distance*2, lbTitle);
            this.labelSudoku.Text = "Sudoku";
            labelSudoku.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            this.labelStatus.Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.labelSubTitleFont, VarSudoConfig.ConfigureScreen.labelSubTitleFontSize, VarSudoConfig.ConfigureScreen.labelSubTitleFontStyle);
            this.labelStatus.ForeColor = System.Drawing.Color.White;
            this.labelStatus.Location = new System.Drawing.Point(distance, distance*2+lbTitle);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(wi - distance * 2, lbSubTitle);
            this.labelStatus.Text = "Size";
            labelStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            this.labelStatsField.Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.labelStatsFont, VarSudoConfig.ConfigureScreen.labelStatsFontSize, VarSudoConfig.ConfigureScreen.labelStatsFontStyle);
            this.labelStatsField.ForeColor = System.Drawing.Color.White;
            this.labelStatsField.Location = new System.Drawing.Point(distance, distance * 10 + lbTitle + lbSubTitle + heigth * 6);
            this.labelStatsField.Name = "labelStats";
            this.labelStatsField.Size = new System.Drawing.Size(wi - distance * 2, lbStatsSubTitle);
            this.labelStatsField.Text = "DB Entries: ";
            this.labelStatsField.TextAlign = System.Drawing.ContentAlignment.TopLeft;

            // Button
            for (int i = 0; i < s0.Length; i++)
            {
                if ((i % 2) == 0) s0[i].Location = new System.Drawing.Point(posx1, posy + (heigth + distance) * (i / 2));
                else s0[i].Location = new System.Drawing.Point(posx2, posy + (heigth + distance) * (i / 2));
                s0[i].Name = "button"+(i+1);
                s0[i].Size = new System.Drawing.Size(width, heigth);
                s0[i].TabIndex = i;
                s0[i].Font = new System.Drawing.Font(VarSudoConfig.ConfigureScreen.buttonFont, VarSudoConfig.ConfigureScreen.buttonFontSize, VarSudoConfig.ConfigureScreen.buttonFontStyle);
                s0[i].Text = (i+3) + "x" + (i+3);
                s0[i].Click += new System.EventHandler(this.button_Click);
            }
            // 
            // VarSudoMain
            // 
            this.BackColor =  System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(VarSudoConfig.deviceWidth, VarSudoConfig.deviceHeigth);
            for (int i = 0; i < s0.Length; i++) this.Controls.Add(s0[i]); 
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelSudoku);
            this.Controls.Add(this.labelStatsField);
            this.Menu = this.mainMenu1;
            this.Name = "VarSudoMain";
            this.Text = "VarSudoMobile";
            this.ResumeLayout(false);
        }

        #endregion

        private int databaseStats(int r, int c, bool r2u, int[] sr)  
        {
            int found = 0;         // default: all entries in DB for given sudoku size
            string filename = VarSudoMobile.getDBFile(r, c, r2u);
            if (System.IO.File.Exists(filename) == true)
            {
                System.IO.StreamReader infile = System.IO.File.OpenText(filename);
                while (!infile.EndOfStream)
                {
                    string SudokuDBText = infile.ReadLine();
                    // Only lines whose first character is a digit from 0 to 7 count. With sr set,
                    // a line counts only if its first space-separated word equals the indexes of
                    // the set flags joined together; for example, flags 1,1,1,0,1,0,0,0 give
                    // "0124". A missing file gives 0.
                    if ((SudokuDBText != null && SudokuDBText != "") && ((SudokuDBText[0] == '0') || (SudokuDBText[0] == '1') || (SudokuDBText[0] == '2') || (SudokuDBText[0] == '3') || (SudokuDBText[0] == '4') || (SudokuDBText[0] == '5') || (SudokuDBText[0] == '6') || (SudokuDBText[0] == '7')))
                    {
                        if (sr == null) found++; else
                        {
                            string rulesIs = ""; // calculate rules
                            for (int i = 0; i < sr.Length; i++)
                            {
                                if (sr[i] == 1) rulesIs = rulesIs + i;
                            }
                            string[] words = SudokuDBText.Split(' ');
                            if (words[0] == rulesIs) found++;
                        }
                    }
                }
                infile.Close();
            }
            return found;
        }

        private int allStats()
        {
            int found = 0;
            int[] subKind;
            bool rule2Test = true;
            findSubSizeNumbers(out subKind, rows * cols);
            for (int sub = 0; sub < subKind.Length; sub++)
            {
                // Flipping before each slot gives false for even slots and true for odd ones, the
                // same parity findSubSizeNumbers uses for the "(2)" form. For size 9 this sums the
                // counts for (1,9,false), (3,3,false) and (3,3,true).
                rule2Test = !rule2Test;  // 2,0,3,0,4,0 ...
                if (subKind[sub] > 0)
                {
                    found = found + databaseStats(subKind[sub], rows * cols / subKind[sub], rule2Test, null);
                }
            }
            return found;
        }
    }
}
