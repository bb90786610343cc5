// Stand-in for the demo that Start Demo launches, which is outside code and not in this project.
// It opens no window: it prints the arguments it was started with and appends them as one line to
// a .log file of its own name in its current folder, so what the selector handed on can be read.
using System;
using System.IO;
using System.Reflection;

namespace Demo
{
    class Program
    {
        static void Main(string[] args)
        {
            string line = string.Join(" ", args);
            Console.WriteLine(line);
            File.AppendAllText(Assembly.GetEntryAssembly().GetName().Name + ".log", line + Environment.NewLine);
        }
    }
}
