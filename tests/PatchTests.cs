/*
 * Runs the patch program end to end. Each test builds product folders under a fresh temporary root
 * and puts a Skins/new.skin file in a Files folder beside the test assembly. It then runs the
 * program with the folder paths as arguments and checks which folders received the file. An exit
 * code of 0 means every folder was patched, and 1 means some step failed. Dispose removes the
 * temporary root and the Files folder.
 */
using System;
using System.IO;
using VELTEVAN.Patch;
using Xunit;

namespace VELTEVAN.Tests
{
    public class PatchTests : IDisposable
    {
        readonly string m_root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Its Skins/new.skin is the file the tests expect to find copied into each patched folder.
        /// </summary>
        readonly string m_files = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files");

        public PatchTests()
        {
            Directory.CreateDirectory(Path.Combine(m_files, "Skins"));
            File.WriteAllText(Path.Combine(m_files, "Skins", "new.skin"), "patched");
        }

        public void Dispose()
        {
            // Every test calls ProductFolder, which creates the root, so it exists by now.
            Directory.Delete(m_root, true);
            // MissingPatchFilesIsAnError deletes this folder itself, hence the check.
            if (Directory.Exists(m_files))
                Directory.Delete(m_files, true);
        }

        /// <summary>
        /// A folder with Skins, VBA Projects and TheRecordPlayer.exe; only a complete one also has
        /// VELTEVANGoldMain.exe, and a folder without it is left unpatched.
        /// </summary>
        string ProductFolder(string name, bool complete)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(Path.Combine(folder, "Skins"));
            Directory.CreateDirectory(Path.Combine(folder, "VBA Projects"));
            File.WriteAllText(Path.Combine(folder, "TheRecordPlayer.exe"), "");
            if (complete)
                File.WriteAllText(Path.Combine(folder, "VELTEVANGoldMain.exe"), "");
            return folder;
        }

        static int RunProgram(params string[] args)
        {
            // Calls the assembly's entry point by reflection, passing the argument array as its
            // single parameter and reading back the int exit code.
            return (int)typeof(App).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void PatchesEveryFolderWithNestedFiles()
        {
            string first = ProductFolder("first", true), second = ProductFolder("second", true);

            Assert.Equal(0, RunProgram(first, second));
            Assert.Equal("patched", File.ReadAllText(Path.Combine(first, "Skins", "new.skin")));
            Assert.Equal("patched", File.ReadAllText(Path.Combine(second, "Skins", "new.skin")));
        }

        [Fact]
        public void FolderLackingAnExpectedFileIsLeftAlone()
        {
            string complete = ProductFolder("complete", true), lacking = ProductFolder("lacking", false);

            // The lacking folder comes first, yet the complete one is still patched; only the exit
            // code reports the failure.
            Assert.Equal(1, RunProgram(lacking, complete));
            Assert.False(File.Exists(Path.Combine(lacking, "Skins", "new.skin")));
            Assert.True(File.Exists(Path.Combine(complete, "Skins", "new.skin")));
        }

        [Theory]
        [InlineData("false")]
        [InlineData("no-such-prerequisite")]
        public void FailingPrerequisitePatchesNothing(string exe)
        {
            string folder = ProductFolder("product", true);
            // The prerequisite list is static and shared by every test, so it is replaced here and
            // emptied again in the finally block.
            PatchInstallHelper.PrerequisiteExes = new[] { new PatchInstallHelper.Prerequisite { Exe = exe } };
            try
            {
                Assert.Equal(1, App.Execute(new[] { folder }));
                Assert.False(File.Exists(Path.Combine(folder, "Skins", "new.skin")));
            }
            finally
            {
                PatchInstallHelper.PrerequisiteExes = new PatchInstallHelper.Prerequisite[0];
            }
        }

        [Fact]
        public void MissingPatchFilesIsAnError()
        {
            string folder = ProductFolder("product", true);
            // Removed after the folder is built, so only the missing patch source can cause the
            // error.
            Directory.Delete(m_files, true);

            Assert.Equal(1, RunProgram(folder));
        }
    }
}
