using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

[Collection("Station")]
public class PathEditTests
{
    /// <summary>Records what the list reports to the path editor.</summary>
    private class Recorder : ITargetsView
    {
        public readonly List<RobotTarget> Added = new List<RobotTarget>();
        public readonly List<RobotTarget> Deleted = new List<RobotTarget>();
        public void ViewDidOpen() { }
        public void ViewDidClose() { }
        public void AddPoints(List<RobotTarget> targets) { Added.AddRange(targets); }
        public void DeletePoints(List<RobotTarget> targets) { Deleted.AddRange(targets); }
        public void SetPosition(List<RobotTarget> targets) { }
        public void SelectedTargetChanged(List<RobotInstructionNode> nodes) { }
        public void GetOperationInfo(int operationId, out string name, out PathConvertSettings convertSettings, ref bool locked)
        {
            name = "Operation_" + operationId;
            convertSettings = new PathConvertSettings();
        }
        public void InstructionChanged(RobotInstructionNode node) { }
        public void JumpToTarget(RobotTarget target) { }
        public void JumpHome() { }
    }

    private static void Pump(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(5);
        }
    }

    private static void Click(object view, string handler)
    {
        view.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { null, EventArgs.Empty });
    }

    [Fact]
    public void ListKeepsRowsInStepWithThePathWhenTargetsAreCopiedAndDeleted()
    {
        HostStation.Build(Path.Combine(Path.GetTempPath(), "pathedit-" + Guid.NewGuid().ToString("N")));
        OperationData operation = new OperationData();
        operation.OperationName = "Contour";
        for (int i = 0; i < 4; i++)
        {
            Matrix4 pose = new Matrix4(new Vector3(1000, 100 * i, 500), new Vector3(0, System.Math.PI, 0));
            operation.RobotPath.Add(new RobotInstructionNode(MoveType.Linear, new RobotTarget(pose, pose, pose, new double[6], i), 100));
        }
        ProgramGroupData group = new ProgramGroupData();
        group.OperationDataList.Add(operation);

        // The list as the path editor opens it, reporting to its listener (part 001, which hands
        // the editor its program, is not built yet).
        Recorder program = new Recorder();
        UCTargetListView view = new UCTargetListView();
        view.Listener = program;
        view.Update(group, operation, true);
        DataGridView grid = view.DataGrid;
        Pump(() => grid.Rows.Count == 4);
        Func<string[]> rowNames = () => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
        Func<string[]> pathNames = () => operation.RobotPath.Select(n => n.Name).ToArray();
        Assert.Equal(pathNames(), rowNames());

        // Copy the second instruction below itself: the copy follows it in both lists and its
        // target goes to the program.
        grid.ClearSelection();
        grid.Rows[1].Selected = true;
        Click(view, "menuCopyAndAppend_Click");
        Assert.Equal(5, operation.RobotPath.Count);
        Assert.Equal(pathNames(), rowNames());
        RobotInstructionNode copy = operation.RobotPath[2];
        Assert.Equal(operation.RobotPath[1].Target1.MatInWobj0.Translation.y, copy.Target1.MatInWobj0.Translation.y, 9);
        Assert.Equal(new[] { copy.Target1 }, program.Added);

        // Delete the first and the copied instruction, confirming the question.
        grid.ClearSelection();
        grid.Rows[0].Selected = true;
        grid.Rows[2].Selected = true;
        RobotTarget first = operation.RobotPath[0].Target1;
        Timer confirm = new Timer { Interval = 50 };
        confirm.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                if (yes != null)
                {
                    confirm.Stop();
                    yes.PerformClick();
                }
            }
        };
        confirm.Start();
        Click(view, "menuDelete_Click");
        confirm.Stop();
        Assert.Equal(3, operation.RobotPath.Count);
        Assert.Equal(pathNames(), rowNames());
        Assert.DoesNotContain(copy, operation.RobotPath);
        Assert.True(new HashSet<RobotTarget>(program.Deleted).SetEquals(new[] { first, copy.Target1 }));
    }
}
