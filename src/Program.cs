using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace elriLix
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Matches other processes by the executable's file name, so a renamed copy is not
            // found.
            String processName = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);

            // Close an older instance that is still running
            if (Process.GetProcessesByName(processName).Count() > 1)
            {
                // Kills one other process with that name; the current process is left running. It
                // may have exited since the count above.
                try
                {
                    Process.GetProcessesByName(processName).Where(x => x.Id != Process.GetCurrentProcess().Id).FirstOrDefault()?.Kill();
                }
                catch (InvalidOperationException) { }
                catch (System.ComponentModel.Win32Exception) { }
            }

            Application.SetCompatibleTextRenderingDefault(false);
            frmMiniMainForm mainForm = new frmMiniMainForm();
            if (args.Length != 0)
            {
                // Token is true only when the first argument equals GetToken(0).
                mainForm.Token = VEXIQCDCLibWrapper.GetToken(0) == args[0];
            }
            Application.Run(mainForm);
        }
    }
}
