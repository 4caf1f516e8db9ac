using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
#if PC
using VarSudoPC;
#else
using VarSudoMobile;
#endif

namespace Tests
{
    public class MenuTests
    {
        static readonly Color Gold = Color.Gold, Silver = Color.Silver;

        // Job 1: size, block shape and rules screens, each with its DB Entries count.
        [Fact]
        public void ScreensCountTheStoredEntries()
        {
            using (var app = new App("db2x2.txt", "012 0030040221000000 \n012 0034001000400301 \n0124 1000000000000000 \n",
                                     "db2x2_3.txt", "013 1000000000000000 \n"))
            {
                app.Press(1);
                Assert.Equal("DB Entries: 4", app.Stats);
                app.MainMenu("menuItemNext");
                Assert.Equal("Subsize", App.Get<Label>(app.Main, "labelStatus").Text);
                Assert.False(app.S0[1].Visible);
                Assert.Equal("2x2 (2)", app.S0[3].Text);
                app.Press(3);
                Assert.Equal("DB Entries: 3", app.Stats);
                Assert.Equal(Gold, app.S0[3].BackColor);
                app.Press(11);
#if PC
                app.MainMenu("menuItemNext");
#endif
                Assert.Equal("(2x2) Rules", App.Get<Label>(app.Main, "labelStatus").Text);
                Assert.Equal("DB Entries: 2", app.Stats);
                app.Press(4);
                Assert.Equal("DB Entries: 1", app.Stats);
                app.Press(6);
                app.Press(7);
                Assert.Equal(Silver, app.S0[6].BackColor);
                Assert.Equal(Gold, app.S0[7].BackColor);
                app.Press(2);
                Assert.Equal(Gold, app.S0[2].BackColor);
                app.MainMenu("menuItemBack");
                Assert.Equal("Subsize", App.Get<Label>(app.Main, "labelStatus").Text);
                app.Press(2);
                Assert.Equal("DB Entries: 1", app.Stats);
            }
        }

        // Job 2: Load DB and Create start a game; Back to Last Game; Version Info.
        [Fact]
        public void LoadCreateBackToLastGameAndVersion()
        {
            using (var app = new App("db2x2.txt", "012 0030040221000000 \n"))
            {
                MenuItem back2 = App.Get<MenuItem>(app.Main, "menuItemBack2");
                Assert.False(back2.Enabled);
                app.Start(4, 3, true);
                Assert.Equal("Play", app.Solve);
                Assert.Equal("0030040221000000", app.Grid(4));
                Assert.True(back2.Enabled);
                app.Game.Hide();
                back2.PerformClick();
                Assert.True(app.Game.Visible);

                app.Start(4, 3, false);
                Assert.Equal("Set Numb", app.Solve);
                Assert.Equal("Fill out Numbers", app.Status);

                var boxes = App.Boxes(() => app.MainMenu("menuItemVersion"));
                Assert.Single(boxes);
                Assert.Contains("Version: ", boxes[0]);
            }
        }

        // Job 3: the window size comes from VarSudoMobile.cfg; without it a message, then 480x800.
        // In landscape the buttons end where the title ends.
        [Fact]
        public void WindowSizeFromTheConfigFile()
        {
            using (var app = new App("VarSudoMobile.cfg", "# test\ndeviceHeigth=1000\ndeviceWidth=600\n"))
            {
                using (var main = new VarSudoMain())
                    Assert.Equal(new Size(600, 1000), main.ClientSize);
                app.Write("VarSudoMobile.cfg", "deviceHeigth=600\ndeviceWidth=1000\n");
                using (var wide = new VarSudoMain())
                    Assert.Equal(App.Get<Label>(wide, "labelSudoku").Right, App.Get<Button[]>(wide, "s0")[1].Right);
                app.Write("VarSudoMobile.cfg", "deviceHeigth=800\ndeviceWidth=480\n");
                new VarSudoMain().Dispose();
                File.Delete(Path.Combine(App.Dir, "VarSudoMobile.cfg"));
                VarSudoMain missing = null;
                var boxes = App.Boxes(() => missing = new VarSudoMain());
                Assert.Equal(new[] { "Config file error, use standard value deviceHeigth=800, deviceWidth=400" }, boxes);
                Assert.Equal(new Size(480, 800), missing.ClientSize);
                missing.Dispose();
            }
        }
    }
}
