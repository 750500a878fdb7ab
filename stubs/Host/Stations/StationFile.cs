// Stand-in for the host program: the station file, in XML. It keeps the station's data that can
// change while it is open: the named values (Attributes) every object carries, the UCS, the
// tasks' tool data, work objects, robot targets and station targets, the robots' joint values
// and base frames, the parts (by geometry file) and the collision sets. Reading applies the file
// to a station built as the host builds it; a part whose geometry file is gone is left out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal static class StationFile
    {
        public static void Write(Station station, string fileName)
        {
            XElement root = new XElement("Station", new XAttribute("name", station.Name ?? ""),
                AttributesOf(station),
                new XElement("UCS", MatrixText(station.UCS.Matrix)));
            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                foreach (RsTask task in controller.Tasks)
                {
                    root.Add(TaskElement(task));
                }
            }
            foreach (GraphicComponent component in station.GraphicComponents)
            {
                Mechanism mechanism = component as Mechanism;
                Part part = component as Part;
                if (mechanism != null)
                {
                    root.Add(new XElement("Mechanism", new XAttribute("name", mechanism.Name),
                        new XAttribute("joints", Numbers(mechanism.GetJointValues())),
                        new XAttribute("base", MatrixText(mechanism.Transform.Matrix)),
                        AttributesOf(mechanism)));
                }
                else if (part != null)
                {
                    root.Add(new XElement("Part", new XAttribute("name", part.Name), new XAttribute("file", part.SourceFile),
                        new XAttribute("matrix", MatrixText(part.Transform.Matrix)),
                        AttributesOf(part),
                        part.Frames.Select(f => new XElement("Frame", new XAttribute("name", f.Name ?? ""), new XAttribute("matrix", MatrixText(f.Transform.Matrix))))));
                }
            }
            foreach (CollisionSet set in station.CollisionSets)
            {
                root.Add(new XElement("CollisionSet", new XAttribute("name", set.Name ?? ""),
                    set.FirstGroup.Select(c => new XElement("First", c.Name)),
                    set.SecondGroup.Select(c => new XElement("Second", c.Name))));
            }
            new XDocument(root).Save(fileName);
        }

        public static void Read(Station station, string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            station.Name = (string)root.Attribute("name");
            ReadAttributes(station, root);
            station.UCS.Matrix = ParseMatrix(root.Element("UCS").Value);
            foreach (XElement taskElement in root.Elements("Task"))
            {
                RsTask task = AllTasks(station).FirstOrDefault(t => t.Name == (string)taskElement.Attribute("name"));
                if (task != null)
                {
                    ReadTask(task, taskElement);
                }
            }
            foreach (XElement e in root.Elements("Mechanism"))
            {
                Mechanism mechanism = station.GraphicComponents.OfType<Mechanism>().FirstOrDefault(m => m.Name == (string)e.Attribute("name"));
                if (mechanism != null)
                {
                    mechanism.Transform.Matrix = ParseMatrix((string)e.Attribute("base"));
                    mechanism.SetJointValues(ParseNumbers((string)e.Attribute("joints")), false);
                    ReadAttributes(mechanism, e);
                }
            }
            foreach (XElement e in root.Elements("Part"))
            {
                Part part;
                try
                {
                    part = Part.Load((string)e.Attribute("file"));
                }
                catch (Exception ex)
                {
                    Logger.AddMessage(new LogMessage("Part " + (string)e.Attribute("name") + " left out: " + ex.Message, "Station", LogMessageSeverity.Warning));
                    continue;
                }
                part.Name = (string)e.Attribute("name");
                part.Transform.Matrix = ParseMatrix((string)e.Attribute("matrix"));
                ReadAttributes(part, e);
                foreach (XElement f in e.Elements("Frame"))
                {
                    Frame frame = new Frame { Name = (string)f.Attribute("name") };
                    frame.Transform.Matrix = ParseMatrix((string)f.Attribute("matrix"));
                    part.Frames.Add(frame);
                }
                station.GraphicComponents.Add(part);
            }
            foreach (XElement e in root.Elements("CollisionSet"))
            {
                CollisionSet set = new CollisionSet { Name = (string)e.Attribute("name") };
                foreach (GraphicComponent c in Components(station, e.Elements("First")))
                {
                    set.FirstGroup.Add(c);
                }
                foreach (GraphicComponent c in Components(station, e.Elements("Second")))
                {
                    set.SecondGroup.Add(c);
                }
                station.CollisionSets.Add(set);
            }
            station.IsDirty = false;
        }

        /// <summary>The station's components named by the elements; names no longer found are left out.</summary>
        private static IEnumerable<GraphicComponent> Components(Station station, IEnumerable<XElement> names)
        {
            return names.Select(n => station.GraphicComponents.FirstOrDefault(g => g.Name == n.Value)).Where(g => g != null).ToList();
        }

        private static IEnumerable<RsTask> AllTasks(Station station)
        {
            return station.Irc5Controllers.SelectMany(c => c.Tasks);
        }

        private static XElement TaskElement(RsTask task)
        {
            XElement e = new XElement("Task", new XAttribute("name", task.Name),
                new XAttribute("entryPoint", task.EntryPoint ?? ""),
                new XAttribute("activeTool", task.ActiveTool == null ? "" : task.ActiveTool.Name),
                new XAttribute("activeWorkObject", task.ActiveWorkObject == null ? "" : task.ActiveWorkObject.Name),
                AttributesOf(task));
            foreach (RsDataDeclaration declaration in task.DataDeclarations)
            {
                RsToolData tool = declaration as RsToolData;
                RsWorkObject wobj = declaration as RsWorkObject;
                RsRobTarget robTarget = declaration as RsRobTarget;
                if (tool != null)
                {
                    e.Add(new XElement("ToolData", new XAttribute("name", tool.Name), new XAttribute("robotHold", tool.RobotHold),
                        new XAttribute("frame", MatrixText(tool.Frame.Matrix)),
                        new XAttribute("mass", Number(tool.LoadData.Mass)),
                        new XAttribute("cog", Numbers(tool.LoadData.Cog.x, tool.LoadData.Cog.y, tool.LoadData.Cog.z)),
                        new XAttribute("aom", Numbers(tool.LoadData.Aom.q1, tool.LoadData.Aom.q2, tool.LoadData.Aom.q3, tool.LoadData.Aom.q4)),
                        new XAttribute("inertia", Numbers(tool.LoadData.Inertia.x, tool.LoadData.Inertia.y, tool.LoadData.Inertia.z)),
                        AttributesOf(tool)));
                }
                else if (wobj != null)
                {
                    e.Add(new XElement("WorkObject", new XAttribute("name", wobj.Name), new XAttribute("robotHold", wobj.RobotHold),
                        new XAttribute("userFrameProgrammed", wobj.UserFrameProgrammed),
                        wobj.UserFrameMechanicalUnit == null ? null : new XAttribute("userFrameMechanicalUnit", wobj.UserFrameMechanicalUnit),
                        new XAttribute("userFrame", MatrixText(wobj.UserFrame.Matrix)),
                        new XAttribute("objectFrame", MatrixText(wobj.ObjectFrame.Matrix)),
                        AttributesOf(wobj)));
                }
                else if (robTarget != null)
                {
                    ExternalAxisValues eax = robTarget.ExternalAxes;
                    e.Add(new XElement("RobTarget", new XAttribute("name", robTarget.Name),
                        new XAttribute("frame", MatrixText(robTarget.Frame.Matrix)),
                        new XAttribute("externalAxes", Numbers(eax.Eax_a, eax.Eax_b, eax.Eax_c, eax.Eax_d, eax.Eax_e, eax.Eax_f)),
                        AttributesOf(robTarget)));
                }
            }
            foreach (RsTarget target in task.Targets)
            {
                e.Add(new XElement("Target", new XAttribute("name", target.Name), new XAttribute("robTarget", target.RobTarget.Name),
                    new XAttribute("workObject", target.WorkObject == null ? "" : target.WorkObject.Name),
                    new XAttribute("visible", target.Visible), new XAttribute("showName", target.ShowName),
                    AttributesOf(target)));
            }
            return e;
        }

        /// <summary>Replaces the task's declarations and targets by the saved ones.</summary>
        private static void ReadTask(RsTask task, XElement e)
        {
            task.EntryPoint = (string)e.Attribute("entryPoint");
            ReadAttributes(task, e);
            task.Targets.Reset();
            task.DataDeclarations.Reset();
            foreach (XElement d in e.Elements())
            {
                if (d.Name == "ToolData")
                {
                    RsToolData tool = new RsToolData { Name = (string)d.Attribute("name"), RobotHold = (bool)d.Attribute("robotHold") };
                    tool.Frame.Matrix = ParseMatrix((string)d.Attribute("frame"));
                    double[] cog = ParseNumbers((string)d.Attribute("cog"));
                    double[] aom = ParseNumbers((string)d.Attribute("aom"));
                    double[] inertia = ParseNumbers((string)d.Attribute("inertia"));
                    tool.LoadData.Mass = ParseNumbers((string)d.Attribute("mass"))[0];
                    tool.LoadData.Cog = new Vector3(cog[0], cog[1], cog[2]);
                    tool.LoadData.Aom = new Quaternion { q1 = aom[0], q2 = aom[1], q3 = aom[2], q4 = aom[3] };
                    tool.LoadData.Inertia = new Vector3(inertia[0], inertia[1], inertia[2]);
                    ReadAttributes(tool, d);
                    task.DataDeclarations.Add(tool);
                }
                else if (d.Name == "WorkObject")
                {
                    RsWorkObject wobj = new RsWorkObject
                    {
                        Name = (string)d.Attribute("name"),
                        RobotHold = (bool)d.Attribute("robotHold"),
                        UserFrameProgrammed = (bool)d.Attribute("userFrameProgrammed"),
                        UserFrameMechanicalUnit = (string)d.Attribute("userFrameMechanicalUnit")
                    };
                    wobj.UserFrame.Matrix = ParseMatrix((string)d.Attribute("userFrame"));
                    wobj.ObjectFrame.Matrix = ParseMatrix((string)d.Attribute("objectFrame"));
                    ReadAttributes(wobj, d);
                    task.DataDeclarations.Add(wobj);
                }
                else if (d.Name == "RobTarget")
                {
                    RsRobTarget robTarget = new RsRobTarget { Name = (string)d.Attribute("name") };
                    robTarget.Frame.Matrix = ParseMatrix((string)d.Attribute("frame"));
                    double[] eax = ParseNumbers((string)d.Attribute("externalAxes"));
                    robTarget.SetExternalAxes(new ExternalAxisValues { Eax_a = eax[0], Eax_b = eax[1], Eax_c = eax[2], Eax_d = eax[3], Eax_e = eax[4], Eax_f = eax[5] }, false);
                    ReadAttributes(robTarget, d);
                    task.DataDeclarations.Add(robTarget);
                }
            }
            foreach (XElement t in e.Elements("Target"))
            {
                RsRobTarget robTarget = task.DataDeclarations.OfType<RsRobTarget>().First(r => r.Name == (string)t.Attribute("robTarget"));
                RsWorkObject wobj = task.DataDeclarations.OfType<RsWorkObject>().FirstOrDefault(w => w.Name == (string)t.Attribute("workObject"));
                RsTarget target = new RsTarget(wobj, robTarget)
                {
                    Name = (string)t.Attribute("name"),
                    Visible = (bool)t.Attribute("visible"),
                    ShowName = (bool)t.Attribute("showName")
                };
                ReadAttributes(target, t);
                task.Targets.Add(target);
            }
            task.ActiveTool = task.DataDeclarations.OfType<RsToolData>().FirstOrDefault(x => x.Name == (string)e.Attribute("activeTool"));
            task.ActiveWorkObject = task.DataDeclarations.OfType<RsWorkObject>().FirstOrDefault(x => x.Name == (string)e.Attribute("activeWorkObject"));
        }

        private static XElement AttributesOf(ProjectObject o)
        {
            return new XElement("Attributes", o.Attributes.Select(a => new XElement("Attribute", new XAttribute("key", a.Key), new XAttribute("value", a.Value ?? ""))));
        }

        private static void ReadAttributes(ProjectObject o, XElement e)
        {
            o.Attributes.Clear();
            XElement attributes = e.Element("Attributes");
            if (attributes == null)
            {
                return;
            }
            foreach (XElement a in attributes.Elements("Attribute"))
            {
                o.Attributes[(string)a.Attribute("key")] = (string)a.Attribute("value");
            }
        }

        private static string Number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Numbers(params double[] values)
        {
            return string.Join(" ", values.Select(Number));
        }

        private static double[] ParseNumbers(string text)
        {
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>The x, y, z and t columns, three numbers each.</summary>
        private static string MatrixText(Matrix4 m)
        {
            return Numbers(m.x.x, m.x.y, m.x.z, m.y.x, m.y.y, m.y.z, m.z.x, m.z.y, m.z.z, m.t.x, m.t.y, m.t.z);
        }

        private static Matrix4 ParseMatrix(string text)
        {
            double[] v = ParseNumbers(text);
            return new Matrix4(new Vector4(v[0], v[1], v[2], 0), new Vector4(v[3], v[4], v[5], 0), new Vector4(v[6], v[7], v[8], 0), new Vector4(v[9], v[10], v[11], 1));
        }
    }
}
