/*
 * Starts the program with a new installation viewer form as its main window.
 */
using System;

namespace u_registry
{
    public static class Project
    {
        [STAThread]
        public static void Main()
        {
            Borland.Vcl.Forms.Unit.Application.Run(new TfrmInstallationViewer(null));
        }
    }
}
