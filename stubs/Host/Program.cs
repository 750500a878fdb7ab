// Stand-in for the host program: its start.
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.MainWindow;

namespace DRAVEVIO.Robotics.RobotStudio
{
    internal static class Program
    {
        /// <summary>
        /// Builds the station and the host's UI, loads the add-in assembly named by args[0] and
        /// opens the main window, which activates the add-ins when it shows.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // TODO(hoststation): HostStation.Build(runDirectory) is called here once it has landed.

            AddInHost addIns = new AddInHost();
            HostUI.Build(addIns);
            MainForm window = new MainForm(addIns);
            if (args.Length > 0)
            {
                addIns.Load(args[0]);
            }
            else
            {
                Logger.AddMessage(new LogMessage("No add-in assembly given", "Add-Ins", LogMessageSeverity.Warning));
            }
            Application.Run(window);
            return 0;
        }
    }
}
