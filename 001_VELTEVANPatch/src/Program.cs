using System;

namespace VELTEVAN.Patch {
    class Program {

        /// <summary>
        /// Patches usually "expect" certain files and folders.
        /// This allows one patch .exe to work on multiple source folders.
        /// </summary>
        static readonly string[] ExpectedFiles = new []{"VELTEVANGoldMain.exe", "TheRecordPlayer.exe", "Skins", "VBA Projects"};

        /// <summary>
        /// Many patches have pre-requisites, like Microsoft Solver,
        /// or .NET 4.5...
        /// 
        /// This keeps it simple: just try to run the specified .EXE, with
        /// the specified args, and detect success or failure.
        /// </summary>
        static readonly PatchInstallHelper.Prerequisite[] PrerequisiteExes = new PatchInstallHelper.Prerequisite[] {};

        [STAThread]
		static int Main (string[] args)
		{
            PatchInstallHelper.ExpectedFiles = ExpectedFiles;
            PatchInstallHelper.PrerequisiteExes = PrerequisiteExes;
            return App.Execute(args);
        }
	}
}
