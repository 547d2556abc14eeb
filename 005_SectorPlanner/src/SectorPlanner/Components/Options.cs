/*
 * Builds an options page with a tree of topics on the left and a panel area filling the rest,
 * showing one topic's panel at a time. Callers add nodes through Nodes and then call Realise.
 * Realise walks the tree recursively and gives each node without a Panel in its Tag a new hidden
 * panel, headed by a label with the node's text. Those panels are kept in the panels list and
 * inside containerPanel. Selecting a node hides every listed panel and shows that node's own.
 * Nodes added after Realise get no panel until Realise runs again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace SectorPlanner.Components
{
    public class Options : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TreeView optionsTreeView;
        private System.Windows.Forms.Panel containerPanel;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Every panel Realise created, in creation order; selection only switches between panels
        /// in this list.
        /// </summary>
        private ArrayList panels = null;

        public Options()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            panels = new ArrayList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.containerPanel = new System.Windows.Forms.Panel();
            this.optionsTreeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // containerPanel
            // 
            this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPanel.Location = new System.Drawing.Point(152, 0);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new System.Drawing.Size(328, 304);
            this.containerPanel.TabIndex = 1;
            // 
            // optionsTreeView
            // 
            this.optionsTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.optionsTreeView.ImageIndex = -1;
            this.optionsTreeView.Location = new System.Drawing.Point(0, 0);
            this.optionsTreeView.Name = "optionsTreeView";
            this.optionsTreeView.SelectedImageIndex = -1;
            this.optionsTreeView.Size = new System.Drawing.Size(152, 304);
            this.optionsTreeView.TabIndex = 2;
            this.optionsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.optionsTreeView_AfterSelect);
            // 
            // Options
            // 
            this.Controls.Add(this.containerPanel);
            this.Controls.Add(this.optionsTreeView);
            this.Name = "Options";
            this.Size = new System.Drawing.Size(480, 304);
            this.ResumeLayout(false);

        }
        #endregion
        public TreeNodeCollection Nodes { get { return optionsTreeView.Nodes; } }
        public ArrayList Panels { get { return panels; } }
        public TreeNode CurrentNode { get { return optionsTreeView.SelectedNode; } }
        public Panel CurrentPanel
        {
            get
            {
                return CurrentNode.Tag as Panel;
            }
        }

        public Panel GetPanelForNode(TreeNode node)
        {
            return node.Tag as Panel;
        }

        /// <summary>
        /// Adds a header label docked to the top of the panel, showing the panel's name in a bold
        /// font 1.4 times the label's default size.
        /// </summary>
        protected void AddControls(Panel p)
        {
            CoolLabel l = new CoolLabel();
            l.Text = p.Name;
            l.Left = 0;
            l.Top = 0;
            l.Width = 100;
            l.Height = 32;
            l.Dock = DockStyle.Top;
            l.RoundedType = CoolRoundedType.Outset;
            l.GradientType = CoolGradientType.Diagonal;
            l.CornerRadius = 20;
            l.Font = new Font(l.Font.FontFamily, l.Font.Size*1.4f, FontStyle.Bold);

            p.Controls.Add(l);
            l.Invalidate();
        }

        protected void Realise(TreeNodeCollection nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                Panel p = nodes[i].Tag as Panel;
                // A node whose Tag is already a Panel is kept as is and is not added to panels or
                // containerPanel here.
                if (p == null)
                {
                    p = new Panel();
                    p.Visible = false;
                    p.Dock = DockStyle.Fill;
                    p.Name = nodes[i].Text;
                    AddControls(p);
                    panels.Add(p);
                    nodes[i].Tag = p;
                    containerPanel.Controls.Add(p);
                }
                if (nodes[i].Nodes.Count > 0)
                {
                    Realise(nodes[i].Nodes);
                }
            }
        }

        private void optionsTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            TreeNode tvn = optionsTreeView.SelectedNode;
            Panel p = tvn.Tag as Panel;
            if (p != null && panels.IndexOf(p) >= 0)
            {
                // Layout is suspended so that hiding and showing the panels is laid out once.
                containerPanel.SuspendLayout();
                for (int i = 0; i < panels.Count; i++)
                {
                    (panels[i] as Panel).Visible = false;
                }
                p.Visible = true;
                containerPanel.ResumeLayout();
            }
        }

        public void Realise()
        {
            Realise(Nodes);
        }
    }
}
