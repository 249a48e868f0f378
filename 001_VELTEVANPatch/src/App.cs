using System;
using System.IO;

namespace VELTEVAN.Patch {
    /// <summary>
    /// Patches each product folder named in the arguments (none: the current folder) with the
    /// folder Files beside the program. Returns 0 when every folder was patched, else 1.
    /// </summary>
    public static class App {

        public static int Execute(string[] args)
        {
            string[] folders = args.Length > 0 ? args : new[] { Environment.CurrentDirectory };
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files");

            if (!Directory.Exists(source))
            {
                Console.Error.WriteLine("The patch files are missing: {0}", source);
                return 1;
            }

            string error = PatchInstallHelper.RunPrerequisites();
            if (error != null)
            {
                Console.Error.WriteLine(error);
                return 1;
            }

            int result = 0;
            foreach (var folder in folders)
            {
                var missing = PatchInstallHelper.FindMissing(folder);
                if (missing.Count > 0)
                {
                    Console.Error.WriteLine("{0} is not patched, it lacks: {1}", folder, string.Join(", ", missing));
                    result = 1;
                    continue;
                }

                PatchInstallHelper.CopyFiles(source, folder);
                Console.WriteLine("{0} patched", folder);
            }
            return result;
        }
    }
}
