/*
 * Launches an installed packaged app through Explorer's AppsFolder shell path when its package
 * folder exists under local app data, and otherwise opens a Store product page. A failed Explorer
 * launch is swallowed, so it also falls through to the Store page.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace QQTabletInstall
{
    class Program
    {
        static void Main(string[] args)
        {
            string strAppDataRoot = Environment.GetEnvironmentVariable("APPDATA");
            
            if (!String.IsNullOrEmpty(strAppDataRoot))
            {
                // Replaces every "Roaming" occurrence to reach the local sibling folder; a null
                // APPDATA concatenates as empty below.
                strAppDataRoot = strAppDataRoot.Replace("Roaming", "Local");
            }

            string strQQTabletRoot = strAppDataRoot + @"\Packages\903DB504.QQ_a99ra4d2cbcxa\";

            bool bStarted = false;

            if (Directory.Exists(strQQTabletRoot))
            {
                try
                {
                    Process processStarter = new Process();
                    processStarter.StartInfo.FileName = "explorer.exe";
                    processStarter.StartInfo.CreateNoWindow = true;
                    processStarter.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processStarter.StartInfo.Arguments = @"shell:AppsFolder\903DB504.QQ_a99ra4d2cbcxa!APP";

                    processStarter.Start();
                    // Set only after Start returns, so any exception leaves the fallback enabled.
                    bStarted = true;
                }
                catch (Exception) { }
            }

            if (!bStarted)
            {
                Process processLauncher = new Process();
                processLauncher.StartInfo.FileName = "iexplore.exe";
                processLauncher.StartInfo.CreateNoWindow = true;
                processLauncher.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // Unlike the Explorer launch, this Start is unguarded, so its exceptions escape
                // Main.
                processLauncher.StartInfo.Arguments = @"ms-windows-store:PDP?PFN=f14c496c-0a59-4193-91ec-66f4c4cc0368";
                processLauncher.Start();
            }

        }
    }
}
