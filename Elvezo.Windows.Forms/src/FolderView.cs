/*
 * Shows drives of the chosen type as a tree whose folders load only when first expanded.
 * ResetDrives builds root nodes from Drive.GetDrives, and every node stores its full path in Tag
 * and gets one untagged placeholder child so the tree draws an expand button.
 * tvFolders_BeforeExpand swaps that placeholder for the real subfolders, each again with a
 * placeholder. SelectedPath reads the Tag of the selected node.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Elvezo.Shell;

namespace Elvezo.Windows.Forms
{
    public class FolderView : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView tvFolders;
        private System.Windows.Forms.ImageList ilFolders;

        /// <summary>
        /// Fixed drives are listed until DriveTypes is set.
        /// </summary>
        private DriveTypes _driveType = DriveTypes.Fixed;

        public FolderView()
        {
            InitializeComponent();

            ResetDrives();
        }

        public DriveTypes DriveTypes
        {
            get { return _driveType; }
            set
            {
                _driveType = value;
                // Every set rebuilds the tree, so expanded nodes and the selection are lost.
                ResetDrives();
            }
        }

        public string SelectedPath
        {
            get
            {
                // An empty string, not null, stands for no selection.
                if (tvFolders.SelectedNode == null)
                    return "";
                return (string)tvFolders.SelectedNode.Tag;
            }
        }

        private void ResetDrives()
        {
            tvFolders.Nodes.Clear();
            foreach (string drive in Drive.GetDrives(_driveType))
            {
                TreeNode node = tvFolders.Nodes.Add(drive);
                node.Tag = drive;
                // The placeholder keeps a null Tag, which is how tvFolders_BeforeExpand tells it
                // from a real folder.
                node.Nodes.Add("Loading...");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderView));
            this.tvFolders = new System.Windows.Forms.TreeView();
            this.ilFolders = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvFolders
            // 
            this.tvFolders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFolders.ImageList = ilFolders;
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.SelectedImageIndex = 1;
            this.tvFolders.Size = new System.Drawing.Size(272, 208);
            this.tvFolders.TabIndex = 0;
            this.tvFolders.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvFolders_BeforeExpand);
            // 
            // ilFolders
            // 
            this.ilFolders.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilFolders.ImageSize = new System.Drawing.Size(16, 16);
            this.ilFolders.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFolders.ImageStream")));
            this.ilFolders.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FolderView
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tvFolders});
            this.Name = "FolderView";
            this.Size = new System.Drawing.Size(272, 208);
            this.ResumeLayout(false);
        }
        #endregion

        private void tvFolders_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            string path = (string)e.Node.Tag;
            // Loads only when the sole child is the untagged placeholder; a folder with exactly
            // one real subfolder has a tagged child, so expanding again does not reload it.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                // The placeholder is removed before reading, so a drive or folder that cannot be
                // read ends up with no children.
                e.Node.Nodes.Clear();
                string[] dirs;
                try
                {
                    dirs = Directory.GetDirectories(path);
                }
                catch (IOException)
                {
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    return;
                }

                foreach (string dir in dirs)
                {
                    FileAttributes fa = File.GetAttributes(dir);
                    // System, hidden and offline folders are skipped.
                    if ((fa & (FileAttributes.System | FileAttributes.Hidden)) != 0 ||
                        (fa & (FileAttributes.Offline)) != 0)
                        continue;
                    TreeNode node = e.Node.Nodes.Add(Path.GetFileName(dir));
                    node.Tag = dir;
                    // Each child gets a placeholder even when it has no subfolders; expanding such
                    // a node then leaves it empty.
                    node.Nodes.Add("Loading...");
                }
            }
        }
    }
}
