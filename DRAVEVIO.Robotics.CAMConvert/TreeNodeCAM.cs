/*
 * Base for the add-in's browser tree nodes. Each node carries a name, an image index and a
 * context-menu popup that subclasses fill through CreatePopup, and it may hold a program group or
 * an operation that drives the path editor when the node is selected. Derived nodes override
 * Action, LostFocus and SetImageIndex. The traversal helpers walk a subtree calling those hooks
 * either on every node or only on nodes of one runtime type, and Clear recurses down the same way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Administration;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public abstract class TreeNodeCAM :TreeNode
    {
        protected CommandBarPopup _popup;
        protected NodeStatus _status;
        public ProgramGroup _ProgGoup;
        public Operation _Opera;
        /// <summary>
        /// Stores the status and lets the subclass pick ImageIndex through SetImageIndex, then
        /// copies that index to SelectedImageIndex so the icon does not change on selection. With
        /// the base no-op SetImageIndex, the constructor's image stays.
        /// </summary>
        public void SetStatus(NodeStatus status)
        {
            _status = status;
            SetImageIndex(_status);
            SelectedImageIndex = ImageIndex;
        }

        public virtual void Action(){ }
        /// <summary>
        /// Does nothing unless the path editor is active. With neither group nor operation nothing
        /// is updated; with only a group, that group's data is shown with no operation; otherwise
        /// the operation's parent group and the operation's data are used, so a node holding both
        /// ignores _ProgGoup.
        /// </summary>
        public virtual void Selection()
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                if (_ProgGoup == null && _Opera == null)
                    return;
                else if (_ProgGoup != null && _Opera == null)
                    CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Update(_ProgGoup.GetProgramGroupData(), null, false, true);
                else
                    CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Update(_Opera.Parent.GetProgramGroupData(), _Opera.theOperationData, false, true);
            } 
        }

        public virtual void Clear()
        {
            // Every child must be a TreeNodeCAM, because the foreach cast throws
            // InvalidCastException on any other TreeNode.
            foreach (TreeNodeCAM child in Nodes)
            {
                child.Clear();
            }
        }

        public virtual void LostFocus(){ }
        protected virtual void CreatePopup() { }
        protected virtual void SetImageIndex(NodeStatus status) { }

        public virtual void Popup(Point pt)
        {
            // The menu is shown only when it has at least one control, so nodes whose CreatePopup
            // added nothing show no menu.
            if (null != _popup && _popup.Controls.Count > 0)
                _popup.Show(pt.X, pt.Y);
        }

        /// <summary>
        /// Maps each status to a background colour; a value not listed leaves BackColor unchanged.
        /// </summary>
        protected void Test(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.None:
                    BackColor = Color.White;
                    break;
                case NodeStatus.OutOfTime:
                    BackColor = Color.Yellow;
                    break;
                case NodeStatus.Right:
                    BackColor = Color.Green;
                    break;
                case NodeStatus.UserEdited:
                    BackColor = Color.Blue;
                    break;
                case NodeStatus.Wrong:
                    BackColor = Color.Red;
                    break;
                case NodeStatus.Inherit:
                    BackColor = Color.Gray;
                    break;
            }
        }

        /// <summary>
        /// Every constructor sets Name and Text to the same string and uses imgindex for both
        /// icons. Each one creates _popup before calling the virtual CreatePopup last, so the
        /// override runs before the derived constructor body and must not depend on fields that
        /// body sets.
        /// </summary>
        protected TreeNodeCAM(String name, int imgindex)
        {
            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;
            _popup = new CommandBarPopup(Name, Name);
            _popup.Enabled = CommandBarPopupEnableMode.Manually;
            _popup.HelpText = @"help text";
            CreatePopup();
        }

        protected TreeNodeCAM(String name, int imgindex, ProgramGroup programGroup)
        {
            _ProgGoup = programGroup;
            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;
            _popup = new CommandBarPopup(Name, Name);
            _popup.Enabled = CommandBarPopupEnableMode.Manually;
            _popup.HelpText = @"help text";
            CreatePopup();
        }

        protected TreeNodeCAM(String name, int imgindex, Operation operation)
        {
            _Opera = operation;
            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;
            _popup = new CommandBarPopup(Name, Name);
            _popup.Enabled = CommandBarPopupEnableMode.Manually;
            _popup.HelpText = @"help text";
            CreatePopup();
        }

        protected TreeNodeCAM(String name, int imgindex, ProgramGroup programGroup, Operation operation)
        {
            _ProgGoup = programGroup;
            _Opera = operation;
            Name = name;
            Text = name;
            ImageIndex = imgindex;
            SelectedImageIndex = imgindex;
            _popup = new CommandBarPopup(Name, Name);
            _popup.Enabled = CommandBarPopupEnableMode.Manually;
            _popup.HelpText = @"help text";
            CreatePopup();
        }

        protected void AddPopupButtonFromID(String buttonId)
        {
            CommandBarButton btn = CommandBarButton.FromID(buttonId);
            _popup.Controls.Add(btn);
        }
        /// <summary>
        /// Uses the same image for the small and large icon, enables the button by default, appends
        /// it to _popup and returns it so the caller can attach ExecuteCommand.
        /// </summary>
        protected CommandBarButton AddPopupButton(String buttonId, String buttonCaption, Image buttonImg)
        {
            CommandBarButton btn = new CommandBarButton(buttonId, buttonCaption);
            btn.Image = buttonImg;
            btn.LargeImage = buttonImg;
            btn.DefaultEnabled = true;
            _popup.Controls.Add(btn);
            return btn;
        }

        protected void ClearPopup()
        {
            if (null != _popup)
                _popup.Controls.Clear();
        }

        /// <summary>
        /// Matches on the full type name, e.g. "DRAVEVIO.Robotics.CAMConvert.TreeNodeCalibPoint". A
        /// matching node gets Action and its children are not visited; a non-matching node is
        /// descended into.
        /// </summary>
        protected void TravelChildrenAction(TreeNodeCAM node, String specifiedNodeType)
        {
            if (node.GetType().ToString() == specifiedNodeType)
                node.Action();
            else
            {
                foreach (TreeNodeCAM child in node.Nodes)
                {
                    TravelChildrenAction(child, specifiedNodeType);
                }
            }
        }

        protected void TravelChildrenLostFocus(TreeNodeCAM node, String specifiedNodeType)
        {
            if (node.GetType().ToString() == specifiedNodeType)
                node.LostFocus();
            else
            {
                foreach (TreeNodeCAM child in node.Nodes)
                {
                    TravelChildrenLostFocus(child, specifiedNodeType);
                }
            }
        }

        /// <summary>
        /// Pre-order walk: the node's own Action runs before any child's.
        /// </summary>
        protected void TravelChildrenAction(TreeNodeCAM node)
        {
            node.Action();
            foreach (TreeNodeCAM child in node.Nodes)
            {
                TravelChildrenAction(child);
            }
        }

        protected void TravelChildrenLostFocus(TreeNodeCAM node)
        {
            node.LostFocus();
            foreach (TreeNodeCAM child in node.Nodes)
            {
                TravelChildrenLostFocus(child);
            }
        }

        #region IDisposable members
        private bool NodeCAM_disposed;
        /// <summary>
        /// Sets the flag through Dispose(true) and suppresses the finalizer, which would otherwise
        /// call Dispose(false).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            NodeCAM_disposed = true;
        }


        ~TreeNodeCAM()
        {
            Dispose(false);
        }
        #endregion
    }
}
