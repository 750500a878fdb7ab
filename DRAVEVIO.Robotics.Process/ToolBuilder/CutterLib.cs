/*
 * The cutter library: the cutters the tool builder made, kept in an XML file beside the add-in
 * and matched to the station's tool data by tool data name. A cutter's geometry is a part in the
 * station, named after its tool data and placed at that tool's centre point, mounted for the tool
 * in use. Before the station is saved the library file is written and the cutter parts are taken
 * out of the station, so they are not saved with it; after the save they are mounted again.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public class CutterLib
    {
        public const string LIBRARY_FILE_NAME = "CutterLib.xml";

        private static CutterLib _instance = new CutterLib();

        private List<Cutter> _cutters = new List<Cutter>();
        /// <summary>
        /// Tool data names whose cutter geometry OnProjectSaving took out of the station.
        /// </summary>
        private List<string> _unmountedForSave = new List<string>();

        public static CutterLib Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The library file beside the add-in's assembly; it may be set to another file.
        /// </summary>
        public string FileName { get; set; }

        public List<Cutter> Cutters
        {
            get { return _cutters; }
        }

        private CutterLib()
        {
            FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), LIBRARY_FILE_NAME);
        }

        #region Library file
        /// <summary>
        /// Reads the library from its file (none yet gives an empty library), removes cutter
        /// geometry left in the station, and mounts the geometry of the active task's tool.
        /// </summary>
        public void Load()
        {
            _cutters = new List<Cutter>();
            if (File.Exists(FileName))
            {
                using (FileStream stream = File.OpenRead(FileName))
                {
                    _cutters = (List<Cutter>)new XmlSerializer(typeof(List<Cutter>)).Deserialize(stream);
                }
            }

            RemoveAllCutterGeometry();
            Station station = Station.ActiveStation;
            if (station != null && station.ActiveTask != null && station.ActiveTask.ActiveTool != null)
            {
                MountCutterGeometry(station.ActiveTask.ActiveTool);
            }
        }

        public void Save()
        {
            using (FileStream stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(List<Cutter>)).Serialize(stream, _cutters);
            }
        }

        public void Add(Cutter cutter)
        {
            _cutters.Add(cutter);
        }

        /// <summary>
        /// Takes the cutter out of the library and its geometry out of the station.
        /// </summary>
        public void Remove(Cutter cutter)
        {
            DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
            _cutters.Remove(cutter);
        }
        #endregion

        #region Matching
        public Cutter GetCutterByToolDataName(string toolDataName)
        {
            foreach (Cutter cutter in _cutters)
            {
                if (cutter.ToolDataName == toolDataName)
                {
                    return cutter;
                }
            }
            return null;
        }

        /// <summary>
        /// The cutter made for this tool data, or null when the tool data has none.
        /// </summary>
        public Cutter GetCutterByRsTooldata(RsToolData toolData)
        {
            if (toolData == null)
            {
                return null;
            }
            return GetCutterByToolDataName(toolData.Name);
        }
        #endregion

        #region Geometry
        /// <summary>
        /// Puts the cutter of this tool data into the station as a part at the tool's centre
        /// point, replacing geometry mounted for it before; the part is loaded from a geometry
        /// file written from the cutter's shape. A tool data without cutter mounts nothing.
        /// </summary>
        public void MountCutterGeometry(RsToolData toolData)
        {
            Cutter cutter = GetCutterByRsTooldata(toolData);
            Station station = Station.ActiveStation;
            if (cutter == null || station == null)
            {
                return;
            }
            DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
            string file = Path.Combine(Path.GetTempPath(), cutter.MountInfo.ToolGcName + ".stl");
            cutter.WriteGeometryFile(file);
            Part part = Part.Load(file);
            part.Name = cutter.MountInfo.ToolGcName;
            part.Transform.GlobalMatrix = toolData.Frame.GlobalMatrix;
            station.GraphicComponents.Add(part);
        }

        /// <summary>
        /// Removes every component of the station with the given name.
        /// </summary>
        public void DeleteAllCutterGeometryOfTooLInStation(string toolGcName)
        {
            Station station = Station.ActiveStation;
            if (station == null)
            {
                return;
            }
            List<GraphicComponent> found = new List<GraphicComponent>();
            foreach (GraphicComponent component in station.GraphicComponents)
            {
                if (component.Name == toolGcName)
                {
                    found.Add(component);
                }
            }
            foreach (GraphicComponent component in found)
            {
                station.GraphicComponents.Remove(component);
            }
        }

        public void RemoveAllCutterGeometry()
        {
            foreach (Cutter cutter in _cutters)
            {
                DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
            }
        }

        private bool IsMounted(Cutter cutter)
        {
            Station station = Station.ActiveStation;
            if (station == null)
            {
                return false;
            }
            foreach (GraphicComponent component in station.GraphicComponents)
            {
                if (component.Name == cutter.MountInfo.ToolGcName)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Station saving
        /// <summary>
        /// Writes the library and takes the mounted cutter geometry out of the station before the
        /// station is written.
        /// </summary>
        public void OnProjectSaving()
        {
            Save();
            _unmountedForSave.Clear();
            foreach (Cutter cutter in _cutters)
            {
                if (IsMounted(cutter))
                {
                    _unmountedForSave.Add(cutter.ToolDataName);
                    DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
                }
            }
        }

        /// <summary>
        /// Mounts again the geometry OnProjectSaving took out, and that of the active tool, whose
        /// geometry the add-in removes itself before saving.
        /// </summary>
        public void OnProjectSaved()
        {
            Station station = Station.ActiveStation;
            if (station != null && station.ActiveTask != null)
            {
                if (station.ActiveTask.ActiveTool != null)
                {
                    _unmountedForSave.Add(station.ActiveTask.ActiveTool.Name);
                }
                foreach (RsDataDeclaration declaration in station.ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)))
                {
                    if (_unmountedForSave.Contains(declaration.Name))
                    {
                        MountCutterGeometry((RsToolData)declaration);
                    }
                }
            }
            _unmountedForSave.Clear();
        }
        #endregion
    }
}
