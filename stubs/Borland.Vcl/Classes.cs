// Stand-in for Borland VCL.NET's Borland.Vcl.Classes unit: the string lists this program calls.
using System.Collections.Generic;

namespace Borland.Vcl.Classes
{
    public class TStrings
    {
        internal readonly List<string> FList = new List<string>();

        public int Count => FList.Count;
        public string get_Strings(int Index) => FList[Index];
        public void Free() { }
    }

    public class TStringList : TStrings { }
}
