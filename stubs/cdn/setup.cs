// Stand-in for the RenteRo Utility setup that the download server offers (a Windows installer).
// It installs nothing: it prints what it is and adds a line to the .log file of its own name
// beside itself, so a run shows that the program started it. Built by the Makefile with mcs.
using System;
using System.IO;

static class Setup
{
    static void Main()
    {
        string self = typeof(Setup).Assembly.Location;
        Console.WriteLine("RenteRo Utility setup stand-in: " + self);
        File.AppendAllText(Path.ChangeExtension(self, ".log"), DateTime.Now.ToString("s") + " setup ran" + Environment.NewLine);
    }
}
