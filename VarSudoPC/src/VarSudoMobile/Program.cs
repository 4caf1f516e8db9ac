/*
 * Starts the Windows Forms message loop with VarSudoMain as main window.
 */
using System;
using System.Windows.Forms;


namespace VarSudoMobile
{
	internal static class Program
	{
		[System.STAThread()]
		static void Main() 
		{
			Application.Run(new VarSudoMain());
		}
	}
}
