/*
 * Tests the installation viewer end to end. The tests lay out the Uninstall key with Keys, then
 * build and activate a form with Shown. They click its buttons, or raise its non-public handlers
 * by reflection, and then check the tree text, the registry or the saved file. Tree renders the
 * nodes as bracketed text, so a whole tree compares as one string. Loeschen answers the modal
 * message boxes from a timer, because the click that opens them returns only after they close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Borland.Vcl.TypInfo;
using Microsoft.Win32;
using u_registry;
using Xunit;

public class InstallationViewerTests
{
    const string Uninstall = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
    /// <summary>
    /// Root is the root node's text without its closing bracket, because Tree writes "[" + text +
    /// children + "]". An expected tree is therefore Root, then the child entries, then one final
    /// "]".
    /// </summary>
    const string Root = "[HKEY_LOCAL_MACHINE\\" + Uninstall;
    /// <summary>
    /// The Guid gives each run its own folder, so runs never share a registry or an
    /// Installation.txt.
    /// </summary>
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "u_registry-tests-" + Guid.NewGuid());

    // Mono keeps the machine registry in the folder MONO_REGISTRY_PATH names: the tests' own, never the machine's.
    static InstallationViewerTests() { Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Dir); }

    // Lays the Uninstall key anew with these subkeys, each with its DisplayName where one is given.
    static void Keys(params (string Key, string DisplayName)[] Entries)
    {
        // The key is created first so that DeleteSubKeyTree, which throws when the key is missing,
        // always finds it.
        Registry.LocalMachine.CreateSubKey(Uninstall).Close();
        Registry.LocalMachine.DeleteSubKeyTree(Uninstall);
        // A subkey without a DisplayName gets Publisher = "x", so it still has a value but no
        // name: ("nameless", null) gives the nameless key Publisher = x.
        using (var Key = Registry.LocalMachine.CreateSubKey(Uninstall))
            foreach (var Entry in Entries)
                Key.CreateSubKey(Entry.Key).SetValue(Entry.DisplayName == null ? "Publisher" : "DisplayName", Entry.DisplayName ?? "x");
    }

    /// <summary>
    /// Entry("App", "app") gives "[Programm: App ----- Reg-Key: app]", which is one child node as
    /// Tree renders it.
    /// </summary>
    static string Entry(string DisplayName, string Key) => "[Programm: " + DisplayName + " ----- Reg-Key: " + Key + "]";

    // The tree as text: each node in brackets, its children inside.
    static string Tree(TreeNodeCollection Nodes) => string.Concat(Nodes.Cast<TreeNode>().Select(n => "[" + n.Text + Tree(n.Nodes) + "]"));

    /// <summary>
    /// Invokes a non-public instance handler, such as OnActivated, with EventArgs.Empty, as the
    /// raised event would.
    /// </summary>
    static void Raise(object Target, string Method) =>
        Target.GetType().GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Target, new object[] { EventArgs.Empty });

    // A shown form, activated: under bare Xvfb no window manager raises Activated, so OnActivated stands in.
    static TfrmInstallationViewer Shown()
    {
        var Form = new TfrmInstallationViewer(null);
        Form.Show();
        Raise(Form, "OnActivated");
        return Form;
    }

    // Double-clicks the entry of key app, clicks Löschen and answers the message boxes in turn; gives their texts.
    static List<string> Loeschen(TfrmInstallationViewer Form, params DialogResult[] Answers)
    {
        // Selects the child whose text ends in ": app"; First throws if no such entry is listed.
        Form.RegTreeView.SelectedNode = Form.RegTreeView.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text.EndsWith(": app"));
        // The double-click comes first because it is what enables Löschen.
        Raise(Form.RegTreeView, "OnDoubleClick");
        var Texts = new List<string>();
        var Timer = new Timer { Interval = 50, Enabled = true };
        Timer.Tick += (s, e) =>
        {
            // The box is any visible open form other than the viewer.
            var Box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is TfrmInstallationViewer) && f.Visible);
            if (Box == null) return;
            Texts.Add((string)Box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box));
            // Texts.Count - 1 is this box's index, so Answers needs one DialogResult per box, in
            // order. The button is found by matching its text to that result's name, for example
            // "Yes" and then "OK".
            Box.Controls.OfType<Button>().First(b => b.Text == Answers[Texts.Count - 1].ToString()).PerformClick();
        };
        // The message boxes are modal: they have all come and gone when the click returns.
        Form.cmdLoeschen.PerformClick();
        // Stops the timer so it cannot tick into later tests.
        Timer.Stop();
        Assert.False(Form.cmdLoeschen.Enabled);
        return Texts;
    }

    [Fact]
    public void Activate_ListsEachProgramWithDisplayName_OrNoData()
    {
        // Only the key with a DisplayName appears in the tree, so "nameless" must be left out.
        Keys(("gimp", "GIMP 2.10"), ("nameless", null));
        using (var Form = Shown())
        {
            Assert.Equal(Root + Entry("GIMP 2.10", "gimp") + "]", Tree(Form.RegTreeView.Nodes));
            Assert.True(Form.cmdSpeichern.Enabled);
        }
        // When there are no subkeys, the root holds a single "Keine Daten" node.
        Keys();
        using (var Form = Shown())
            Assert.Equal(Root + "[Keine Daten für diesen Schlüssel!]]", Tree(Form.RegTreeView.Nodes));
    }

    [Fact]
    public void Zeigen_ListsAgainFresh()
    {
        Keys(("old", "Old"));
        using (var Form = Shown())
        {
            // The registry changes after the first listing, so Zeigen must drop "old" and show
            // "new".
            Keys(("new", "New"));
            Form.cmdZeigen.PerformClick();
            Assert.Equal(Root + Entry("New", "new") + "]", Tree(Form.RegTreeView.Nodes));
        }
    }

    [Fact]
    public void Speichern_WritesEveryLineToInstallationTxt()
    {
        Keys(("app", "App"));
        // Installation.txt is checked in the current directory, so that directory is set to Dir.
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Dir).FullName);
        using (var Form = Shown())
            Form.cmdSpeichern.PerformClick();
        // Each line is expected without its brackets, so this compares
        // "HKEY_LOCAL_MACHINE\...\Uninstall|Programm: App ----- Reg-Key: app".
        Assert.Equal(Root.Substring(1) + "|" + Entry("App", "app").Trim('[', ']'), string.Join("|", File.ReadAllLines(Path.Combine(Dir, "Installation.txt"))));
    }

    [Fact]
    public void DoubleClick_EnablesLoeschenOnAnEntry_NotOnTheRoot()
    {
        Keys(("app", "App"));
        using (var Form = Shown())
        {
            Form.RegTreeView.SelectedNode = Form.RegTreeView.Nodes[0].Nodes[0];
            Raise(Form.RegTreeView, "OnDoubleClick");
            Assert.True(Form.cmdLoeschen.Enabled);
            // The root node is not an entry, so a double-click on it must disable Löschen again.
            Form.RegTreeView.SelectedNode = Form.RegTreeView.Nodes[0];
            Raise(Form.RegTreeView, "OnDoubleClick");
            Assert.False(Form.cmdLoeschen.Enabled);
        }
    }

    [Fact]
    public void Loeschen_Yes_DeletesTheKeyAndListsAgain()
    {
        Keys(("app", "App"), ("keep", "Keep"));
        using (var Form = Shown())
        {
            // Index [1] is the second box, the one shown after the Yes to the confirmation.
            Assert.Equal("UninstallKey:  app wurde gelöscht!", Loeschen(Form, DialogResult.Yes, DialogResult.OK)[1]);
            Assert.Equal(new[] { "keep" }, Registry.LocalMachine.OpenSubKey(Uninstall).GetSubKeyNames());
            Assert.Equal(Root + Entry("Keep", "keep") + "]", Tree(Form.RegTreeView.Nodes));
        }
    }

    [Fact]
    public void Loeschen_NoOrAGoneKey_DeletesNothing()
    {
        Keys(("app", "App"));
        using (var Form = Shown())
        {
            Loeschen(Form, DialogResult.No);
            Assert.Equal(new[] { "app" }, Registry.LocalMachine.OpenSubKey(Uninstall).GetSubKeyNames());
            // The key is removed behind the form's back, so confirming the delete has to report an
            // error.
            Registry.LocalMachine.DeleteSubKeyTree(Uninstall + @"\app");
            Assert.StartsWith("Fehler:", Loeschen(Form, DialogResult.Yes, DialogResult.OK)[1]);
        }
    }

    [Fact]
    public void Ende_EndsTheProgram()
    {
        Keys();
        int Ticks = 0;
        // The first tick clicks Ende; a second one means the program went on, and closes it.
        var Timer = new Timer { Interval = 100, Enabled = true };
        Timer.Tick += (s, e) =>
        {
            var Form = Application.OpenForms.OfType<TfrmInstallationViewer>().First();
            if (Ticks++ == 0) Form.cmdEnde.PerformClick(); else Form.Close();
        };
        // Main blocks inside Application.Run until the form closes. A Ticks value of 1 means that
        // cmdEnde ended it, while a value of 2 means the fallback Close was needed.
        Project.Main();
        Timer.Stop();
        Assert.Equal(1, Ticks);
    }

    [Fact]
    public void MethodPropertyAccessError_IsMadeByItsConstructorsOrItsDescriptor()
    {
        var Meta = EMethodPropertyAccessError.MetaEMethodPropertyAccessError.Instance;
        var Inner = new Exception();
        // The metaclass must chain to the base error's descriptor as its parent.
        Assert.Same(EMethodPropertyError.ej.abs, Meta.FClassParent);
        Assert.IsType<EMethodPropertyAccessError>(Meta.__n44d8890f883820620ec58307());
        Assert.Equal("m", ((EMethodPropertyAccessError)Meta.__n44d8890f883820620ec58307("m")).Message);
        Assert.Same(Inner, ((EMethodPropertyAccessError)Meta.__n44d8890f883820620ec58307("m", Inner)).InnerException);
        Assert.Same(Inner, new EMethodPropertyAccessError("m", Inner).InnerException);
    }
}
