/*
 * Draws a simple grey tool shape as three temporary graphics in the active station: a handle, a
 * cylinder body and a cone tip, posed together. The private constructor draws all three at
 * identity, and Create then sets Matrix so every part is placed before the instance is returned.
 * Attach binds the parts to a work object, and Delete removes them.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary> Simulation tool </summary>
    public class SimTool
    {
        private SimTool()
        {
            Color cColor = Color.Gray;

            _handler = Station.ActiveStation.TemporaryGraphics.DrawCylinder(Matrix4.Identity, kRadius, -0.03, cColor);
            _cylinder = Station.ActiveStation.TemporaryGraphics.DrawCylinder(Matrix4.Identity, kRadius, -0.1, cColor);
            _cone = Station.ActiveStation.TemporaryGraphics.DrawCone(Matrix4.Identity, kRadius, kConeHeight, cColor);
        }

        public static SimTool Create(Matrix4 mat)
        {
            SimTool toolGraphic = new SimTool();
            toolGraphic.Matrix = mat;
            return toolGraphic;
        }

        /// <summary>
        /// Gets or sets the simulation tool's position.
        /// </summary>
        public Matrix4 Matrix
        {
            get
            {
                return _mat;
            }
            set
            {
                _mat = value;

                // The given frame is stored as the tool tip. The body and cone share a frame moved
                // 0.02 back along local Z. The handle sits a further 0.06 back, 0.08 in total, and
                // is turned about that frame's own Y axis through its origin.
                Matrix4 mat = value;
                mat.TranslateLocal(new Vector3(0, 0, -kConeHeight));
                _cylinder.Matrix = mat;
                _cone.Matrix = mat;
                mat.TranslateLocal(new Vector3(0, 0, -0.06));
                mat.Rotate(mat.Translation, mat.GetAxisVector(Axis.Y), 1.5707963267948966);
                _handler.Matrix = mat;
            }
        }

        /// <summary>
        /// Delete the simulation tool
        /// </summary>
        public void Delete()
        {
            // Removal from the station's temporary graphics happens only while a station is
            // active, but each graphic is deleted either way.
            if (Station.ActiveStation != null)
            {
                Station.ActiveStation.TemporaryGraphics.Remove(_handler);
                Station.ActiveStation.TemporaryGraphics.Remove(_cylinder);
                Station.ActiveStation.TemporaryGraphics.Remove(_cone);
            }
            _handler.Delete();
            _cylinder.Delete();
            _cone.Delete();
        }

        /// <summary>
        /// Attach the simulation tool 
        /// </summary>
        public void Attach(RsWorkObject workObj)
        {
            _handler.Attach(workObj);
            _cylinder.Attach(workObj);
            _cone.Attach(workObj);
        }

        private TemporaryGraphic _handler;
        private TemporaryGraphic _cylinder;
        private TemporaryGraphic _cone;
        private Matrix4 _mat;
        private const double kRadius = 0.005;
        private const double kConeHeight = 0.02;
    }
}
