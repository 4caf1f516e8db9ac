namespace VarSudoMobile
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class VarSudoMobile
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private MainMenu mainMenu1;
        private MenuItem menuOptions;
        private MenuItem menuItemVersion;
        private MenuItem menuItemAutoConfigure;
        private MenuItem menuItemChangeConfiguration;
        private MenuItem menuItemChooseTopo;
        private MenuItem menuItemChooseSudo;
        private MenuItem menuItemShowPoss;
        private MenuItem menuItemBack;
        private MenuItem menuItemExit;
        private MenuItem menuSolve;

        // MOBILE VARIABLES
        private Label labelAuthor;

        private Label labelSolveState;
        private Button buttonLeft;
        private Button buttonRight;
        private Button buttonUp;
        private Button buttonDown;
        private Button buttonT;
        private Button buttonM;
        private Button buttonP;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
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
            // 
            // menuOptions
            // 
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
            this.labelAuthor.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.labelAuthor.Location = new System.Drawing.Point(0, 0);
            this.labelAuthor.Name = "labelAuthor";
            this.labelAuthor.Size = new System.Drawing.Size(VarSudoConfig.DisplaySize.displayWidth, VarSudoConfig.SudokuScreen.topTextSize);
            this.labelAuthor.Text = "Sudoku Solver Mode";
            this.labelAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelSolveState
            // 
            this.labelSolveState.ForeColor = System.Drawing.Color.White;
            this.labelSolveState.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.labelSolveState.Location = new System.Drawing.Point(0, VarSudoConfig.SudokuScreen.bottomTextPosition);
            this.labelSolveState.Name = "labelSolveState";
            this.labelSolveState.Size = new System.Drawing.Size(VarSudoConfig.DisplaySize.displayWidth, VarSudoConfig.SudokuScreen.bottomTextSize);
            this.labelSolveState.Text = "Multiple Solutions\r\n";
            // 
            // button...
            // 
            int keybWidth = VarSudoConfig.DisplaySize.displayWidth / 7 - VarSudoConfig.SudokuScreen.buttonDistance;
            this.buttonT.Location = new Point(VarSudoConfig.SudokuScreen.buttonDistance, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonT.Name = "buttonT";
            this.buttonT.Size = new Size(keybWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonT.TabIndex = 57;
            this.buttonT.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle); ;
            this.buttonT.Text = "T";
            this.buttonT.BackColor = System.Drawing.Color.White;
            this.buttonT.Click += new System.EventHandler(this.buttonT_Click);
            //
            this.buttonM.Location = new Point(2 * VarSudoConfig.SudokuScreen.buttonDistance + keybWidth, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonM.Name = "buttonM";
            this.buttonM.Size = new Size(keybWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonM.TabIndex = 58;
            this.buttonM.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle); ;
            this.buttonM.Text = "M";
            this.buttonM.BackColor = System.Drawing.Color.White;
            this.buttonM.Click += new System.EventHandler(this.buttonM_Click);
            //
            this.buttonP.Location = new Point(3 * VarSudoConfig.SudokuScreen.buttonDistance + keybWidth * 2, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonP.Name = "buttonP";
            this.buttonP.Size = new Size(keybWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonP.TabIndex = 59;
            this.buttonP.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle); ;
            this.buttonP.Text = "P";
            this.buttonP.BackColor = System.Drawing.Color.White;
            this.buttonP.Click += new System.EventHandler(this.buttonP_Click);
            // 
            // buttonLeft
            //
            this.buttonLeft.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonLeft.Location = new Point(4 * VarSudoConfig.SudokuScreen.buttonDistance + keybWidth * 3, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new Size(keybWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonLeft.TabIndex = 49;
            this.buttonLeft.Text = "←";
            this.buttonLeft.BackColor = System.Drawing.Color.White;
            this.buttonLeft.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonUp
            //
            this.buttonUp.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonUp.Location = new Point(5 * VarSudoConfig.SudokuScreen.buttonDistance + keybWidth * 4, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new Size(keybWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonUp.TabIndex = 45;
            this.buttonUp.Text = "↑";
            this.buttonUp.BackColor = System.Drawing.Color.White;
            this.buttonUp.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonDown
            //
            this.buttonDown.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonDown.Location = new Point(6 * VarSudoConfig.SudokuScreen.buttonDistance + keybWidth * 5, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new Size(keybWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonDown.TabIndex = 46;
            this.buttonDown.Text = "↓";
            this.buttonDown.BackColor = System.Drawing.Color.White;
            this.buttonDown.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonRight
            //
            this.buttonRight.Font = new Font(VarSudoConfig.SudokuScreen.moveButtonsFont, VarSudoConfig.SudokuScreen.moveButtonsFontSize, VarSudoConfig.SudokuScreen.moveButtonsFontStyle);
            this.buttonRight.Location = new Point(7 * VarSudoConfig.SudokuScreen.buttonDistance + keybWidth * 6, VarSudoConfig.SudokuScreen.moveButtonsPosition);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new Size(keybWidth, VarSudoConfig.SudokuScreen.moveButtonsHeigth);
            this.buttonRight.TabIndex = 47;
            this.buttonRight.Text = "→";
            this.buttonRight.BackColor = System.Drawing.Color.White;
            this.buttonRight.Click += new System.EventHandler(this.button1_Click);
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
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
