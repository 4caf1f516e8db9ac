using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
#if PC
using VarSudoPC;
using Game = VarSudoPC.VarSudoMobile;
#else
using VarSudoMobile;
using Game = VarSudoMobile.VarSudoMobile;
#endif

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives one program as a user does: the menu form that Program.Main opens, its buttons and
    /// menu items, and the game form it starts. Data files are written beside the program (P1
    /// reads there, P2 and P3 read the current folder, which is set to the same place) and removed
    /// again on Dispose.
    /// </summary>
    public class App : IDisposable
    {
        public static readonly string Dir = Path.GetDirectoryName(typeof(VarSudoMain).Assembly.Location);
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly List<string> written = new List<string>();
        readonly string shippedCfg = File.ReadAllText(Path.Combine(Dir, "VarSudoMobile.cfg"));
        public VarSudoMain Main;

        public App(params string[] files)
        {
            Environment.CurrentDirectory = Dir;
            for (int i = 0; i + 1 < files.Length; i += 2) Write(files[i], files[i + 1]);
            Main = new VarSudoMain();
        }

        public void Write(string name, string text)
        {
            File.WriteAllText(Path.Combine(Dir, name), text);
            if (!written.Contains(name)) written.Add(name);
        }

        public void Dispose()
        {
            foreach (Form f in new List<Form>(Forms())) f.Dispose();
            Main.Dispose();
            foreach (string name in written) File.Delete(Path.Combine(Dir, name));
            File.WriteAllText(Path.Combine(Dir, "VarSudoMobile.cfg"), shippedCfg);
        }

        static IEnumerable<Form> Forms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        public static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, All).GetValue(o);

        public static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, All).Invoke(o, args);

        /// <summary>Raises a control's Click as a mouse click does.</summary>
        public static void Click(Control c) => Call(c, "OnClick", EventArgs.Empty);

        /// <summary>Runs the action and closes each message box it shows; returns their texts.</summary>
        public static List<string> Boxes(Action action)
        {
            var texts = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Forms())
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add(Get<string>(f, "msgbox_text"));
                        f.Close();
                        break;
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return texts;
        }

        // menu form
        public Button[] S0 => Get<Button[]>(Main, "s0");
        public void Press(int i) => Click(S0[i]);
        public void MainMenu(string item) => Get<MenuItem>(Main, item).PerformClick();
        public string Stats => Get<Label>(Main, "labelStatsField").Text;

        /// <summary>
        /// Size n, the block shape slot on the second screen, then Load DB (load) or the rules
        /// screen with the given rule buttons and Create.
        /// </summary>
        public Game Start(int n, int shape, bool load, params int[] rules)
        {
            Press(n - 3);
            MainMenu("menuItemNext");
            Press(shape);
            Press(load ? 10 : 11);
#if PC
            MainMenu("menuItemNext");
#endif
            if (!load)
            {
                foreach (int r in rules) Press(r);
#if PC
                MainMenu("menuItemNext");
#else
                Press(11);
#endif
            }
            return Game;
        }

        // game form
        public Game Game => Get<Game>(Main, "sudokuPlayer");
        public TextBox Cell(int i) => Get<TextBox[]>(Game, "arrayTxtBox")[i];
        public string Status => Get<Label>(Game, "labelSolveState").Text;
        public string Solve => Get<MenuItem>(Game, "menuSolve").Text;
        public int Cursor => Get<int>(Game, "arrayTxtBoxIndex");
        public void Menu(string item) => Get<MenuItem>(Game, item).PerformClick();
        public void Button(string name) => Click(Get<Button>(Game, name));
        public void Focus(int i) => Call(Cell(i), "OnGotFocus", EventArgs.Empty);
        public void Press(System.Windows.Forms.Keys k) => Call(Cell(Cursor), "OnKeyDown", new KeyEventArgs(k));
        public void Key(int k) => Click(Get<Button[]>(Game, "keyboardButton")[k]);
        public void Keys(string digits)
        {
            foreach (char c in digits) Key(c == '0' ? 0 : "123456789abc".IndexOf(c) + 1);
        }

        /// <summary>The grid as one character a cell, '0' for an empty cell.</summary>
        public string Grid(int n)
        {
            var s = "";
            for (int i = 0; i < n * n; i++)
            {
                string t = Cell(i).Text;
                s += t == "" || t == "_" ? "0" : t;
            }
            return s;
        }

        public Color Back(int i) => Cell(i).BackColor;
    }
}
