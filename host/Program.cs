// The start program: loads the first scene, then reads one command a line from standard input.
using System;
using System.IO;
using System.Text;

var output = new CollapsingWriter(Console.Out);
Console.SetOut(output);
var host = new Host();
host.Start();
string line;
while ((line = Console.ReadLine()) != null && host.Run(line)) output.Flush();
output.Flush();

/// <summary>Prints a line said again and again once, then how many times it came, as a console's Collapse does.</summary>
sealed class CollapsingWriter : TextWriter
{
    readonly TextWriter inner;
    string last;
    int repeats;
    public CollapsingWriter(TextWriter inner) { this.inner = inner; }
    public override Encoding Encoding => inner.Encoding;

    public override void WriteLine(string value)
    {
        if (value == last) { repeats++; return; }
        Flush();
        inner.WriteLine(value);
        last = value;
    }

    public override void Flush()
    {
        if (repeats > 0) { inner.WriteLine($"  (the line above {repeats} more times)"); last = null; }
        repeats = 0;
        inner.Flush();
    }
}
