/*
 * Activates the add-in through AddInSession, which lets OnActivate be refused by the licence and
 * then runs its later steps itself, and checks the UI those steps leave behind. The add-in's tab
 * must come first and be active, with its four groups in order. Every button, including a gallery
 * popup's click button and its gallery buttons, must run the add-in's own btn_ExecuteCommand. The
 * tool window must be registered, the browser shown with content, and no error logged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using Xunit;

[Collection("Station")]
public class ActivationTests
{
    [Fact]
    public void BehindTheLicenceTheTabAndTheBrowserStandAndEveryButtonRunsTheAddInsCommand()
    {
        AddInSession session = AddInSession.Activate();

        // The licence refusal is expected: it shows that everything checked below comes from the
        // session's step-by-step activation.
        Assert.Contains(session.Messages, m => m.Text.StartsWith("Not Found license"));
        RibbonTab tab = UIEnvironment.RibbonTabs[0];
        Assert.Equal(MainClass.THIS_ADDIN_ID, tab.Id);
        Assert.Same(tab, UIEnvironment.ActiveRibbonTab);
        Assert.Equal(new[] { MainClass.RIBBONGROUP_MAINPROCESS_ID, MainClass.RIBBONGROUP_SUPPORTTOOL_ID, MainClass.RIBBONGROUP_ADDITIONALTOOL_ID, MainClass.RIBBONGROUP_GENERALHELP_ID },
            tab.Groups.Select(g => g.Id).ToArray());

        List<CommandBarButton> buttons = new List<CommandBarButton>();
        foreach (RibbonGroup group in tab.Groups)
        {
            foreach (CommandBarControl control in group.Controls)
            {
                // A popup gives its click button and its gallery's buttons. Any other control is
                // cast straight to CommandBarButton, so a control of another kind fails the test
                // with an InvalidCastException.
                CommandBarGalleryPopup popup = control as CommandBarGalleryPopup;
                if (popup == null)
                {
                    buttons.Add((CommandBarButton)control);
                    continue;
                }
                buttons.Add(popup.ClickButton);
                buttons.AddRange(popup.GalleryControls.OfType<CommandBarButton>());
            }
        }
        // The total over all four groups: adding or removing a ribbon button anywhere changes this
        // count.
        Assert.Equal(26, buttons.Count);
        // An event cannot be read from outside its class, so the backing field of the same name is
        // read by reflection. A button with no handler gives null here, and the test then fails
        // with a NullReferenceException.
        FieldInfo handlers = typeof(CommandBarButton).GetField("ExecuteCommand", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (CommandBarButton button in buttons)
        {
            ExecuteCommandEventHandler handler = (ExecuteCommandEventHandler)handlers.GetValue(button);
            // The target check requires the handler to be bound to this session's MainClass
            // instance, not to some other object with a method of that name.
            Assert.Contains(handler.GetInvocationList(), d => d.Target == session.AddIn && d.Method.Name == "btn_ExecuteCommand");
        }

        Assert.NotNull(ToolWindowManager.SearchToolWindow(MainClass.THIS_ADDIN_ID));
        Assert.Contains(UIEnvironment.Windows, w => w.Control == session.Browser);
        Assert.NotEmpty(session.Browser.Controls);
        Assert.DoesNotContain(session.Messages, m => m.Severity == LogMessageSeverity.Error);
    }
}
