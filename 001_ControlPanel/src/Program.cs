/*
 * Shows the APISettings form and runs the Windows Forms message loop.
 */
using System;
using System.Windows.Forms;

namespace ControlPanel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new APISettings());
        }
    }
}
