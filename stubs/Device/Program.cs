// The device's command line: `mono Device.exe [--data DIR] [--fresh]`, then one command a line on standard input.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace RenreTix.Device
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = "device-data";
            bool fresh = false;
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--fresh") fresh = true;
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else { Console.Error.WriteLine("usage: Device.exe [--data DIR] [--fresh]"); return 2; }
            data = Path.GetFullPath(data).TrimEnd('/');
            // Mono reads the Personal folder (the app's DATA/files) from HOME once, at process start.
            var home = Path.Combine(data, "files");
            if (Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd('/') != home && Environment.GetEnvironmentVariable("HOME") != home)
            {
                var self = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                    string.Join(" ", new[] { typeof(Program).Assembly.Location }.Concat(args).Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
                { UseShellExecute = false };
                self.EnvironmentVariables["HOME"] = home;
                var child = Process.Start(self);
                child.WaitForExit();
                return child.ExitCode;
            }
            if (fresh && Directory.Exists(data)) Directory.Delete(data, true);
            var phone = new Phone();
            phone.Start(data);
            Console.Write(phone.Run("show"));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                Console.Write(phone.Run(line));
            Environment.Exit(0);
            return 0;
        }
    }
}
