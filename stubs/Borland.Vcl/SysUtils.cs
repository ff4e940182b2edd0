// Stand-in for Borland VCL.NET's Borland.Vcl.SysUtils unit: only what this program calls.
namespace Borland.Vcl.SysUtils
{
    public static class Unit
    {
        public static string TrimRight(string S) => S.TrimEnd();
    }
}
