/*
 * A Windows form that lists installed programs from the uninstall entries under HKEY_LOCAL_MACHINE
 * and can delete one of those entries. Zeige_Werte rebuilds a tree view: one root node for the
 * uninstall key, with one child per subkey that has a DisplayName value. Double-clicking a child
 * stores its parent and node texts in Schluessel1 and Schluessel2. The delete button then parses
 * those texts back into a registry path and subkey name for Loesche_Werte, which deletes the
 * subkey and rebuilds the tree. The save button writes every node text to a text file.
 */
using System.ComponentModel;
using Borland.Vcl.Classes;
using Borland.Vcl.ComCtrls;
using Borland.Vcl.Forms;
using Borland.Vcl.Registry;
using Borland.Vcl.StdCtrls;

namespace u_registry
{
    public class TfrmInstallationViewer : TForm
    {
        /// <summary>
        /// The Win32 predefined handle value for HKEY_LOCAL_MACHINE, assigned to TRegistry.RootKey.
        /// </summary>
        private const uint HKEY_LOCAL_MACHINE = 0x80000002;

        public TButton cmdEnde;
        public TButton cmdZeigen;
        public TButton cmdSpeichern;
        public TTreeView RegTreeView;
        public TButton cmdLoeschen;
        /// <summary>
        /// The most recently added top-level node; the overload of Zeige_Werte hangs program
        /// children under it and adds the next top-level node as its sibling.
        /// </summary>
        internal TTreeNode RegNode;
        /// <summary>
        /// Parent and child node texts captured on double-click; cmdLoeschenClick deletes only when
        /// both are non-empty.
        /// </summary>
        internal string Schluessel1;
        internal string Schluessel2;

