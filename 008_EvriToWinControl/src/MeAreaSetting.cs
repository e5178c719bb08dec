/*
 * Edits a tree of areas kept in the "User" SQLite database, in an Area table whose name is
 * suffixed with the current user's UserCelId. On load the rows are read and DeviceTreeNode builds
 * the TreeView recursively from ParentID links, packing each row into its node's Tag.
 * Double-clicking a node unpacks that Tag into the edit fields and switches to update mode, while
 * the root and child buttons switch to insert mode and choose the parent. Saving runs an insert or
 * update, removing deletes a leaf area that has no customers, and both then reload the tree. The
 * ParentID and bAdd fields carry the editing state from one handler to the next.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using PrireRex.Framework;
using PrireRex.Model;

namespace EvriTo.WinControl
{
    public partial class MeAreaSetting : Form
    {
        /// <summary>
        /// Parent for the next save; -1 means top level, the same value the tree builder starts
        /// from.
        /// </summary>
        public int ParentID = -1;
        /// <summary>
        /// True makes save insert a new row; false makes it update the area whose ID is shown in
        /// lbArea. Only a double-click sets it to false.
        /// </summary>
        public bool bAdd = true;
        public MeAreaSetting()
        {
            InitializeComponent();

            this.btnSave.Click += new EventHandler(btnSave_Click);
            this.btnCanel.Click += new EventHandler(btnCanel_Click);
            this.tvArea.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvArea_NodeMouseDoubleClick);
            this.Load += new EventHandler(MeAreaSetting_Load);
            this.btnRoot.Click += new EventHandler(btnRoot_Click);
            this.btnChild.Click += new EventHandler(btnChild_Click);
            this.btnRemove.Click += new EventHandler(btnRemove_Click);
        }
       
        public void InitTreeArea()
        {
            // The table name is "Area" plus UserCelId, and save and remove build their table names
            // with the same suffix.
            DataTable dtArea = SqliteHelper.GetDBDataTable("User", "select AreaID,AreaFZR,AreaTEL,AreaName,ParentID from Area" + GlobalClass.LUserInfo.UserCelId);

            // The tree is cleared first so that a rebuild does not duplicate nodes; with no rows
            // it stays empty.
            tvArea.Nodes.Clear();

            if (dtArea != null && dtArea.Rows.Count > 0)
            {
                DeviceTreeNode(dtArea, null, -1, "全部区域");
                tvArea.SelectedNode = tvArea.Nodes[0];
                tvArea.SelectedNode.ExpandAll();
            }
        }

        /// <summary>
        /// Depth-first build: select the rows whose ParentID equals pid, add a node for each, then
        /// recurse with that row's AreaID as the new pid.
        /// </summary>
        private void DeviceTreeNode(DataTable dtArea, TreeNode pnode, int pid, String pname)
        {
            if (dtArea != null && dtArea.Rows.Count > 0)
            {
                // For example, pid 3 gives the filter "ParentID=3".
                DataRow[] drChilds = dtArea.Select("ParentID=" + pid);
                if (drChilds != null && drChilds.Length > 0)
                {
                    for (int i = 0; i < drChilds.Length; i++)
                    {
                        TreeNode node = new TreeNode();
                        node.Text = drChilds[i]["AreaName"].ToString();
                        // Name holds the AreaID as text; remove puts it into its SQL and the child
                        // button parses it as the new parent.
                        node.Name = drChilds[i]["AreaID"].ToString();
                        // Six '#'-separated fields: id, name, parent id, parent name, responsible
                        // person, phone. The double-click handler reads them by these positions,
                        // so the order must stay.
                        node.Tag = drChilds[i]["AreaID"].ToString() + "#" + drChilds[i]["AreaName"].ToString() + "#"+pid.ToString()+"#"+pname +"#"+ drChilds[i]["AreaFZR"].ToString()+"#"+drChilds[i]["AreaTEL"].ToString();

                        // Rows with pid -1 become top-level nodes; all others go under the node of
                        // their parent.
                        if (pnode != null && pid != -1)
                        {
                            pnode.Nodes.Add(node);
                        }
                        else
                        {
                            tvArea.Nodes.Add(node);
                        }

                        // The parent's name is passed down so that each child records it in its
                        // Tag.
                        DeviceTreeNode(dtArea, node, Int32.Parse(drChilds[i]["AreaID"].ToString()), drChilds[i]["AreaName"].ToString());
                    }
                }
            }
        }

       
        
        private void MeAreaSetting_Load(object sender, EventArgs e)
        {
            InitTreeArea();
        }

        void tvArea_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode node = e.Node;
            if (node != null )
            {
                if (node.Name != "-1" && node.Tag != null)
                {
                    String strData = node.Tag.ToString();
                    if (!String.IsNullOrEmpty(strData))
                    {
                        String[] strs = strData.Split('#');
                        if (strs.Length > 0)
                        {
                            // Update mode: the next save rewrites the row whose ID is put in
                            // lbArea.
                            bAdd = false;
                            lbArea.Text = strs[0];
                            tbAreaName.Text = strs[1];
                            // The parent is taken from the Tag, so an update keeps the area under
                            // the same parent unless the root or child button changes it.
                            ParentID = Int32.Parse(strs[2]);
                            lbPArea.Text = strs[3];
                            tbFZR.Text = strs[4];
                            tbFZRTel.Text = strs[5];
                        }
                    }
                }
               
            }
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            // DataChange is raised before closing so that subscribers can react.
            OnDataChange(this, new DataChangeEventArgs("1111111111111", "22222222222"));
            
            this.Close();
        }

        /// <summary>
        /// Nothing happens unless the name, person and phone fields are all non-empty after
        /// trimming.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            //全部保存
            if (!String.IsNullOrEmpty(tbFZR.Text.Trim()) && !String.IsNullOrEmpty(tbFZRTel.Text.Trim()) && !String.IsNullOrEmpty(tbAreaName.Text.Trim()))
            {
                String strSql="";
                if (bAdd)
                {
                   // Single quotes are doubled so that they do not end the SQL string literals.
                   strSql = String.Format("insert into Area" + GlobalClass.LUserInfo.UserCelId + " (AreaFZR,AreaTEL,AreaName,ParentID) values('{0}','{1}','{2}','{3}');",
                       tbFZR.Text.Replace("'", "''"), tbFZRTel.Text.Replace("'", "''"), tbAreaName.Text.Replace("'", "''"), ParentID);
                }
                else
                {
                   strSql = String.Format("update Area" + GlobalClass.LUserInfo.UserCelId + " set AreaFZR='{0}',AreaTEL='{1}',AreaName='{2}',ParentID='{3}' where AreaID={4};",
                        tbFZR.Text.Replace("'", "''"),tbFZRTel.Text.Replace("'", "''"),tbAreaName.Text.Replace("'", "''"),ParentID,lbArea.Text);
                }
                if (!String.IsNullOrEmpty(strSql))
                {
                    // The statement runs through GetDBDataTable, and the returned table is
                    // ignored.
                    SqliteHelper.GetDBDataTable("User", strSql);
                    InitTreeArea();
                    // Back to insert mode with cleared fields; ParentID and lbPArea keep their
                    // values, so consecutive adds go under the same parent.
                    bAdd = true;
                    tbAreaName.Text = "";
                    tbFZR.Text = "";
                    tbFZRTel.Text = "";
                }
            }
            
        }

        void btnRemove_Click(object sender, EventArgs e)
        {
            if (tvArea.SelectedNode != null)
            {
                TreeNode node = tvArea.SelectedNode;


                // Only a leaf node may be deleted.
                if (node.Nodes.Count > 0)
                {
                    MessageBox.Show("请先删除该区域的下级区域才能删除该区域", "区域管理");
                    return;
                }

                // Customers are found in the UserInfo table with the same suffix, by rows whose
                // AreaID matches the node.
                DataTable dt = SqliteHelper.GetDBDataTable("User", "select * from UserInfo" + GlobalClass.LUserInfo.UserCelId + "  as A where A.AreaID=" + node.Name);
              
                if(dt!=null&&dt.Rows.Count>0)
                {
                    MessageBox.Show("请先删除该区域的客户才能删除该区域", "区域管理");
                    return;
                }

                SqliteHelper.GetDBDataTable("User", "delete from Area" + GlobalClass.LUserInfo.UserCelId + " where AreaID=" + node.Name);

                InitTreeArea();
            }

           
        }

        /// <summary>
        /// The selected node becomes the parent for the next insert; the edit fields are left as
        /// they are.
        /// </summary>
        private void btnChild_Click(object sender, EventArgs e)
        {
            if (tvArea.SelectedNode != null)
            {
                bAdd = true;
                TreeNode node = tvArea.SelectedNode;
                lbPArea.Text = node.Text;
                ParentID =Int32.Parse(node.Name);
            }
           
        }

        /// <summary>
        /// Insert mode at top level.
        /// </summary>
        private void btnRoot_Click(object sender, EventArgs e)
        {
            bAdd = true;
            ParentID = -1;
            lbPArea.Text = "全部区域";
        }


        public delegate void DataChangeHandler(object sender, DataChangeEventArgs e);

        public event DataChangeHandler DataChange;
        /// <summary>
        /// Raises DataChange with this form as the sender, whatever sender is passed in; it does
        /// nothing when there are no subscribers.
        /// </summary>
        public void OnDataChange(object sender, DataChangeEventArgs args)
        {
            if (DataChange != null)
            {
                DataChange(this, args);
            }
        }
    }
}
