/*
 * Runs the built program under mono as a child process, varying whether APPDATA is set, whether
 * the package folder exists and which executables are on PATH, then compares its exit code and
 * standard output with a single expected command line.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace QQTabletInstall.Tests
{
    public class ProgramTests
    {
        const string strApp = "explorer.exe shell:AppsFolder903DB504.QQ_a99ra4d2cbcxa!APP\n";
        const string strStore = "iexplore.exe ms-windows-store:PDP?PFN=f14c496c-0a59-4193-91ec-66f4c4cc0368\n";

        // Runs the built program with a fresh profile and only the named stand-ins on PATH.
        static Tuple<int, string> Run(bool bAppData, bool bPackage, params string[] strStubs)
        {
            // A unique folder per run keeps the runs from seeing each other's files.
            string strProfile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string strBin = Path.Combine(strProfile, "bin");
            Directory.CreateDirectory(strBin);
            foreach (string strStub in strStubs)
            {
                // Files come from the stubs folder four levels above the test output directory.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs", strStub), Path.Combine(strBin, strStub));
            }
            if (bPackage)
            {
                // This folder sits under the Local sibling of the Roaming path that is later set
                // as APPDATA.
                Directory.CreateDirectory(Path.Combine(strProfile, "AppData/Local/Packages/903DB504.QQ_a99ra4d2cbcxa"));
            }

            Process processProgram = new Process();
            processProgram.StartInfo.FileName = "/usr/bin/mono";
            processProgram.StartInfo.Arguments = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QQTabletInstall.exe");
            processProgram.StartInfo.UseShellExecute = false;
            processProgram.StartInfo.RedirectStandardOutput = true;
            processProgram.StartInfo.EnvironmentVariables["APPDATA"] = bAppData ? Path.Combine(strProfile, "AppData/Roaming") : "";
            // MONO_IOMAP set to all makes Mono tolerate Windows-style separators and letter case
            // in paths.
            processProgram.StartInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            // PATH holds only the bin folder, so only the copied executables can be found.
            processProgram.StartInfo.EnvironmentVariables["PATH"] = strBin;
            processProgram.Start();
            // Output is read to the end before waiting, so a full pipe cannot block the child.
            string strOutput = processProgram.StandardOutput.ReadToEnd();
            processProgram.WaitForExit();
            return Tuple.Create(processProgram.ExitCode, strOutput);
        }

        [Fact]
        public void InstalledAppStartsThroughExplorer()
        {
            Assert.Equal(Tuple.Create(0, strApp), Run(true, true, "explorer.exe", "iexplore.exe"));
        }

        [Fact]
        public void MissingPackageOpensStorePage()
        {
            Assert.Equal(Tuple.Create(0, strStore), Run(true, false, "explorer.exe", "iexplore.exe"));
        }

        [Fact]
        public void StorePageBranches()
        {
            // An empty APPDATA leads to the store page even when the package folder exists.
            Assert.Equal(Tuple.Create(0, strStore), Run(false, true, "explorer.exe", "iexplore.exe"));
            // Without explorer.exe on PATH, the store page is opened.
            Assert.Equal(Tuple.Create(0, strStore), Run(true, true, "iexplore.exe"));
            // With nothing on PATH, the exit code must be nonzero.
            Assert.NotEqual(0, Run(true, false).Item1);
        }
    }
}
