/*
 * Edits the destination half of mappings owned by the caller. Load fills a grid from
 * _mappingFolders in list order, and Save copies the grid back row by row, so _mappingFolders and
 * MappingPath must be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace vsoftware_comman_api
{
    /// <summary>
    /// Lists each source -> destination folder pair of _mappingFolders and lets the user change
    /// the destination names. Save keeps the edits in _mappingFolders, writes the pairs to
    /// MappingPath, one "source=destination" a line, and closes.
    /// </summary>
    public class FolderMappingReplace : Form
    {
        public List<MappingFolderReplace> _mappingFolders { get; set; }
        public string MappingPath { get; set; }

        public FolderMappingReplace()
        {
            InitializeComponent();
        }

        private void FolderMappingReplace_Load(object sender, EventArgs e)
        {
            foreach (MappingFolderReplace mapping in _mappingFolders)
            {
                dataGridView1.Rows.Add(mapping.source_folder, mapping.destination_folder);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits a cell still being edited, so the text typed into it is read below.
            dataGridView1.EndEdit();
            // Row i pairs with _mappingFolders[i] because Load added the rows in list order and
            // users can neither add nor delete rows.
            for (int i = 0; i < _mappingFolders.Count; i++)
            {
                // A null cell value becomes an empty string through Convert.ToString.
                _mappingFolders[i].destination_folder = Convert.ToString(dataGridView1.Rows[i].Cells[columnDestination.Index].Value);
            }
            // The file is overwritten each time; a pair with source "Inbox" and destination
            // "Work\Inbox" becomes the line "Inbox=Work\Inbox".
            File.WriteAllLines(MappingPath, _mappingFolders.Select(m => m.source_folder + "=" + m.destination_folder));
            this.Close();
        }

        #region Designer

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDestination;
        private System.Windows.Forms.Button buttonSave;

        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.columnSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDestination = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnSource,
            this.columnDestination});
            this.dataGridView1.Location = new System.Drawing.Point(6, 6);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(472, 260);
            this.dataGridView1.TabIndex = 0;
            // 
            // columnSource
            // 
            this.columnSource.HeaderText = "Source Folder";
            this.columnSource.Name = "columnSource";
            this.columnSource.ReadOnly = true;
            // 
            // columnDestination
            // 
            this.columnDestination.HeaderText = "Destination Folder";
            this.columnDestination.Name = "columnDestination";
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(362, 274);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(116, 30);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // FolderMappingReplace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 311);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.buttonSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolderMappingReplace";
            this.Text = "Rename and Mapping Folder";
            this.Load += new System.EventHandler(this.FolderMappingReplace_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
