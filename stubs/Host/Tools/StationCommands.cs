// Stand-in for the host program: the host's own commands on the station that the add-in runs by
// id: "FileSave" saves the station to its file, "FileImportGeometry" asks for a geometry file and
// adds it to the station as a part; the group also holds the Set Position tool.
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RobotStudio.Tools
{
    internal static class StationCommands
    {
        public const string FileSaveId = "FileSave";
        public const string FileImportGeometryId = "FileImportGeometry";

        /// <summary>Asks for the geometry file to import; null when the user cancels. Tests may replace it.</summary>
        internal static Func<string> AskGeometryFile = () => AskFile(new OpenFileDialog { Title = "Import Geometry", Filter = "Geometry (*.stl;*.obj)|*.stl;*.obj|All files (*.*)|*.*" });

        /// <summary>Asks where to save a station that has no file yet; null when the user cancels.</summary>
        internal static Func<string> AskStationFile = () => AskFile(new SaveFileDialog { Title = "Save Station", Filter = "Station (*.xml)|*.xml" });

        /// <summary>A "Station" group with the Save, Import Geometry and Set Position buttons.</summary>
        public static RibbonGroup CreateGroup()
        {
            RibbonGroup group = new RibbonGroup("Station", "Station");
            CommandBarButton save = new CommandBarButton(FileSaveId, "Save Station");
            save.HelpText = "Saves the station, with the add-ins' data, to its file.";
            save.ExecuteCommand += delegate { Save(); };
            CommandBarButton import = new CommandBarButton(FileImportGeometryId, "Import Geometry");
            import.HelpText = "Adds a part to the station from an STL or OBJ file (millimetres).";
            import.ExecuteCommand += delegate { ImportGeometry(); };
            group.Controls.Add(save);
            group.Controls.Add(import);
            group.Controls.Add(SetPositionTool.CreateButton());
            return group;
        }

        /// <summary>Saves the active project: Saving, the file written, then Saved.</summary>
        internal static void Save()
        {
            Stations.Project project = Stations.Project.ActiveProject;
            if (project == null)
            {
                Logger.AddMessage(new LogMessage("No station to save", "Station", LogMessageSeverity.Warning));
                return;
            }
            string fileName = project.FileName ?? AskStationFile();
            if (fileName == null)
            {
                return;
            }
            try
            {
                project.Save(fileName);
                Logger.AddMessage(new LogMessage("Station saved to " + fileName, "Station", LogMessageSeverity.Information));
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage("Saving the station failed: " + ex.Message, "Station", LogMessageSeverity.Error));
            }
        }

        /// <summary>Loads the chosen file as a part under a name not yet used, adds it to the station and selects it.</summary>
        internal static void ImportGeometry()
        {
            Station station = Station.ActiveStation;
            if (station == null)
            {
                Logger.AddMessage(new LogMessage("No station to import into", "Station", LogMessageSeverity.Warning));
                return;
            }
            string fileName = AskGeometryFile();
            if (fileName == null)
            {
                return;
            }
            try
            {
                Part part = Part.Load(fileName);
                string name = part.Name;
                for (int i = 2; NameTaken(station, name); i++)
                {
                    name = part.Name + "_" + i;
                }
                part.Name = name;
                station.GraphicComponents.Add(part);
                Selection.SelectedObjects.Clear();
                Selection.SelectedObjects.Add(part);
                Logger.AddMessage(new LogMessage("Imported " + Path.GetFileName(fileName) + " as part " + part.Name, "Station", LogMessageSeverity.Information));
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage("Import of " + Path.GetFileName(fileName) + " failed: " + ex.Message, "Station", LogMessageSeverity.Error));
            }
        }

        private static bool NameTaken(Station station, string name)
        {
            foreach (GraphicComponent component in station.GraphicComponents)
            {
                if (component.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        private static string AskFile(FileDialog dialog)
        {
            using (dialog)
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
