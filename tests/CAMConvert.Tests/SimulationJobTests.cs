using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

/// <summary>The simulation jobs run from the ribbon behind the licence.</summary>
[Collection("Station")]
public class SimulationJobTests
{
    /// <summary>A box part of the given size (mm) added to the station at a position (m).</summary>
    private static Part AddBlock(AddInSession session, string name, double size, Vector3 at)
    {
        string obj = Path.Combine(session.RunDirectory, name + ".obj");
        double h = size / 2;
        File.WriteAllText(obj, string.Format(System.Globalization.CultureInfo.InvariantCulture, "v {0} {0} {0}\nv {1} {1} {1}\n", -h, h));
        Part block = Part.Load(obj);
        block.Name = name;
        block.Transform.GlobalMatrix = new Matrix4(at);
        session.Station.GraphicComponents.Add(block);
        return block;
    }

    private static void ClickNamed(Control form, string name)
    {
        AddInSession.All(form).OfType<Button>().First(b => b.Name == name).PerformClick();
    }

    /// <summary>The text a message box shows (the framework's box keeps it in a field).</summary>
    private static string MessageText(Form box)
    {
        return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
    }

    [Fact]
    public void EditCollisionSetPutsTheRobotAgainstTheChosenPart()
    {
        AddInSession session = AddInSession.Activate();
        Mechanism robot = session.Station.ActiveTask.Mechanism;
        Part block = AddBlock(session, "Block", 100, new Vector3(1.2, 0, 0.3));

        // The user adds the robot to the first group and the block to the second, then OK.
        Queue<string> picks = new Queue<string>(new[] { robot.Name, block.Name });
        AddInSession.WhenShown(f => f is FrmEditCS || f is FrmSelectPart, f =>
        {
            if (f is FrmEditCS)
            {
                f.BeginInvoke((Action)(() =>
                {
                    ClickNamed(f, "m_btnCollisionAAdd");
                    ClickNamed(f, "m_btnCollisionBAdd");
                    AddInSession.Click(f, "OK");
                }));
            }
            else
            {
                ListBox parts = AddInSession.All(f).OfType<ListBox>().Single();
                string pick = picks.Dequeue();
                parts.SelectedIndex = parts.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == pick);
                AddInSession.Click(f, "OK");
            }
        }, () => session.Run(MainClass.BTN_EDITCOLLISIONSET_ID));

        CollisionSet set = session.Station.CollisionSets.Cast<CollisionSet>().Single(s => s.Name == "CollisionSet");
        Assert.Equal(new GraphicComponent[] { robot }, set.FirstGroup.ToArray());
        Assert.Equal(new GraphicComponent[] { block }, set.SecondGroup.ToArray());
    }

    [Fact]
    public void TargetOptimizeWithAnEmptyRobotGroupSaysSo()
    {
        AddInSession session = AddInSession.Activate();
        Assert.False(CommandBarButton.FromID(MainClass.POP_TARGETOPTIMIZE_ID).IsEnabled);

        string said = null;
        AddInSession.WhenShown(AddInSession.IsMessageBox, f =>
        {
            said = MessageText(f);
            AddInSession.Click(f, "OK");
        }, () => session.Run(MainClass.POP_TARGETOPTIMIZE_ID));

        Assert.Equal("The robot group is empty!", said);
        Assert.Null(ToolWindowManager.SearchToolWindow(MainClass.POP_TARGETOPTIMIZE_ID));
    }
}
