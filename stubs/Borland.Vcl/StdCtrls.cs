// Stand-in for Borland VCL.NET's Borland.Vcl.StdCtrls unit, on Windows Forms: only what this program calls.
namespace Borland.Vcl.StdCtrls
{
    public class TButton : System.Windows.Forms.Button { }
}