        public void cmdEndeClick(object Sender) { Borland.Vcl.Forms.Unit.Application.Terminate(); }
        public void cmdZeigenClick(object Sender) { Zeige_Werte(); }
        /// <summary>
        /// Clears the tree and fills it again each time the form becomes active; Zeige_Werte clears
        /// it once more on its own.
        /// </summary>
        public void FormActivate(object Sender)
        {
            RegTreeView.Items.Clear();
            Zeige_Werte();
        }
        public void cmdSpeichernClick(object Sender)
        {
            int i;
            System.IO.StreamWriter Log;
            string LogVerz;

            LogVerz = System.IO.Directory.GetCurrentDirectory();
            // Overwrites (append is false) Installation.txt in the current working directory,
            // using the system's default ANSI encoding.
            Log = new System.IO.StreamWriter(LogVerz + "\\Installation.txt", false, System.Text.Encoding.Default);
            // Items enumerates nodes in tree order, so the file holds the root line followed by
            // its program lines.
            for (i = 0; i <= RegTreeView.Items.Count - 1; i++)
            {
                Log.WriteLine(RegTreeView.Items[i].Text);
            }   // FOR
            Log.Close();
        }
        public void RegTreeViewDblClick(object Sender)
        {
            TTreeNode Node, Parent;

            Node = RegTreeView.Selected;
            Parent = Node?.Parent;
            // Only program lines under the root have a parent; selecting the root or nothing
            // clears the stored keys and disables deletion.
            if (Parent != null)
            {
                Schluessel1 = Parent.Text;
                Schluessel2 = Node.Text;
                cmdLoeschen.Enabled = true;
            }
            else
            {
                Schluessel1 = "";
                Schluessel2 = "";
                cmdLoeschen.Enabled = false;
            }   // IF
        }
        public void cmdLoeschenClick(object Sender)
        {
            const uint MB_YESNO = 0x00000004;
            const int IDYES = 6;
            int Antwort;
            if (!string.IsNullOrEmpty(Schluessel1) && !string.IsNullOrEmpty(Schluessel2))
            {
                Antwort = Borland.Vcl.Windows.Unit.MessageBox(Handle, "Schlüssel löschen? \r\n\r\n" + Schluessel2, "Registryschlüssel löschen", MB_YESNO);
                // IDYES (6) is the MessageBox result for the Yes button; any other answer deletes
                // nothing.
                if (Antwort == IDYES) { Loesche_Werte(Schluessel1, Schluessel2); }   // IF
            }   // IF
            // The button is disabled after every click, so a new double-click is needed before the
            // next deletion.
            cmdLoeschen.Enabled = false;
        }   // cmdLoeschenClick
        public void Zeige_Werte()
        {
            RegTreeView.Items.Clear();
            Zeige_Werte("HKEY_LOCAL_MACHINE", "\\Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall", HKEY_LOCAL_MACHINE);
            cmdSpeichern.Enabled = true;
        }   // Zeige_Werte
        public void Zeige_Werte(string RegKey, string Schluessel, [Borland.Vcl.Windows.HKEY] uint Typ)
        {
            TRegistry Registry;
            TStrings VarNamen = null, SubKeys = null;
            string s;
            int i;
            bool Status;

            Registry = new TRegistry();
            try
            {
                SubKeys = new TStringList();
                VarNamen = new TStringList();
                Registry.RootKey = Typ;
                // An empty tree gets a new root node; otherwise the node is added as the last
                // sibling of RegNode. Either way, nothing is added when the key is missing, and
                // RegNode keeps its old value.
                if (RegTreeView.Items.Count == 0)
                {
                    if (Registry.KeyExists(Schluessel)) { RegNode = RegTreeView.Items.AddNode(null, null, RegKey + Schluessel, null, TNodeAttachMode.naAdd); }
                }
                else
                {
                    if (Registry.KeyExists(Schluessel)) { RegNode = RegTreeView.Items.AddNode(null, RegNode, RegKey + Schluessel, null, TNodeAttachMode.naAdd); }
                }   // IF
                if (Registry.KeyExists(Schluessel))
                {
                    Registry.OpenKey(Schluessel, false);
                    Registry.GetKeyNames(SubKeys);
                    Registry.CloseKey();
                    // A key with no subkeys gets a single placeholder child instead of program
                    // lines.
                    if (SubKeys.Count - 1 >= 0)
                    {
                        for (int t = 0, last = SubKeys.Count - 1; t <= last; t++)
                        {
                            s = SubKeys.get_Strings(t);
                            if (Registry.OpenKey(Schluessel + "\\" + s, false))
                            {
                                Registry.GetValueNames(VarNamen);
                                if (VarNamen.Count - 1 >= 0)
                                {
                                    Status = false;
                                    // Status stops the scan at the first value named exactly
                                    // "DisplayName" (case-sensitive compare); subkeys without that
                                    // value add no line.
                                    for (i = 0; i <= VarNamen.Count - 1 && !Status; i++)
                                    {
                                        if (string.Equals(VarNamen.get_Strings(i), "DisplayName"))
                                        {
                                            string Programm;
                                            Programm = Registry.ReadString(VarNamen.get_Strings(i));
                                            // Loesche_Werte later finds the subkey name again by
                                            // searching this text for "Reg-Key:".
                                            RegTreeView.Items.AddChild(RegNode, "Programm: " + Programm + " ----- " + "Reg-Key: " + s);
                                            Status = true;
                                        }   // IF
                                    }   // FOR
                                }   // IF
                            }   // IF
                            // Runs for every subkey, including those that failed to open.
                            Registry.CloseKey();
                        }   // FOR
                    }
                    else { RegTreeView.Items.AddChild(RegNode, "Keine Daten für diesen Schlüssel!"); }   // IF
                }   // IF
            }
            finally
            {
                VarNamen.Free();
                SubKeys.Free();
                Registry.Free();
                RegTreeView.FullExpand();
            }   // try-finally
        }   // Zeige_Werte
        public void Loesche_Werte(string Schluessel1, string Schluessel2)
        {
            TRegistry Registry = null;
            uint Schluessel0 = 0;
            const bool erfolgreich = true;
            const uint MB_OK = 0x00000000;
            int p1, p2;
            try
            {
                string tmpStr = "";
                Registry = new TRegistry();

                //-----------------------------------

                // Root-Key bestimmen
                if (Borland.Delphi.System.Unit.Pos("HKEY_LOCAL_MACHINE", Schluessel1) != 0)
                {
                    Schluessel0 = HKEY_LOCAL_MACHINE;
                    // Removes the 18-character "HKEY_LOCAL_MACHINE" prefix, leaving a path such as
                    // "\Software\Microsoft\Windows\CurrentVersion\Uninstall".
                    Schluessel1 = Schluessel1.Substring(18);
                }   // IF

                //-----------------------------------

                p1 = Borland.Delphi.System.Unit.Pos("Reg-Key:", Schluessel2);   // Datentyp: Integer
                if (p1 != 0)
                {
                    // Pos is 1-based. For "Programm: X ----- Reg-Key: Foo", "Reg-Key:" starts at
                    // p1 = 19, so p2 = 28 and Substring(27) yields "Foo", which skips the label
                    // and the following space. Min keeps the index within the string's length.
                    p2 = "Reg-Key:".Length + p1 + 1;   // Datentyp: Integer
                    tmpStr = Borland.Vcl.SysUtils.Unit.TrimRight(Schluessel2.Substring(System.Math.Min(p2 - 1, Schluessel2.Length)));   // Datentyp: String;
                }   // IF
                Registry.RootKey = Schluessel0;
                // OpenKey is called with false, so it does not create the key; the subkey is
                // deleted relative to the uninstall key that is opened here.
                if (Registry.OpenKey(Schluessel1, false))
                {
                    if (Registry.DeleteKey(tmpStr) == erfolgreich)
                    {
                        Borland.Vcl.Windows.Unit.MessageBox(Handle, "UninstallKey:  " + tmpStr + " wurde gelöscht!", "Registryschlüssel löschen", MB_OK);
                    }
                    else { Borland.Vcl.Windows.Unit.MessageBox(Handle, "Fehler: UninstallKey konnte nicht gelöscht werden!", "Registryschlüssel löschen", MB_OK); }   // IF
                    Registry.CloseKey();
                }   // IF
            }
            finally
            {
                Registry.Free();
                // The tree is rebuilt even when deletion failed or threw an exception.
                Zeige_Werte();
            }   // try-finally
        }   //Loesche_Werte
        public TfrmInstallationViewer(Component AOwner) : base(AOwner) { }
        public TfrmInstallationViewer(Component AOwner, int Dummy = 0, Borland.Vcl.Forms.pl Options = 0) : base(AOwner, Dummy, Options) { }
    }  // TfrmInstallationViewer
}
