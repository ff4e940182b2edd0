// Stand-in for Borland VCL.NET's Borland.Delphi.System unit: only what this program calls.
namespace Borland.Delphi.System
{
    public static class Unit
    {
        // 1-based position of Substr in S, 0 where it is absent.
        public static int Pos(string Substr, string S) => S.IndexOf(Substr, global::System.StringComparison.Ordinal) + 1;
    }
}
