using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>Reads what the default (CUPS-PDF) printer printed: the text of the PDFs that appear in ~/PDF during an action (format -bbox: each word with its place).</summary>
    static class PrintedPdf
    {
        static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        public static string[] Capture(Action print, int pages = 1, string format = "-layout")
        {
            Directory.CreateDirectory(Folder);
            Drain(); // jobs of earlier tests land before the snapshot
            var before = Directory.GetFiles(Folder, "*.pdf").ToList();
            print();
            var deadline = DateTime.Now.AddSeconds(30);
            string[] added;
            while ((added = Directory.GetFiles(Folder, "*.pdf").Except(before).ToArray()).Length < pages && DateTime.Now < deadline)
                Thread.Sleep(200);
            Drain();
            added = Directory.GetFiles(Folder, "*.pdf").Except(before).ToArray();
            return added.OrderBy(f => File.GetLastWriteTime(f)).ThenBy(f => f).Select(f => Run("pdftotext", $"{format} \"{f}\" -")).ToArray();
        }

        static void Drain()
        {
            for (var deadline = DateTime.Now.AddSeconds(30); Run("lpstat", "-o").Trim() != "" && DateTime.Now < deadline;)
                Thread.Sleep(200);
            Thread.Sleep(300); // cups-pdf finishes writing the file
        }

        static string Run(string program, string args)
        {
            var p = Process.Start(new ProcessStartInfo(program, args) { RedirectStandardOutput = true, UseShellExecute = false });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return Regex.Replace(text, "[ \t]+", " ");
        }
    }
}
