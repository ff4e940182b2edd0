// Stand-in for Borland VCL.NET's Borland.Vcl.Forms unit, on Windows Forms: only what this program calls.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Borland.Vcl.Forms
{
    public enum pl { }

    public class TForm : Form
    {
        /// <summary>
        /// The owner is ignored here, unlike VCL, where the owner frees the form along with itself.
        /// </summary>
        public TForm(Component AOwner) : this(AOwner, 0, 0) { }

        // Builds the form from its form file, embedded under the class's name, as VCL streaming does:
        // "object Name: TType" ... "end" makes a child into the form's field of that name, "Prop = value" sets it.
        public TForm(Component AOwner, int Dummy, pl Options)
        {
            Control Target = null;
            var Reader = new StreamReader(GetType().Assembly.GetManifestResourceStream(GetType().Name));
            foreach (var Line in Reader.ReadToEnd().Split('\n').Select(l => l.Trim()))
            {
                int p = Line.IndexOf(" = ");
                if (Line.StartsWith("object ") && Target == null) { Target = this; }
                else if (Line.StartsWith("object "))
                {
                    var Words = Line.Split(' ');
                    Target = (Control)Activator.CreateInstance(typeof(TForm).Assembly.GetTypes().First(t => t.Name == Words[2]));
                    GetType().GetField(Words[1].TrimEnd(':')).SetValue(this, Target);
                    Controls.Add(Target);
                }
                else if (Line == "end") { Target = this; }
                else if (p > 0)
                {
                    string Name = Line.Substring(0, p), Value = Line.Substring(p + 3).Trim('\'');
                    if (Name.StartsWith("On"))
                    {
                        var Method = GetType().GetMethod(Value);
                        // Only OnActivate and OnDblClick get their own events here, and any other
                        // On property is wired to Click, unlike VCL, which sets the event that the
                        // form file names.
                        var Event = Name == "OnActivate" ? "Activated" : Name == "OnDblClick" ? "DoubleClick" : "Click";
                        Target.GetType().GetEvent(Event).AddEventHandler(Target, new EventHandler((Sender, e) => Method.Invoke(this, new[] { Sender })));
                    }
                    else
                    {
                        var Prop = Target.GetType().GetProperty(Name == "Caption" ? "Text" : Name);
                        Prop.SetValue(Target, Convert.ChangeType(Value, Prop.PropertyType));
                    }
                }
            }
        }
    }

    public class TApplication
    {
        public void Run(TForm MainForm) { System.Windows.Forms.Application.Run(MainForm); }
        public void Terminate() { System.Windows.Forms.Application.Exit(); }
    }

    public static class Unit
    {
        public static readonly TApplication Application = new TApplication();
    }
}
