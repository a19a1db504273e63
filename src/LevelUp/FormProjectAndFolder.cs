/*
 * Runs a dialog that logs in through the Glue API, lists the account's projects, shows the chosen
 * project's folder tree and lets the user assign folders to 2D, 3D and merged roles. Once the form
 * is shown it tries a silent login and falls back to a login dialog; either success leads to
 * LoadProjectList. Choosing a project fetches its folders into the tree. A right click records the
 * node and picks a context menu, and a menu item copies that node's folder into one role. The
 * caller reads the names and ids from the properties after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using Talnelia.Utils;


namespace Talnelia.Revit.LevelUp
{
  public class FormProjectAndFolder : Form
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// 
    /// <param name="glueApiObject">The API object used for login and reads.</param>
    /// <param name="projectName">The preselected project name, if necessary.</param>
    /// <param name="folderMerged">The selected merged folder name, if necessary.</param>
    /// <param name="folder2DName">The selected 2D folder name, if necessary.</param>
    /// <param name="folder3DName">The selected 3D folder name, if necessary.</param>
    /// 
    public FormProjectAndFolder( GlueApiCall glueApiObject,
      string projectName,
      string folderMerged,
      string folder2DName,
      string folder3DName )
    {
      // Must be false before any load: LoadProjectList reads this flag to decide whether to wipe
      // the names passed to the constructor.
      m_reLogin = false;
      InitializeComponent();

      // Only the names are preset; the matching ids stay empty until the user picks folders in the
      // tree, so ProjectId and the folder ids can be empty while these labels show text.
      textBox_Project.Text = projectName;
      textBox_Folder_Merged.Text = folderMerged;
      textBox_Folder2D.Text = folder2DName;
      textBox_Folder3D.Text = folder3DName;

      m_glueApi = glueApiObject;

      // Login and network reads wait for the Shown event, so they run after the form is first
      // displayed and not in the constructor.
      Shown += new EventHandler( this.FormProjectAndFolder_Shown );
     
      // Runs after InitializeComponent, so it replaces the icon the designer code loads from
      // resources.
      using ( System.IO.Stream iconStream = TheApp.GetEmbeddedStream( Ce.kAstraIco ) )
        Icon = new System.Drawing.Icon( iconStream );
    }

    /// <summary>
    /// Get ProjectName
    /// </summary>
    /// 
    public string ProjectName
    {
      get => textBox_Project.Text;
    }

    /// <summary>
    /// Get FolderName2D
    /// </summary>
    /// 
    public string FolderName2D
    {
      get => textBox_Folder2D.Text;
    }

    /// <summary>
    /// Get FolderName3D
    /// </summary>
    /// 
    public string FolderName3D
    {
      get => textBox_Folder3D.Text;
    }

    /// <summary>
    /// Get FolderNameMerged
    /// </summary>
    /// 
    public string FolderNameMerged
    {
      get => textBox_Folder_Merged.Text;
    }

    /// <summary>
    /// Get ProjectId
    /// </summary>
    /// 
    public string ProjectId
    {
      // Empty until a project is selected in the list, even if a project name was passed to the
      // constructor.
      get => m_projectId;
    }

    /// <summary>
    /// Get FolderId2D
    /// </summary>
    /// 
    public string FolderId2D
    {
      get => m_folderId2D;
    }

    /// <summary>
    /// Get FolderId3D
    /// </summary>
    /// 
    public string FolderId3D
    {
      get => m_folderId3D;
    }

    /// <summary>
    /// Get FolderIdMerged
    /// </summary>
    /// 
    public string FolderIdMerged
    {
      get => m_folderIdMerged;
    }

    /// <summary>
    /// Get FolderNodes
    /// </summary>
    /// 
    public glue_folder_node[] FolderNodes
    {
      // Null until a project is selected, and also null when ReadOneProject returns null.
      get => m_folderNodes;
    }

    /// <summary>
    /// Get ReLogin
    /// </summary>
    /// 
    public bool ReLogin
    {
      // True once the login dialog has returned OK during this form's lifetime, whether it opened
      // at startup or from the log in button.
      get => m_reLogin;
    }

    private void FormProjectAndFolder_Shown( object sender,
      EventArgs e )
    {
      string userId = "";
      string companyId = "";

      // On success TryLogin fills userId and companyId through the ref parameters.
      if ( m_glueApi.TryLogin( ref userId, ref companyId ) == true ) // logged in
      {
        textbox_Login.Text = userId;
        textBox_Company.Text = companyId;

        LoadProjectList();
      }
      else // failed to log in
      {
        ShowLoginForm();
      }
    }

    /// <summary>
    /// If the dialog is cancelled nothing changes: after a failed startup login the project list
    /// stays empty until the user logs in with the button.
    /// </summary>
    private void ShowLoginForm()
    {
      FormLogin loginForm = new FormLogin( m_glueApi );

      loginForm.StartPosition = FormStartPosition.CenterParent;

      if ( loginForm.ShowDialog() == DialogResult.OK )
      {
        m_reLogin = true; // we logged in

        textbox_Login.Text = loginForm.UserId;
        textBox_Company.Text = loginForm.CompanyId;

        LoadProjectList();
      }
      // A form shown with ShowDialog is not disposed on close, so it is released here.
      loginForm.Dispose();
    }

    private void LoadProjectList()
    {
      // Once any dialog login has succeeded, this clears every later load. That includes the first
      // load after a failed silent login, so names passed to the constructor are blanked in that
      // case.
      if ( m_reLogin == true ) // clear selections from prior login
      {
        textBox_Project.Text = "";
        textBox_Folder2D.Text = "";
        textBox_Folder3D.Text = "";
        textBox_Folder_Merged.Text = "";

        m_projectId = "";
        m_folderId2D = "";
        m_folderId3D = "";
        m_folderIdMerged = "";
      }

      // ListView.Clear removes the columns as well as the items, which is why the columns are
      // added again below on each load.
      listView_Project_List.Clear();
      treeView.Nodes.Clear();

      List<project_info_response_v1> srProjects = null;

      // One call fetches the first page, asking for 25 items; no further pages are requested.
      string pageState = ""; // paging state is reset
      ushort pageSize = 25; // 25 items per read

      // If the call fails or returns nothing, no columns are added and the list stays blank.
      if ( m_glueApi.GetProjectList( pageState, pageSize, out srProjects ) == true && 
        srProjects != null && srProjects.Count > 0 ) // got projects
      {
        listView_Project_List.Columns.Add( "Project Name", 300 );
        listView_Project_List.Columns.Add( "Created", 200 );
        // Items only fill two columns; the project id is not shown as text but stored in the Tag
        // of the created-date subitem.
        listView_Project_List.Columns.Add( "Project Id", 350 );

        foreach ( project_info_response_v1 project in srProjects )
        {
          // Project names arrive URL-encoded and are decoded only for display.
          ListViewItem item1 = new ListViewItem( HttpUtility.UrlDecode( project.project_name ) );

          ListViewItem.ListViewSubItem subitem1 = new ListViewItem.ListViewSubItem(
            item1, project.created_date );

          subitem1.Tag = project.project_id;

          item1.SubItems.Add( subitem1 );

          listView_Project_List.Items.Add( item1 );
        }
      }
    }

    private void listView_Project_List_SelectedIndexChanged( object sender,
      EventArgs e )
    {
    }

    private void listView_Project_List_ItemSelectionChanged( object sender,
      ListViewItemSelectionChangedEventArgs e )
    {
      // ItemSelectionChanged also fires when an item is deselected; only selection does any work.
      if ( e.IsSelected == true )
      {
        ListViewItem.ListViewSubItem subItem1 = listView_Project_List.Items[
          e.ItemIndex].SubItems[1];

        // Index 1 is the created-date subitem whose Tag LoadProjectList set to the project id;
        // index 0 is the item's own text.
        m_projectId = subItem1.Tag.ToString();

        // Each selection makes a fresh API read of the project's folder tree.
        m_folderNodes = m_glueApi.ReadOneProject(
          m_projectId );

        textBox_Project.Text = listView_Project_List.Items[
          e.ItemIndex].SubItems[0].Text;

        treeView.Nodes.Clear();

        if ( m_folderNodes != null )
        {
          LoadFolderTree( m_folderNodes );
        }
      }
    }

    /// <summary>
    /// Load folders into tree view to be displayed.
    /// </summary>
    /// 
    /// <param name="folders">the folders to be converted</param>
    /// <param name="parentNode">used for recursion, indicates root folder</param>
    /// 
    private void LoadFolderTree( glue_folder_node[] folders,
      TreeNode parentNode = null )
    {
      // Only nodes whose type equals Cf.k3DFolder are added, and recursion happens only under
      // added nodes, so a skipped node drops its whole subtree.
      foreach ( glue_folder_node item in folders )
      {
        if ( item.type == Cf.k3DFolder )
        {
          TreeNode node = null;

          if ( parentNode != null )
          {
            node = parentNode.Nodes.Add( item.object_id,
              HttpUtility.UrlDecode( item.name ), 0, 0 );
          }
          else
          {
            node = treeView.Nodes.Add( item.object_id, HttpUtility.UrlDecode( item.name ), 0, 0 );
          }

          // Tag layout read by ReadNodeTag and AfterSelect: [0] folder type, [1] object id, [4] name
          // still URL-encoded, which is decoded when read.
          node.Tag = $"{Cf.k3DFolder};{item.object_id};{item.version_id};{item.version};{item.name}";

          // Children are attached under the node just created, rebuilding the API's nesting in the
          // tree.
          if ( item.folder_contents != null )
          {
            LoadFolderTree( item.folder_contents, node );
          }
        }
      }
    }

    /// <summary>
    /// Parses the same tag layout as ReadNodeTag; the menu handlers re-read m_SelectedNode anyway,
    /// so the clicked node decides what gets stored.
    /// </summary>
    private void treeView_AfterSelect( object sender,
      TreeViewEventArgs e )
    {
      string[] nodeTag = e.Node.Tag.ToString().Split( ';' );

      if ( nodeTag[0] == Cf.k3DFolder )
      {
        m_parentFolderId = nodeTag[1]; // file_id
        m_parentFolderName = HttpUtility.UrlDecode( nodeTag[4] ); // name
      }
    }

    private void button_login_Click( object sender,
      EventArgs e )
    {
      ShowLoginForm();
    }

    private void ReservedHandler1( object sender,
      EventArgs e )
    {
      // reserved
    }

    private void ReservedHandler2( object sender,
      EventArgs e )
    {
      // reserved
    }

    private void treeView_MouseClick( object sender,
      MouseEventArgs e )
    {
    }

    /// <summary>
    /// Compares decoded display text up the parent chain, starting with the node itself. Example:
    /// leaf A under B under a folder titled Cf.kProjectFilesFolder returns true at the third step.
    /// </summary>
    private bool IsInProjectFilesFolder( TreeNode node )
    {
      if ( node.Text == Cf.kProjectFilesFolder )
        return true;
      else
      {
        if ( node.Parent != null )
        {
          return IsInProjectFilesFolder( node.Parent );
        }
        else
          return false;
      }
    }

    /// <summary>
    /// If m_SelectedNode is null or its tag type does not match, ReadNodeTag changes nothing and
    /// the last values read are copied here.
    /// </summary>
    private void set2DToolStripMenuItem_Click( object sender,
      EventArgs e )
    {
      ReadNodeTag( m_SelectedNode );

      textBox_Folder2D.Text = m_parentFolderName;
      m_folderId2D = m_parentFolderId;
    }

    private void set3DToolStripMenuItem_Click( object sender,
      EventArgs e )
    {
      ReadNodeTag( m_SelectedNode );

      textBox_Folder3D.Text = m_parentFolderName;
      m_folderId3D = m_parentFolderId;
    }

    /// <summary>
    /// Any mouse button records the node; only a right click changes the menu. A leaf inside the
    /// project-files subtree gets the merge menu, another leaf the 2D/3D menu, and a node with
    /// children gets none.
    /// </summary>
    private void treeView_NodeMouseClick( object sender,
      TreeNodeMouseClickEventArgs e )
    {
      m_SelectedNode = e.Node;

      if ( e.Button == MouseButtons.Right )
      {
        if ( IsLeaf( m_SelectedNode ) ) // is leaf
        {
          if ( IsInProjectFilesFolder( m_SelectedNode ) )
            treeView.ContextMenuStrip = contextMenuStripMerged;
          else
            treeView.ContextMenuStrip = contextMenuStrip2D;
        }
        else
        {
          treeView.ContextMenuStrip = null;
        }
      }
    }

    /// <summary>
    /// A node counts as a leaf when it has no loaded children; a folder whose children were all
    /// skipped by LoadFolderTree also counts. Null returns false.
    /// </summary>
    private bool IsLeaf( TreeNode node )
    {
      if ( node != null )
      {
        if ( node.Nodes == null ||
          node.Nodes.Count == 0 )
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Writes the shared m_parentFolderId and m_parentFolderName that the three menu handlers copy
    /// right after calling this.
    /// </summary>
    private void ReadNodeTag( TreeNode node )
    {
      if ( node != null && node.Tag != null )
      {
        string[] nodeTag = node.Tag.ToString().Split( ';' );

        if ( nodeTag[0] == Cf.k3DFolder )
        {
          m_parentFolderId = nodeTag[1];
          m_parentFolderName = HttpUtility.UrlDecode( nodeTag[4] );
        }
      }
    }

    private void mergeToolStripMenuItem_Click( object sender,
      EventArgs e )
    {
      ReadNodeTag( m_SelectedNode );

      textBox_Folder_Merged.Text = m_parentFolderName;
      m_folderIdMerged = m_parentFolderId;
    }

    private void button_cancel_Click( object sender,
      EventArgs e )
    {
      // reserved
    }

    /// <summary>
    /// Disposing the container releases the components created with it: both context menus and the
    /// tooltip.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null )
      {
        components.Dispose();
      }

      base.Dispose( disposing );
    }

    /// <summary>
    /// The project and folder displays are Label controls whose Text the public name properties
    /// return. button_ok and button_cancel carry DialogResult values, so clicking either closes the
    /// dialog with that result.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormProjectAndFolder ) );
      listView_Project_List = new System.Windows.Forms.ListView();
      treeView = new System.Windows.Forms.TreeView();
      contextMenuStrip2D = new System.Windows.Forms.ContextMenuStrip( components );
      set2DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      set3DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      textBox_Folder2D = new System.Windows.Forms.Label();
      label6 = new System.Windows.Forms.Label();
      textBox_Project = new System.Windows.Forms.Label();
      textBox_Folder3D = new System.Windows.Forms.Label();
      button_ok = new System.Windows.Forms.Button();
      button_cancel = new System.Windows.Forms.Button();
      button_login = new System.Windows.Forms.Button();
      toolTip = new System.Windows.Forms.ToolTip( components );
      label_Parent_Folders = new System.Windows.Forms.Label();
      label = new System.Windows.Forms.Label();
      label_User_Login = new System.Windows.Forms.Label();
      textbox_Login = new System.Windows.Forms.TextBox();
      label_Merged = new System.Windows.Forms.Label();
      label_Status = new System.Windows.Forms.Label();
      textBox_Folder_Merged = new System.Windows.Forms.Label();
      contextMenuStripMerged = new System.Windows.Forms.ContextMenuStrip( components );
      mergeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      label_Company = new System.Windows.Forms.Label();
      textBox_Company = new System.Windows.Forms.TextBox();
      contextMenuStrip2D.SuspendLayout();
      contextMenuStripMerged.SuspendLayout();
      this.SuspendLayout();
      // 
      // listView
      // 
      listView_Project_List.FullRowSelect = true;
      listView_Project_List.GridLines = true;
      listView_Project_List.Location = new System.Drawing.Point( 12, 47 );
      listView_Project_List.MultiSelect = false;
      listView_Project_List.Name = "listView";
      listView_Project_List.Size = new System.Drawing.Size( 561, 296 );
      listView_Project_List.TabIndex = 0;
      listView_Project_List.UseCompatibleStateImageBehavior = false;
      listView_Project_List.View = System.Windows.Forms.View.Details;
      listView_Project_List.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler( listView_Project_List_ItemSelectionChanged );
      listView_Project_List.SelectedIndexChanged += new System.EventHandler( listView_Project_List_SelectedIndexChanged );
      // 
      // treeView
      // 
      treeView.ContextMenuStrip = contextMenuStrip2D;
      treeView.Location = new System.Drawing.Point( 12, 388 );
      treeView.Name = "treeView";
      treeView.Size = new System.Drawing.Size( 561, 330 );
      treeView.TabIndex = 1;
      treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler( treeView_AfterSelect );
      treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler( treeView_NodeMouseClick );
      treeView.MouseClick += new System.Windows.Forms.MouseEventHandler( treeView_MouseClick );
      // 
      // contextMenuStrip2D
      // 
      contextMenuStrip2D.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            set2DToolStripMenuItem,
            set3DToolStripMenuItem} );
      contextMenuStrip2D.Name = "contextMenuStrip2D";
      contextMenuStrip2D.Size = new System.Drawing.Size( 289, 64 );
      // 
      // set2DToolStripMenuItem
      // 
      set2DToolStripMenuItem.Name = "set2DToolStripMenuItem";
      set2DToolStripMenuItem.Size = new System.Drawing.Size( 288, 30 );
      set2DToolStripMenuItem.Text = "set project files sub-folder";
      set2DToolStripMenuItem.Click += new System.EventHandler( set2DToolStripMenuItem_Click );
      // 
      // set3DToolStripMenuItem
      // 
      set3DToolStripMenuItem.Name = "set3DToolStripMenuItem";
      set3DToolStripMenuItem.Size = new System.Drawing.Size( 288, 30 );
      set3DToolStripMenuItem.Text = "set project folder";
      set3DToolStripMenuItem.Click += new System.EventHandler( set3DToolStripMenuItem_Click );
      // 
      // label3
      // 
      textBox_Folder2D.AutoSize = true;
      textBox_Folder2D.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      textBox_Folder2D.Location = new System.Drawing.Point( 592, 515 );
      textBox_Folder2D.Name = "label3";
      textBox_Folder2D.Size = new System.Drawing.Size( 133, 20 );
      textBox_Folder2D.TabIndex = 2;
      textBox_Folder2D.Text = "folder project files:";
      // 
      // label6
      // 
      label6.AutoSize = true;
      label6.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      label6.Location = new System.Drawing.Point( 16, 16 );
      label6.Name = "label6";
      label6.Size = new System.Drawing.Size( 140, 20 );
      label6.TabIndex = 3;
      label6.Text = "selected project:";
      // 
      // label2
      // 
      textBox_Project.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      textBox_Project.Location = new System.Drawing.Point( 161, 16 );
      textBox_Project.Name = "textBox_Project";
      textBox_Project.Size = new System.Drawing.Size( 437, 20 );
      textBox_Project.TabIndex = 5;
      textBox_Project.Text = "---";
      // 
      // label8
      // 
      textBox_Folder3D.AutoSize = true;
      textBox_Folder3D.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      textBox_Folder3D.Location = new System.Drawing.Point( 592, 595 );
      textBox_Folder3D.Name = "textBox_Folder3D";
      textBox_Folder3D.Size = new System.Drawing.Size( 133, 20 );
      textBox_Folder3D.TabIndex = 6;
      textBox_Folder3D.Text = "folder project:";
      // 
      // button_ok
      // 
      button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
      button_ok.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      button_ok.Location = new System.Drawing.Point( 674, 675 );
      button_ok.Name = "button_ok";
      button_ok.Size = new System.Drawing.Size( 75, 36 );
      button_ok.TabIndex = 8;
      button_ok.Text = "OK";
      button_ok.UseVisualStyleBackColor = true;
      // 
      // button_cancel
      // 
      button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      button_cancel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      button_cancel.Location = new System.Drawing.Point( 781, 675 );
      button_cancel.Name = "button_cancel";
      button_cancel.Size = new System.Drawing.Size( 75, 36 );
      button_cancel.TabIndex = 9;
      button_cancel.Text = "Cancel";
      button_cancel.UseVisualStyleBackColor = true;
      button_cancel.Click += new System.EventHandler( button_cancel_Click );
      // 
      // button_login
      // 
      button_login.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      button_login.Location = new System.Drawing.Point( 596, 266 );
      button_login.Name = "button_login";
      button_login.Size = new System.Drawing.Size( 140, 50 );
      button_login.TabIndex = 9;
      button_login.Text = "log in";
      button_login.UseVisualStyleBackColor = true;
      button_login.Click += new System.EventHandler( button_login_Click );
      // 
      // label_Parent_Folders
      // 
      label_Parent_Folders.AutoSize = true;
      label_Parent_Folders.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      label_Parent_Folders.Location = new System.Drawing.Point( 16, 358 );
      label_Parent_Folders.Name = "label_Parent_Folders";
      label_Parent_Folders.Size = new System.Drawing.Size( 576, 20 );
      label_Parent_Folders.TabIndex = 14;
      label_Parent_Folders.Text = "expand folder to select, then right click to set folder";
      // 
      // label
      // 
      label.AutoSize = true;
      label.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      label.Location = new System.Drawing.Point( 579, 484 );
      label.Name = "label";
      label.Size = new System.Drawing.Size( 253, 20 );
      label.TabIndex = 15;
      label.Text = "2D Folder selected is parent of:";
      // 
      // label2
      // 
      label_User_Login.AutoSize = true;
      label_User_Login.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      label_User_Login.Location = new System.Drawing.Point( 579, 560 );
      label_User_Login.Name = "label2";
      label_User_Login.Size = new System.Drawing.Size( 253, 20 );
      label_User_Login.TabIndex = 16;
      label_User_Login.Text = "Login Last Successful Login";
      // 
      // textbox_Login
      // 
      textbox_Login.BorderStyle = System.Windows.Forms.BorderStyle.None;
      textbox_Login.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      textbox_Login.Location = new System.Drawing.Point( 596, 95 );
      textbox_Login.Multiline = true;
      textbox_Login.Name = "textbox_Login";
      textbox_Login.ReadOnly = true;
      textbox_Login.Size = new System.Drawing.Size( 270, 26 );
      textbox_Login.TabIndex = 17;
      textbox_Login.Text = "---";
      // 
      // label5
      // 
      label_Merged.AutoSize = true;
      label_Merged.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      label_Merged.Location = new System.Drawing.Point( 592, 58 );
      label_Merged.Name = "label5";
      label_Merged.Size = new System.Drawing.Size( 148, 20 );
      label_Merged.TabIndex = 18;
      label_Merged.Text = "2D/3D Folder:";
      // 
      // label2
      // 
      label_Status.AutoSize = true;
      label_Status.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      label_Status.Location = new System.Drawing.Point( 579, 419 );
      label_Status.Name = "label2";
      label_Status.Size = new System.Drawing.Size( 290, 20 );
      label_Status.TabIndex = 20;
      label_Status.Text = "save files to selected project folder";
      // 
      // label
      // 
      textBox_Folder_Merged.AutoSize = true;
      textBox_Folder_Merged.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      textBox_Folder_Merged.Location = new System.Drawing.Point( 592, 448 );
      textBox_Folder_Merged.Name = "label";
      textBox_Folder_Merged.Size = new System.Drawing.Size( 173, 20 );
      textBox_Folder_Merged.TabIndex = 19;
      textBox_Folder_Merged.Text = "folder project files:";
      // 
      // contextMenuStripMerged
      // 
      contextMenuStripMerged.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            mergeToolStripMenuItem} );
      contextMenuStripMerged.Name = "contextMenuStrip2D";
      contextMenuStripMerged.Size = new System.Drawing.Size( 328, 34 );
      // 
      // mergeToolStripMenuItem
      // 
      mergeToolStripMenuItem.Name = "mergeToolStripMenuItem";
      mergeToolStripMenuItem.Size = new System.Drawing.Size( 327, 30 );
      mergeToolStripMenuItem.Text = "merge or separate 2D and 3D folders";
      mergeToolStripMenuItem.Click += new System.EventHandler( mergeToolStripMenuItem_Click );
      // 
      // label1
      // 
      label_Company.AutoSize = true;
      label_Company.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      label_Company.Location = new System.Drawing.Point( 592, 152 );
      label_Company.Name = "label1";
      label_Company.Size = new System.Drawing.Size( 119, 20 );
      label_Company.TabIndex = 22;
      label_Company.Text = "Talnelia Company";
      // 
      // textBox1
      // 
      textBox_Company.BorderStyle = System.Windows.Forms.BorderStyle.None;
      textBox_Company.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
      textBox_Company.Location = new System.Drawing.Point( 596, 192 );
      textBox_Company.Multiline = true;
      textBox_Company.Name = "textBox1";
      textBox_Company.ReadOnly = true;
      textBox_Company.Size = new System.Drawing.Size( 270, 26 );
      textBox_Company.TabIndex = 21;
      textBox_Company.Text = "-----";
      // 
      // FormProjectAndFolder
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 9F, 20F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( 887, 738 );
      this.Controls.Add( label_Company );
      this.Controls.Add( textBox_Company );
      this.Controls.Add( label_Status );
      this.Controls.Add( textBox_Folder_Merged );
      this.Controls.Add( label_Merged );
      this.Controls.Add( textbox_Login );
      this.Controls.Add( label_User_Login );
      this.Controls.Add( label );
      this.Controls.Add( label_Parent_Folders );
      this.Controls.Add( button_login );
      this.Controls.Add( button_cancel );
      this.Controls.Add( button_ok );
      this.Controls.Add( textBox_Folder3D );
      this.Controls.Add( textBox_Project );
      this.Controls.Add( label6 );
      this.Controls.Add( textBox_Folder2D );
      this.Controls.Add( treeView );
      this.Controls.Add( listView_Project_List );
      this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
      this.Name = "FormProjectAndFolder";
      this.Text = "Select Project, 2D and 3D Folders";
      contextMenuStrip2D.ResumeLayout( false );
      contextMenuStripMerged.ResumeLayout( false );
      this.ResumeLayout( false );
      this.PerformLayout();

    }

    private bool m_reLogin;
    private GlueApiCall m_glueApi;
    private ListView listView_Project_List;
    private TreeView treeView;
    /// <summary>
    /// Last node clicked with any mouse button; null until the first click on a node.
    /// </summary>
    private TreeNode m_SelectedNode;
    private Label textBox_Folder2D;
    private Label label6;
    private Label textBox_Project;
    private Label textBox_Folder3D;
    private Button button_ok;
    private Button button_cancel;
    private ToolTip toolTip;
    private Button button_login;
    private ContextMenuStrip contextMenuStrip2D;
    private ToolStripMenuItem set2DToolStripMenuItem;
    private ToolStripMenuItem set3DToolStripMenuItem;
    private Label label_Parent_Folders;
    private Label label;
    private Label label_User_Login;
    private TextBox textbox_Login;
    private Label label_Merged;
    private Label label_Status;
    private Label textBox_Folder_Merged;
    private ContextMenuStrip contextMenuStripMerged;
    private ToolStripMenuItem mergeToolStripMenuItem;
    private Label label_Company;
    private TextBox textBox_Company;

    /// <summary>
    /// Set only when a project row is selected; returned by ProjectId.
    /// </summary>
    private string m_projectId = ""; // Project ID

    /// <summary>
    /// Set from m_parentFolderId by the matching menu handler; cleared when a dialog login reloads
    /// the list.
    /// </summary>
    private string m_folderId2D = ""; // Folder ID 2D
    private string m_folderId3D = ""; // Folder ID 3D
    private string m_folderIdMerged = ""; // Folder ID Merged

    /// <summary>
    /// The tree returned by ReadOneProject for the current project; exposed through FolderNodes.
    /// </summary>
    private glue_folder_node[] m_folderNodes = null; // folders read for the selected project

    /// <summary>
    /// Scratch values written by ReadNodeTag and treeView_AfterSelect and copied into one role by a
    /// menu handler.
    /// </summary>
    private string m_parentFolderId = ""; // parent folder ID
    private string m_parentFolderName = ""; // parent folder name

    /// <summary>
    /// Holds the context menus and tooltip so Dispose can release them together.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
  }
}
