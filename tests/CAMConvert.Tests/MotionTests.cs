/*
 * The rule of Process.Motion that the convert job rests on: Kin, built from the host robot as
 * TargetConfiguration builds it, gives back the joints a pose was made from, in that pose's
 * configuration, and stops a pose out of reach with its error.
 */
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

public class MotionTests
{
    [Fact]
    public void KinSolvesThePoseOfGivenJointsInTheirConfigurationAndStopsAPoseOutOfReach()
    {
        Station station = HostStation.Build(Path.Combine(Path.GetTempPath(), "MotionTests"));
        RsTask task = station.ActiveTask;
        Mechanism robot = task.Mechanism;
        RsToolData mill = task.FindDataDeclarationsByType(typeof(RsToolData)).OfType<RsToolData>().Single(t => t.Name == HostStation.MillingToolName);
        RsWorkObject wobj0 = task.FindDataDeclarationsByType(typeof(RsWorkObject)).OfType<RsWorkObject>().Single(w => w.Name == "wobj0");

        // Shoulder in front, elbow up, axis 5 negative: configuration {0, 0, 1}, cfx 1.
        double[] joints = { 0.3, -0.2, 0.4, 0.5, -0.6, 2.0 };
        robot.SetJointValues(joints, false);
        Matrix4 tcpInWobj0 = wobj0.ObjectFrame.GlobalMatrix.Inverse() * mill.Frame.GlobalMatrix;

        Kin kin = new Kin();
        kin.DefineRobotDH(robot);
        kin.SetTool(mill, robot);
        kin.SetWorkObject(wobj0, robot);
        kin.PrepareIKCalculation();

        double[] solutions;
        string msg;
        Assert.Equal(MotionErrorType.NONE, kin.GetIKSolutionInConfig(tcpInWobj0, new[] { 0, 0, 1 }, out solutions, out msg));
        double[] result = null;
        Assert.Equal(MotionErrorType.NONE, kin.GetJointsClose2Prev(solutions, new double[6], ref result, ref msg));
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(joints[i], result[i], 9);
        }
        // cf1, cf4, cf6 are the quadrants of axes 1, 4 and 6 (axis 6 at 2.0 rad lies in the second).
        Assert.Equal(new double[] { 0, 0, 1, 1 }, result.Skip(6).ToArray());

        Matrix4 far = tcpInWobj0;
        far.Translation = new Vector3(3.0, 0.0, 0.5);
        Assert.Equal(MotionErrorType.OutsideReachError, kin.GetIKSolutionInConfig(far, new[] { 0, 0, 1 }, out solutions, out msg));
        Assert.Empty(solutions);
    }
}
