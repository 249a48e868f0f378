using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace VELTEVAN.Patch {
    /// <summary>
    /// What a patch expects of a product folder, the programs it needs run first, and the copy of
    /// its own files.
    /// </summary>
    public static class PatchInstallHelper {

        /// <summary>
        /// A program run before anything is patched, with its arguments. It must exit with 0.
        /// </summary>
        public class Prerequisite {
            public string Exe { get; set; }
            public string Arguments { get; set; }
        }

        /// <summary>Files or folders that every product folder must hold.</summary>
        public static string[] ExpectedFiles = new string[0];

        /// <summary>Programs run once, in order, before any folder is patched.</summary>
        public static Prerequisite[] PrerequisiteExes = new Prerequisite[0];

        /// <summary>The expected files and folders that the folder lacks.</summary>
        public static List<string> FindMissing(string folder)
        {
            var missing = new List<string>();
            foreach (var name in ExpectedFiles)
            {
                string path = Path.Combine(folder, name);
                if (!File.Exists(path) && !Directory.Exists(path))
                    missing.Add(name);
            }
            return missing;
        }

        /// <summary>
        /// Runs each prerequisite and waits for it. Returns null when all succeeded, else the
        /// reason the first one failed.
        /// </summary>
        public static string RunPrerequisites()
        {
            foreach (var prerequisite in PrerequisiteExes)
            {
                try
                {
                    using (var process = Process.Start(new ProcessStartInfo(prerequisite.Exe, prerequisite.Arguments ?? "") { UseShellExecute = false }))
                    {
                        process.WaitForExit();
                        if (process.ExitCode != 0)
                            return string.Format("Prerequisite {0} failed with exit code {1}", prerequisite.Exe, process.ExitCode);
                    }
                }
                catch (Exception ex)
                {
                    return string.Format("Prerequisite {0} could not be run: {1}", prerequisite.Exe, ex.Message);
                }
            }
            return null;
        }

        /// <summary>Copies every file under source into target, keeping sub-folders, overwriting.</summary>
        public static void CopyFiles(string source, string target)
        {
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string destination = Path.Combine(target, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                File.Copy(file, destination, true);
            }
        }
    }
}
