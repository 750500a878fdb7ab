// Stand-in for the host program: a frame carried by a part or the station; its Transform lies in
// the frame of the object that holds it.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Frame : ProjectObject
    {
        public Frame()
        {
            Transform = new Transform(this, () => Parent is GraphicComponent holder ? holder.Transform.GlobalMatrix : DRAVEVIO.Robotics.Math.Matrix4.Identity);
        }

        public Transform Transform { get; }
    }
}
