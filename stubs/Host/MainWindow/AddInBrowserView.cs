// Stand-in for the host program: the add-in browser, listing the loaded add-ins and their state.
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    internal class AddInBrowserView : TreeView
    {
        private readonly AddInHost _addIns;

        public AddInBrowserView(AddInHost addIns)
        {
            _addIns = addIns;
            _addIns.StateChanged += AddIns_StateChanged;
            Fill();
        }

        protected override void Dispose(bool disposing)
        {
            _addIns.StateChanged -= AddIns_StateChanged;
            base.Dispose(disposing);
        }

        private void AddIns_StateChanged(object sender, EventArgs e)
        {
            Fill();
        }

        private void Fill()
        {
            BeginUpdate();
            Nodes.Clear();
            TreeNode root = Nodes.Add("Add-Ins");
            foreach (HostedAddInBase addIn in _addIns.AddIns)
            {
                root.Nodes.Add(addIn.GetType().FullName + (_addIns.IsActive(addIn) ? " (active)" : " (loaded)"));
            }
            if (_addIns.AddIns.Count == 0)
            {
                root.Nodes.Add("(none loaded)");
            }
            root.Expand();
            EndUpdate();
        }
    }
}
