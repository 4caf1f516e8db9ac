using System;
using System.Windows.Forms;

namespace VarSudoPC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The menu form stays the main form, so closing it ends the application.
            Application.Run(new VarSudoMain());  // PC main screen
        }
    }
}
