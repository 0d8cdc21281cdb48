/*
 * Exercises Paths: reads every host path so each logs on first use, prints the five guest paths on
 * one line, then raises PropertyChanged on a new instance whose handler echoes the name.
 */
using System;
using MachineManager.PathsLib;

namespace MachineManager.Example
{
    public static class Program
    {
        public static void Main()
        {
            // Each first read logs its own line, and the ones it depends on before it.
            string[] read = { Paths.ExecutablePath, Paths.ExecutableDirectory, Paths.RootFilePath, Paths.BaseDirectory,
                              Paths.TmpDirectory, Paths.VmDirectory, Paths.WallpaperDirectory, Paths.BrowsersDirectory };

            Console.WriteLine("Guest: {0} {1} {2} {3} {4}", Paths.GuestBaseDirectory, Paths.GuestSetupDirectory,
                Paths.GuestSetupExePath, Paths.GuestControlDirectory, Paths.GuestControlExePath);

            Paths paths = new Paths();
            // Attached before raising, so the event below reaches it.
            paths.PropertyChanged += (sender, e) => Console.WriteLine("PropertyChanged: {0}", e.PropertyName);
            paths.OnPropertyChanged("VmDirectory");
        }
    }
}
