/*
 * Reads the first stored puzzle from db3x3.txt, loads the 9x9 database through the menu, and
 * checks that the game form shows that grid as entry 1 of 3.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadDbOn9x9OpensTheFirstStoredPuzzle()
        {
            // Each database line holds the rules, a space and then the grid, so field 1 is the
            // grid string that Grid(9) should reproduce.
            string first = File.ReadAllLines(Path.Combine(App.Dir, "db3x3.txt"))[0].Split(' ')[1];
            using (var app = new App())
            {
                app.Start(9, 3, true);
                Assert.True(app.Game.Visible);
                Assert.Equal(first, app.Grid(9));
                Assert.Equal("Choose: 1/3", app.Status);
            }
        }
    }
}
