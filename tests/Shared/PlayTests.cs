using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        // 4x4 with 2x2 blocks "(2)", rules 012: a unique puzzle, one with two solutions, one with none.
        const string Unique = "0030040221000000", Solution = "1234341221434321";
        const string Two = "0034001000400301", Two1 = "1234341221434321", Two2 = "2134341212434321";
        const string Db = "012 " + Unique + " \n012 " + Two + " \n012 1100000000000000 \n";
        // 10x10 with 2x5 blocks "(2)", eight cells empty.
        const string Ten = "003456789a6780a1234523456780a1789a1234563456709a1289a1234507456789a1239a1234507856789a1234a123456780";

        static App Unique4x4()
        {
            var app = new App("db2x2.txt", Db);
            app.Start(4, 3, true);
            app.Menu("menuSolve");
            return app;
        }

        // Job 4: arrows step, a digit jumps in proportion, up digits down jumps to an entry, 0 to the first.
        [Fact]
        public void BrowseTheStoredPuzzles()
        {
            string db = "";
            for (int k = 0; k < 8; k++) db += "012 " + new string('0', k) + "1" + new string('0', 15 - k) + " \n";
            using (var app = new App("db2x2.txt", db))
            {
                app.Start(4, 3, true);
                Assert.Equal("Choose: 1/8", app.Status);
                app.Button("buttonRight");
                Assert.Equal("Choose: 2/8", app.Status);
                Assert.Equal("01" + new string('0', 14), app.Grid(4));
                app.Button("buttonLeft");
                app.Button("buttonLeft");
                Assert.Equal("Choose: 1/8", app.Status);
                app.Key(3);
                Assert.Equal("Choose: 5/8", app.Status);
                app.Button("buttonUp");
                app.Key(3);
                app.Button("buttonDown");
                Assert.Equal("Choose: 3/8", app.Status);
                app.Button("buttonUp");
                app.Button("buttonDown");
                Assert.Equal("Choose: 8/8", app.Status);
                app.Button("buttonRight");
                Assert.Equal("Choose: 8/8", app.Status);
                app.Key(0);
                Assert.Equal("Choose: 1/8", app.Status);
                Assert.Equal("1" + new string('0', 15), app.Grid(4));
            }
        }

        // Job 5: unique, two solutions and none.
        [Fact]
        public void SolveUniqueMultipleAndNone()
        {
            using (var app = Unique4x4())
            {
                Assert.Equal("Unique Solution", app.Status);
                Assert.Equal("Solve", app.Solve);
                app.Focus(2);
                app.Key(1);
                Assert.Equal("3", app.Cell(2).Text);
                app.Menu("menuSolve");
                Assert.Equal(Solution, app.Grid(4));

                app.Menu("menuItemChooseSudo");
                app.Button("buttonRight");
#if PC
                app.Menu("menuSolve");
#else
                app.Focus(0);
#endif
                Assert.Equal("Multiple Solutions", app.Status);
                Assert.Equal("Solve 1", app.Solve);
                app.Menu("menuSolve");
                Assert.Equal("Solve 2", app.Solve);
                string first = app.Grid(4);
                app.Menu("menuSolve");
                Assert.Equal(new[] { Two1, Two2 }, new[] { first, app.Grid(4) }.OrderBy());

                app.Menu("menuItemChooseSudo");
                app.Button("buttonRight");
                app.Menu("menuSolve");
                Assert.Equal("No Solution", app.Status);
                Assert.Equal("Solve {}", app.Solve);
                app.Menu("menuSolve");
                Assert.Equal("Play", app.Solve);
                Assert.Equal("Choose: 3/3", app.Status);
            }
        }

        // Job 6: keypad entry to a full grid; a wrong digit, then the right one.
        [Fact]
        public void FullGridIsCheckedAgainstTheSolution()
        {
            using (var app = Unique4x4())
            {
                var boxes = App.Boxes(() =>
                {
                    for (int i = 0; i < 15; i++)
                        if (Unique[i] == '0')
                        {
                            app.Focus(i);
                            app.Keys(Solution[i].ToString());
                        }
                    app.Focus(15);
                    app.Key(3);
                });
                Assert.Equal(new[] { "Sudoku wrong numbers set" }, boxes);
#if !PC
                Assert.Equal("3 4 5 4 : 16", app.Status);
#endif
                boxes = App.Boxes(() => app.Key(1));
                Assert.Equal(new[] { "Sudoku solved" }, boxes);
                Assert.Equal("Play", app.Solve);
                Assert.Equal(Unique, app.Grid(4));
            }
        }

        // Job 7: T clears a wrong digit, M toggles pencil marks, P shows candidates.
        [Fact]
        public void HintPencilAndCandidates()
        {
            using (var app = Unique4x4())
            {
                Font big = App.Get<Font>(app.Game, "fontBig"), small = App.Get<Font>(app.Game, "fontSmall");
                app.Focus(0);
                app.Key(2);
                app.Button("buttonT");
                Assert.Equal("", app.Cell(0).Text);
                app.Key(1);
                app.Button("buttonT");
                Assert.Equal("1", app.Cell(0).Text);

                app.Focus(1);
                app.Button("buttonM");
                Assert.Same(small, app.Cell(1).Font);
                app.Keys("232");
                Assert.Equal("3", app.Cell(1).Text);
                app.Key(1);
                app.Button("buttonT");
                Assert.Equal("", app.Cell(1).Text);
                Assert.Same(big, app.Cell(1).Font);

                app.Focus(4);
                app.Button("buttonP");
                Assert.Equal("3", app.Cell(4).Text);
                Assert.Same(small, app.Cell(4).Font);
                app.Button("buttonP");
                Assert.Equal("3", app.Cell(4).Text);
                Assert.Same(big, app.Cell(4).Font);

                app.Focus(2);
                app.Button("buttonP");
                Assert.Equal("2", app.Cell(1).Text);
                Assert.Equal("4", app.Cell(12).Text);
                Assert.Same(small, app.Cell(12).Font);
                Assert.Equal("3", app.Cell(2).Text);
            }
        }

