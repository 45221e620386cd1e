/*
 * Entry point of the Windows Forms app. It reads a license file kept beside the executable and
 * checks it. If the read fails or the license is not valid, only NoLicenseForm is shown; otherwise
 * MainForm gets the license and runs.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace com.streamchecker
{
    static class Program
    {
        private const string LICENSE_FILE = "license.xml";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            License license = null;
            try
            {
                // The file is looked up in the assembly's folder, not the working directory, so
                // starting from another folder still finds it.
                string assemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                license = new License(File.ReadAllText(Path.Combine(assemblyPath, LICENSE_FILE)));
            }
            catch (Exception e)
            {
                // A failed read is only logged and leaves license null, so the check below falls
                // through to NoLicenseForm.
                service.LogService.logError("Unable to read the license file " + LICENSE_FILE, e);
            }
            if (license == null || !license.isValid())
            {
                Application.Run(new NoLicenseForm());
                return;
            }
            MainForm mainForm = new MainForm();
            mainForm.License = license;
            Application.Run(mainForm);
        }
    }
}
