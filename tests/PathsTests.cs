/*
 * Tests Paths: host paths from the test host's base folder, data folders under BaseDirectory, when
 * BaseDirectory climbs out of a Debug folder, first-read logging, and PropertyChanged. Dispose,
 * which xUnit runs after each test, restores the console and has Reset blank the writable static
 * string fields by reflection, so each test resolves paths afresh.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using MachineManager.PathsLib;
using Xunit;

namespace MachineManager.Tests
{
    // Paths caches in static fields, so every test of it stays in this one class.
    public class PathsTests : IDisposable
    {
        private readonly TextWriter _console = Console.Out;

        // Sets every cached path back to string.Empty, "not yet resolved".
        private static void Reset()
        {
            // Init-only strings are left alone; only writable ones are cleared as cached paths.
            foreach (FieldInfo field in typeof(Paths).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                if (field.FieldType == typeof(string) && !field.IsInitOnly)
                    field.SetValue(null, string.Empty);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Reset();
        }

        [Fact]
        public void ExecutablePathIsTheHostsBaseFolderAndDirectoryDropsOnlyTheSeparator()
        {
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, Paths.ExecutablePath);
            // ExecutablePath keeps the trailing separator of the host base folder; the directory
            // form removes only that one character.
            Assert.Equal(Path.TrimEndingDirectorySeparator(Paths.ExecutablePath), Paths.ExecutableDirectory);
            Assert.Equal(Path.Combine(Paths.ExecutableDirectory, "root.dat"), Paths.RootFilePath);
        }

        [Fact]
        public void DataFoldersStandUnderBaseDirectory()
        {
            Assert.Equal(Path.Combine(Paths.BaseDirectory, "tmp"), Paths.TmpDirectory);
            Assert.Equal(Path.Combine(Paths.BaseDirectory, "VMs"), Paths.VmDirectory);
            Assert.Equal(Path.Combine(Paths.BaseDirectory, "Wallpapers"), Paths.WallpaperDirectory);
            Assert.Equal(Path.Combine(Paths.BaseDirectory, "Browsers"), Paths.BrowsersDirectory);
        }

        [Theory]
        [InlineData("Debug", true, true)]
        [InlineData("Debug", false, false)]
        [InlineData("Release", true, false)]
        public void BaseDirectoryMovesUpOnlyFromDebugWithRootFileTwoLevelsUp(string folder, bool rootFile, bool movesUp)
        {
            string app = Directory.CreateTempSubdirectory().FullName;
            // Builds app/bin/<folder>; root.dat, when written, sits in app, two levels above it.
            string executableDirectory = Directory.CreateDirectory(Path.Combine(app, "bin", folder)).FullName;
            if (rootFile)
                File.WriteAllText(Path.Combine(app, "root.dat"), string.Empty);
            // Planting the executable path, with a trailing separator like the real value, makes
            // BaseDirectory resolve from the temporary tree; Dispose clears it again.
            typeof(Paths).GetField("_executablePath", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, executableDirectory + Path.DirectorySeparatorChar);

            try
            {
                // For Debug with root.dat the expected base is app; Release, or no root.dat, keeps
                // the build folder.
                Assert.Equal(movesUp ? app : executableDirectory, Paths.BaseDirectory);
            }
            finally
            {
                Directory.Delete(app, true);
            }
        }

        [Fact]
        public void EachPathIsLoggedOnItsFirstReadOnly()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);

            string vms = Paths.VmDirectory;
            string first = output.ToString();
            Assert.Equal(vms, Paths.VmDirectory);

            // A second read writes nothing more, so the output is unchanged.
            Assert.Equal(first, output.ToString());
            Assert.Contains($"BaseDirectory: '{Paths.BaseDirectory}'" + Environment.NewLine, first);
            // Dependencies are logged before it, so the VmDirectory line comes last, in the form
            // Name: 'value'.
            Assert.EndsWith($"VmDirectory: '{vms}'" + Environment.NewLine, first);
        }

        [Fact]
        public void OnPropertyChangedRaisesWithSenderAndNameAndNeedsNoSubscriber()
        {
            Paths paths = new Paths();
            // Raising with no subscriber must not throw.
            paths.OnPropertyChanged("VmDirectory");

            object sender = null;
            PropertyChangedEventArgs args = null;
            paths.PropertyChanged += (s, e) => { sender = s; args = e; };
            paths.OnPropertyChanged("VmDirectory");

            Assert.Same(paths, sender);
            Assert.Equal("VmDirectory", args.PropertyName);
        }
    }
}
