/*
 * Tests that drive the game through the App helper: each starts a game of a given size, block
 * shape and rule buttons, types cells through the on-screen keyboard, and clicks Solve. They check
 * the status text, the Solve menu text and the lines appended to the data files. Solve is clicked
 * twice on a finished puzzle: the first click reports uniqueness and the second fills the grid.
 * Solutions re-counts an auto-configured puzzle independently of the program.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class CreateTests
    {
        const string Unique = "0030040221000000";
        // A 4x4 jigsaw (shape 1x4, rules 0, 1 and 6) whose puzzle is unique only with these regions.
        const string Jigsaw = "1122132213343444", JigsawGivens = "0040000030100000", JigsawSolution = "1243432134122134";
        // Two solutions under 012; the parity classes (1 odd, 2 even) of the first make it unique.
        const string Two = "0034001000400301", Two1 = "1234341221434321", Parity = "1212121221212121";

        /// <summary>
        /// Blank lines are dropped, so a trailing newline does not count as a stored entry.
        /// </summary>
        static string[] Lines(string name) =>
            File.ReadAllLines(Path.Combine(App.Dir, name)).Where(l => l != "").ToArray();

        // Job 9: type givens, Set Numb, the unique puzzle is appended once.
        [Fact]
        public void CreatedPuzzleIsStoredOnce()
        {
            using (var app = new App("db2x2.txt", ""))
            {
                app.Start(4, 3, false);
                app.Keys(Unique);
                app.Menu("menuSolve");
                Assert.Equal("Unique Solution", app.Status);
                // Each stored line holds the rule digits, the givens and a layout field, which is
                // empty here because the blocks are regular.
                Assert.Equal(new[] { "012 " + Unique + " " }, Lines("db2x2.txt"));
                // After changing the configuration and solving the same puzzle again, the file
                // must still hold one line, so the puzzle is not appended twice.
                app.Menu("menuItemChangeConfiguration");
                app.Menu("menuSolve");
                Assert.Equal("Unique Solution", app.Status);
                Assert.Single(Lines("db2x2.txt"));
            }
        }

        // Job 10: paint a jigsaw, Set Top; a region of the wrong size is refused.
        [Fact]
        public void PaintedJigsawIsCheckedSolvedAndStored()
        {
            using (var app = new App("db1x4.txt", "", "db4topo.txt", ""))
            {
                app.Start(4, 0, false, 6);
                app.Keys(JigsawGivens);
                // Without a layout, the first Solve switches the menu to Set Top and asks for the
                // regions.
                app.Menu("menuSolve");
                Assert.Equal("Set Top", app.Solve);
                Assert.Equal("Fill out Topology", app.Status);
                // The last cell is typed as 3, giving region 3 five cells and region 4 three, so
                // Solve is refused and the menu stays at Set Top.
                app.Keys(Jigsaw.Substring(0, 15) + "3");
                app.Menu("menuSolve");
                Assert.Equal("Set Top", app.Solve);
                // Up then Left moves the cursor back onto the faulty cell, where 4 replaces the 3;
                // the stored layout equalling Jigsaw confirms it landed there.
                app.Button("buttonUp");
                app.Button("buttonLeft");
                app.Key(4);
                app.Menu("menuSolve");
                Assert.Equal("Unique Solution", app.Status);
                app.Menu("menuSolve");
                Assert.Equal(JigsawSolution, app.Grid(4));
                Assert.Equal(new[] { Jigsaw }, Lines("db4topo.txt"));
                // Rule buttons 0, 1 and 6 give the rule field 016, and the layout follows the
                // givens.
                Assert.Equal(new[] { "016 " + JigsawGivens + " " + Jigsaw }, Lines("db1x4.txt"));
            }
        }

        // Job 10: region 10 of a 10x10 jigsaw is one character, so the layout solves.
        [Fact]
        public void TenRegionJigsawSolves()
        {
            string regions = "";
            // Rows pair into bands of 20 cells and each row splits at column 5, giving 2x5
            // regions; for example, i=57 gives 2*2+1=5, the character '6'.
            for (int i = 0; i < 100; i++) regions += "123456789a"[i / 20 * 2 + i % 10 / 5];
            using (var app = new App("db1x10.txt", "", "db10topo.txt", ""))
            {
                app.Start(10, 0, false, 6);
                // Keys maps '0' to an empty cell and 'a' to key 10.
                app.Keys("003454d0541f286880ce0781d4da8669584c36a1242001de3653bddc7a35ee517fcfc24110e18c8428c1816340d9256f729e");
                app.Menu("menuSolve");
                app.Keys(regions);
                app.Menu("menuSolve");
                Assert.Equal("Unique Solution", app.Status);
                Assert.Equal(new[] { regions }, Lines("db10topo.txt"));
            }
        }

        // Job 11: paint even/odd classes, Set Ari; the parity rule picks one of the two solutions.
        [Fact]
        public void PaintedEvenOddIsSolvedAndStored()
        {
            using (var app = new App("db2x2.txt", "", "db4ari.txt", ""))
            {
                // Pressing rule button 7 adds 7 to the default 012, as the stored 0127 shows.
                app.Start(4, 3, false, 7);
                app.Keys(Two);
                app.Menu("menuSolve");
                Assert.Equal("Set Ari", app.Solve);
                Assert.Equal("Fill out Arithmetic", app.Status);
                app.Keys(Parity);
                app.Menu("menuSolve");
                Assert.Equal("Unique Solution", app.Status);
                app.Menu("menuSolve");
                Assert.Equal(Two1, app.Grid(4));
                Assert.Equal(new[] { Parity }, Lines("db4ari.txt"));
                Assert.Equal(new[] { "0127 " + Two + " " + Parity }, Lines("db2x2.txt"));
            }
        }

        // Job 12: Choose Geometry browses the stored layouts and solves with the chosen one.
        [Fact]
        public void ChosenStoredLayoutIsUsed()
        {
            // The layout file is preloaded with a plain 2x2-block layout first and Jigsaw second.
            using (var app = new App("db1x4.txt", "", "db4topo.txt", "1122112233443344\n" + Jigsaw + "\n"))
            {
                app.Start(4, 0, false, 6);
                app.Keys(JigsawGivens);
                app.Menu("menuSolve");
                app.Menu("menuItemChooseTopo");
                Assert.Equal("Choose Topo", app.Solve);
                // Each Right steps to the next stored layout, and the status shows its position
                // out of the total.
                app.Button("buttonRight");
                Assert.Equal("Choose Geo: 1/2", app.Status);
                app.Button("buttonRight");
                Assert.Equal("Choose Geo: 2/2", app.Status);
                app.Menu("menuSolve");
                Assert.Equal("Unique Solution", app.Status);
                app.Menu("menuSolve");
                Assert.Equal(JigsawSolution, app.Grid(4));
                // Using a stored layout does not append it again.
                Assert.Equal(2, Lines("db4topo.txt").Length);
            }
        }

        // Job 13: Auto Configure leaves a puzzle with exactly one solution.
        [Fact]
        public void AutoConfigureMakesAUniquePuzzle()
        {
            using (var app = new App("db2x3.txt", ""))
            {
                app.Start(6, 3, false);
                app.Menu("menuItemAutoConfigure");
                Assert.Equal("Unique Solution", app.Status);
                string givens = Lines("db2x3.txt").Single().Split(' ')[1];
                // The blocks are 2 rows by 3 columns, and the limit of 2 stops the search at a
                // second solution, so a count of 1 means the puzzle is unique.
                Assert.Equal(1, Solutions(givens.ToCharArray(), 2, 3, 2));
            }
        }

        // Auto Configure on 12x12 writes its random givens as the grid's digits.
        [Fact]
        public void AutoConfigure12x12WritesGridDigits()
        {
            using (var app = new App("db3x4.txt", ""))
            {
                app.Start(12, 5, false);
                app.Menu("menuItemAutoConfigure");
                Assert.Equal("Unique Solution", app.Status);
                string givens = Lines("db3x4.txt").Single().Split(' ')[1];
                Assert.Equal(144, givens.Length);
                // 'b' is the digit 11, so the givens are written as grid digits beyond 9.
                Assert.Contains('b', givens);
            }
        }

        /// <summary>Counts solutions of a rows x cols blocked grid by backtracking, up to limit.</summary>
        static int Solutions(char[] g, int rows, int cols, int limit)
        {
            // n is the side length, and the first '0' is the next empty cell; with none left, the
            // filled grid counts as one solution.
            int n = rows * cols, cell = System.Array.IndexOf(g, '0');
            if (cell < 0) return 1;
            int found = 0;
            foreach (char d in "123456789abc".Substring(0, n))
            {
                bool free = true;
                // For k from 0 to n-1, this checks cell k of the row, row k of the column and cell
                // k of the block. With n=6, rows=2, cols=3 and cell 20, r=3 and c=2, so the block
                // cells are (2+k/3, k%3).
                for (int k = 0; k < n && free; k++)
                {
                    int r = cell / n, c = cell % n;
                    int br = r / rows * rows + k / cols, bc = c / cols * cols + k % cols;
                    free = g[r * n + k] != d && g[k * n + c] != d && g[br * n + bc] != d;
                }
                if (!free) continue;
                g[cell] = d;
                // Only the remaining allowance is passed down, so the total never runs far past
                // the limit.
                found += Solutions(g, rows, cols, limit - found);
                // The cell is reset so the caller's array is unchanged once the search unwinds.
                g[cell] = '0';
                if (found >= limit) break;
            }
            return found;
        }
    }
}