#if !PC
        // Job 7: the "Show Possibilities" menu fills every empty cell once the puzzle is solved.
        [Fact]
        public void ShowPossibilitiesMenu()
        {
            using (var app = Unique4x4())
            {
                app.Menu("menuItemShowPoss");
                Assert.Equal("1", app.Cell(0).Text);
                Assert.Equal("34", app.Cell(12).Text);
                Assert.Equal("14", app.Cell(3).Text);
            }
        }

        // Job 8: the physical keyboard browses, plays and calls T, M and P.
        [Fact]
        public void PhysicalKeyboard()
        {
            using (var app = new App("db2x2.txt", Db))
            {
                app.Start(4, 3, true);
                app.Press(Keys.Right);
                Assert.Equal("Choose: 2/3", app.Status);
                app.Press(Keys.Left);
                Assert.Equal("Choose: 1/3", app.Status);
                app.Focus(0);
                Assert.Equal("Unique Solution", app.Status);
                app.Press(Keys.D2);
                Assert.Equal("2", app.Cell(0).Text);
                app.Press(Keys.T);
                Assert.Equal("", app.Cell(0).Text);
                app.Press(Keys.Right);
                Assert.Equal(1, app.Cursor);
                app.Press(Keys.M);
                app.Press(Keys.NumPad2);
                app.Press(Keys.D4);
                Assert.Equal("24", app.Cell(1).Text);
                app.Press(Keys.Left);
                app.Press(Keys.P);
                Assert.Equal("1", app.Cell(0).Text);
                app.Press(Keys.A);
                Assert.Equal("1", app.Cell(0).Text);

                // T while creating, before any solve, gives no hint.
                app.Start(4, 3, false);
                app.Press(Keys.T);
                Assert.Equal("Fill out Numbers", app.Status);
            }
        }
#endif

        // Job 14: Change Numbers, Choose Sudoku (all cells back in the big font) and Back.
        [Fact]
        public void ChangeNumbersChooseSudokuAndBack()
        {
            using (var app = Unique4x4())
            {
                app.Focus(12);
                app.Button("buttonP");
                app.Menu("menuItemChooseSudo");
                Assert.Equal("Play", app.Solve);
                Assert.Equal("Choose: 1/3", app.Status);
                Font big = App.Get<Font>(app.Game, "fontBig");
                for (int i = 0; i < 16; i++) Assert.Same(big, app.Cell(i).Font);

                app.Menu("menuSolve");
                app.Focus(0);
                app.Key(1);
                app.Menu("menuItemChangeConfiguration");
                Assert.Equal("Set Numb", app.Solve);
                Assert.Equal("Fill out Numbers", app.Status);
                Assert.Equal(Unique, app.Grid(4));

                app.Menu("menuItemBack");
                Assert.False(app.Game.Visible);
                Assert.False(App.Get<MenuItem>(app.Main, "menuItemBack2").Enabled);
            }
        }

        // Job 15: the colour rule and both diagonals paint the cells.
        [Fact]
        public void ColourRuleAndDiagonalsPaintTheGrid()
        {
            using (var app = new App())
            {
                app.Start(4, 2, false, 4, 5);
                Color[] colours = App.Get<Color[]>(app.Game, "colArray");
                Assert.Equal(colours[1], app.Back(1));
                Assert.Equal(colours[2], app.Back(4));
                Assert.Equal(colours[3], app.Back(7));
                foreach (int i in new[] { 0, 5, 10, 15 }) Assert.Equal(Color.Peru, app.Back(i));
                foreach (int i in new[] { 3, 6, 9, 12 }) Assert.Equal(Color.BurlyWood, app.Back(i));
            }
        }

        // The second keypad row of a 10x10 game starts on the form.
        [Fact]
        public void KeypadOf10x10StaysOnTheForm()
        {
            using (var app = new App("db2x5.txt", "012 " + Ten + " \n"))
            {
                app.Start(10, 3, true);
                Button[] keys = App.Get<Button[]>(app.Game, "keyboardButton");
                Assert.Equal(11, keys.Length);
                foreach (Button key in keys) Assert.InRange(key.Left, 0, app.Game.ClientSize.Width - key.Width);
                Assert.True(keys[6].Top > keys[5].Top);
                Assert.True(keys[6].Left < keys[7].Left);
            }
        }

        // Pencil marks for key 10 on a 10x10 grid are the grid's digit "a".
        [Fact]
        public void PencilMarkForTenIsTheGridDigit()
        {
            using (var app = new App("db2x5.txt", "012 " + Ten + " \n"))
            {
                app.Start(10, 3, true);
                app.Menu("menuSolve");
                Assert.Equal("Unique Solution", app.Status);
                app.Focus(13);
                app.Button("buttonM");
                app.Key(10);
                app.Key(1);
                Assert.Equal("a1", app.Cell(13).Text);
                app.Key(10);
                Assert.Equal("1", app.Cell(13).Text);
            }
        }
    }

    static class Sorting
    {
        public static string[] OrderBy(this string[] a)
        {
            System.Array.Sort(a, System.StringComparer.Ordinal);
            return a;
        }
    }
}
