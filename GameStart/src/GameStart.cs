/*
 * Checks that main.premium sits in the launcher's own folder, then starts main.exe from there; any
 * failure is shown in an error dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

internal static class GameStart
{
    [STAThread]
    private static void Main()
    {
        // The launcher's folder, not the current directory, so the launch works however the
        // launcher was started.
        string root = AppDomain.CurrentDomain.BaseDirectory;

        try
        {
            if (!File.Exists(Path.Combine(root, "main.premium")))
            {
                throw new FileNotFoundException("main.premium is missing from the client folder.");
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = Path.Combine(root, "main.exe");
            // main.exe resolves relative paths against the client folder.
            startInfo.WorkingDirectory = root;
            startInfo.UseShellExecute = false;

            Process.Start(startInfo);
        }
        catch (Exception ex)
        {
            // Shows the missing-file error and any error from Process.Start, such as main.exe
            // being absent.
            MessageBox.Show(ex.Message, "Game startup", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
