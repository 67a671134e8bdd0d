/*
 * Shows a folder tree under a "Select folder:" label as a popup and returns the folder the user
 * confirms. The constructors that take file services pass them and the root to the tree and, when
 * given a selection, preselect that folder. When the tree raises OnEnter, its current selection is
 * copied into Selection and the popup finishes, so Selection stays null until that happens.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.IO.FileServices;
using DRAVEVIO.Robotics.Paint.TPU.Hardware;
using DRAVEVIO.Robotics.Paint.IO.FileServices;
using FileInfo = DRAVEVIO.Robotics.Paint.IO.FileServices.FileInfo;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
	/// <summary>
	/// Dialog window for selecting one directory from the ones in the tree.
	/// </summary>
	public class TpuPopupBrowseFolder : TpuPopupBase
	{
        private System.ComponentModel.IContainer components;
        private TpuLabel lblFolder;
        private TpuFolderTree tpuFolderTree;

        private FileInfo m_Selection;

        public FileInfo Selection { get { return m_Selection; } }

        ///<summary>
        ///Creates an instance of the <see cref="TpuPopupBrowseFolder"/> class.
        ///</summary>
        public TpuPopupBrowseFolder()
        {
            InitializeComponent();
            m_Selection = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TpuPopupBrowseFolder"/> class.
        /// </summary>
        public TpuPopupBrowseFolder(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices, string root) : this(fileServices, root, null)
        {
            tpuFolderTree.SetFileServices( fileServices, root);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TpuPopupBrowseFolder"/> class.
        /// </summary>
        public TpuPopupBrowseFolder(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices, string root, FileInfo selection) : this()
        {
            tpuFolderTree.SetFileServices(fileServices, root);
            // A null selection skips SetSelection and leaves the tree's own initial selection in
            // place.
            if (selection != null)
            {
                tpuFolderTree.SetSelection(selection);
            }
        }
        
        private void tpuFolderTree_OnEnter(TpuTreeView sender)
        {
            // Takes the selection from the tree that raised the event, then ends the popup, after
            // which Selection returns that value.
            m_Selection = (sender as TpuFolderTree).GetSelection();
            TpuFinishPopup();
        }
        
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFolder = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuLabel();
            this.tpuFolderTree = new DRAVEVIO.Robotics.Paint.TPU.Controls.IO.FileServices.TpuFolderTree();
            this.SuspendLayout();
            // 
            // lblFolder
            // 
            this.lblFolder.Alignment = System.Drawing.StringAlignment.Near;
            this.lblFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFolder.BackColor = System.Drawing.Color.White;
            this.lblFolder.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            this.lblFolder.DoubleBuffered = false;
            this.lblFolder.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblFolder.LineAlignment = System.Drawing.StringAlignment.Near;
            this.lblFolder.Location = new System.Drawing.Point(4, 4);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(197, 16);
            this.lblFolder.TabIndex = 0;
            this.lblFolder.Text = "Select folder:";
            this.lblFolder.Transparent = true;
            // 
            // tpuFolderTree
            // 
            this.tpuFolderTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tpuFolderTree.Border = true;
            this.tpuFolderTree.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            this.tpuFolderTree.DoubleBuffered = false;
            this.tpuFolderTree.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tpuFolderTree.Location = new System.Drawing.Point(4, 26);
            this.tpuFolderTree.Name = "tpuFolderTree";
            this.tpuFolderTree.ReadOnly = false;
            this.tpuFolderTree.Selection = null;
            this.tpuFolderTree.Size = new System.Drawing.Size(197, 151);
            this.tpuFolderTree.TabIndex = 1;
            this.tpuFolderTree.Text = "";
            this.tpuFolderTree.Transparent = false;
            this.tpuFolderTree.OnEnter += new Handler<TpuTreeView>(this.tpuFolderTree_OnEnter);
            // 
            // TpuPopupBrowseFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tpuFolderTree);
            this.Controls.Add(this.lblFolder);
            this.Name = "TpuPopupBrowseFolder";
            this.Size = new System.Drawing.Size(204, 180);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
