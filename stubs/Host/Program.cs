// Stand-in for the host program: its start.
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.MainWindow;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RobotStudio
{
    internal static class Program
    {
        /// <summary>
        /// Builds the station (or opens the station file args[1]) and the host's UI, logs the station,
        /// loads the add-in assembly named by args[0] and opens the main window, which activates the
        /// add-ins when it shows. Closing the window closes the station.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The station is built, or opened from the station file given after the add-in, before
            // the UI, so the add-ins find it when they activate.
            string runDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CAMConvertHost");
            Station station = args.Length > 1 ? HostStation.Open(args[1], runDirectory) : HostStation.Build(runDirectory);

            AddInHost addIns = new AddInHost();
            HostUI.Build(addIns);
            HostStation.Log(station);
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
            station.Close();
            return 0;
        }
    }
}
