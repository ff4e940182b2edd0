// Stand-in for Borland VCL.NET's Borland.Vcl.Windows unit, on Windows Forms: only what this program calls.
using System;
using System.Windows.Forms;

namespace Borland.Vcl.Windows
{
    // Marks a value that holds a registry root key.
    public class HKEY : Attribute { }

    public static class Unit
    {
        // The MB_ values and the ID answers equal Windows Forms' MessageBoxButtons and DialogResult.
        public static int MessageBox(IntPtr hWnd, string Text, string Caption, uint uType) =>
            (int)System.Windows.Forms.MessageBox.Show(Control.FromHandle(hWnd), Text, Caption, (MessageBoxButtons)uType);
    }
}
