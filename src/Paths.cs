/*
 * Resolves and caches the host folders the program works in and holds fixed folder and program
 * paths inside a guest machine. Each static getter uses an empty backing string to mean "not yet
 * computed": on first read it builds the value, logs it once and stores it. The values chain from
 * the app domain's base folder: ExecutablePath feeds ExecutableDirectory, which feeds RootFilePath
 * and BaseDirectory, and BaseDirectory in turn feeds the tmp, VMs, Wallpapers and Browsers
 * folders. The static getters do not raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using MachineManager.Helpers;

namespace MachineManager.PathsLib
{
    public class Paths : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local first means a handler removed by another thread between
            // the null check and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }


        #region StaticProperties
        private static string _executablePath = string.Empty;
        public static string ExecutablePath
        {
            get
            {
                // If the computed value were itself empty, this check would pass on every read, so
                // the value would be fetched and logged again each time.
                if ( _executablePath == string.Empty )
                {
                    _executablePath = AppDomain.CurrentDomain.BaseDirectory;
                    Log.WL( "ExecutablePath: '{0}'", _executablePath );
                }

                return _executablePath;
            }
        }


        private static string _executableDirectory = string.Empty;
        public static string ExecutableDirectory
        {
            get
            {
                if ( _executableDirectory == string.Empty )
                {
                    // BaseDirectory usually ends with a separator, so this removes only that
                    // separator: "C:\app\bin\Debug\" becomes "C:\app\bin\Debug". For a root-only
                    // path GetDirectoryName returns null, which never equals the empty sentinel,
                    // so null is returned on every read without being logged.
                    _executableDirectory = Path.GetDirectoryName(ExecutablePath) ;
                    Log.WL( "ExecutableDirectory: '{0}'", _executableDirectory );
                }

                return _executableDirectory;
            }
        }


        public static string RootFileName { get; } = "root.dat";
        private static string _rootFilePath = string.Empty;
        public static string RootFilePath
        {
            get
            {
                if (_rootFilePath == string.Empty)
                {
                    // This path sits under ExecutableDirectory, not BaseDirectory, so in the Debug
                    // case it names a different file from the one BaseDirectory tests for two
                    // levels up.
                    _rootFilePath = Path.Combine( ExecutableDirectory, RootFileName );
                    Log.WL("RootFilePath: '{0}'", _rootFilePath );
                }

                return _rootFilePath;
            }
        }


        private static string _baseDirectory = string.Empty;
        public static string BaseDirectory
        {
            get
            {
                if (_baseDirectory == string.Empty)
                {
                    // The executable folder is assigned first so that every Debug test that fails
                    // leaves this default in place.
                    _baseDirectory = ExecutableDirectory;

                    // Special case to account for debug
                    DirectoryInfo dir = new DirectoryInfo(ExecutableDirectory);
                    // The base moves two levels up only when this folder is named "Debug" and
                    // the grandparent holds RootFileName. For example, "C:\app\bin\Debug" becomes
                    // "C:\app" if "C:\app\root.dat" exists. Otherwise it stays the executable
                    // folder.
                    if (dir.Name == "Debug")
                        if (dir.Parent != null)
                            if (dir.Parent.Parent != null)
                            {
                                string possible = dir.Parent.Parent.FullName;
                                // File.Exists returns false rather than throwing when the file is
                                // missing or cannot be checked, so in those cases the default
                                // stays.
                                if (File.Exists(Path.Combine(possible, RootFileName)))
                                    _baseDirectory = possible;
                            }

                    Log.WL("BaseDirectory: '{0}'", _baseDirectory );
                }

                return _baseDirectory;
            }
        }


        private static string _tmpDirectory = string.Empty;
        public static string TmpDirectory
        {
            get
            {
                if (_tmpDirectory == string.Empty)
                {
                    // Every folder derived from BaseDirectory moves with it, so in the Debug case
                    // tmp resolves to "C:\app\tmp". Path.Combine only builds the string and does
                    // not create the folder.
                    _tmpDirectory = Path.Combine(BaseDirectory, "tmp");
                    Log.WL("TmpDirectory: '{0}'", _tmpDirectory );
                }

                return _tmpDirectory;
            }
        }


        private static string _vmDirectory = string.Empty;
        public static string VmDirectory
        {
            get
            {
                if (_vmDirectory == string.Empty)
                {
                    _vmDirectory = Path.Combine(BaseDirectory, "VMs");
                    Log.WL("VmDirectory: '{0}'", _vmDirectory );
                }

                return _vmDirectory;
            }
        }


        public static string WallpaperDirectoryRelative { get; } = "Wallpapers";
        private static string _wallpaperDirectory = string.Empty;
        public static string WallpaperDirectory
        {
            get
            {
                if (_wallpaperDirectory == string.Empty)
                {
                    // WallpaperDirectoryRelative is used both for building this path and on its
                    // own, so the folder name is defined in one place.
                    _wallpaperDirectory = Path.Combine(BaseDirectory, WallpaperDirectoryRelative);
                    Log.WL("WallpaperDirectory: '{0}'", _wallpaperDirectory );
                }

                return _wallpaperDirectory;
            }
        }


        public static string BrowsersDirectoryRelative { get; } = "Browsers";
        private static string _browsersDirectory = string.Empty;
        public static string BrowsersDirectory
        {
            get
            {
                if (_browsersDirectory == string.Empty)
                {
                    _browsersDirectory = Path.Combine(BaseDirectory, BrowsersDirectoryRelative);
                    Log.WL("BrowsersDirectory: '{0}'", _browsersDirectory );
                }

                return _browsersDirectory;
            }
        }
        #endregion


        #region GuestPaths
        /// <summary>
        /// Static field initializers run in textual order, so each later guest path is built from
        /// the fields above it. Because these are public writable fields, assigning
        /// GuestBaseDirectory later leaves the paths already built from it unchanged.
        /// </summary>
        public static string GuestBaseDirectory    = @"C:\Users\Admin\Documents\Manager";
        public static string GuestSetupDirectory   = GuestBaseDirectory  + @"\MachineSetup";
        public static string GuestSetupExePath     = GuestSetupDirectory + @"\MachineSetup.exe";
        public static string GuestControlDirectory = GuestBaseDirectory  + @"\Control";
        public static string GuestControlExePath   = GuestControlDirectory + @"\Control.exe";
        #endregion
    }
}
