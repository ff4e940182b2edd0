// Stand-in for Borland VCL.NET's Borland.Vcl.Registry unit, on Microsoft.Win32's registry: only what this program calls.
using System;
using Borland.Vcl.Classes;
using Microsoft.Win32;

namespace Borland.Vcl.Registry
{
    public class TRegistry
    {
        public uint RootKey;
        private RegistryKey FCurrentKey;
        private string FCurrentPath = "";

        private RegistryKey Root => RegistryKey.OpenBaseKey((RegistryHive)RootKey, RegistryView.Default);

        // A key that starts with '\' is taken from the root, any other from the open key.
        private string FullPath(string Key) => (Key.StartsWith("\\") ? Key : FCurrentPath + "\\" + Key).Trim('\\');

        public bool KeyExists(string Key)
        {
            using (var Found = Root.OpenSubKey(FullPath(Key))) { return Found != null; }
        }

        public bool OpenKey(string Key, bool CanCreate)
        {
            var Path = FullPath(Key);
            var Opened = CanCreate ? Root.CreateSubKey(Path) : Root.OpenSubKey(Path, true);
            if (Opened == null) { return false; }
            CloseKey();
            FCurrentKey = Opened;
            FCurrentPath = Path;
            return true;
        }

        public void CloseKey()
        {
            FCurrentKey?.Close();
            FCurrentKey = null;
            FCurrentPath = "";
        }

        public void GetKeyNames(TStrings Strings)
        {
            Strings.FList.Clear();
            Strings.FList.AddRange(FCurrentKey.GetSubKeyNames());
        }

        public void GetValueNames(TStrings Strings)
        {
            Strings.FList.Clear();
            Strings.FList.AddRange(FCurrentKey.GetValueNames());
        }

        public string ReadString(string Name) => (string)FCurrentKey.GetValue(Name);

        // Deletes Key, with its subkeys, from the open key; false where it can't.
        public bool DeleteKey(string Key)
        {
            try { FCurrentKey.DeleteSubKeyTree(Key); return true; }
            catch (Exception) { return false; }
        }

        public void Free() { CloseKey(); }
    }
}
