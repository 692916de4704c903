namespace prepDATA20.Forms {

    partial class frmWeighingTool {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWeighingTool));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblCheckweigher = new System.Windows.Forms.Label();
            this.toggleSwitchCheckweigherOnOff = new DevExpress.XtraEditors.ToggleSwitch();
            this.lblCheckweigherInfo2 = new System.Windows.Forms.Label();
            this.lblCheckweigherInfo1 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.tbWeighinlistName = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lblUser = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblCheckweigherHeaderInfo2 = new System.Windows.Forms.Label();
            this.lblCheckweigherHeaderInfo1 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblMethod = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblSamplelist = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblPrepASH = new System.Windows.Forms.Label();
            this.lblInstruction = new System.Windows.Forms.Label();
            this.btnSelectUser = new System.Windows.Forms.Button();
            this.btnEditWeighinlistName = new System.Windows.Forms.Button();
            this.btnSelectPrepASH = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSelectMethod = new System.Windows.Forms.Button();
            this.btnSelectSamplelist = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbSamplePlate = new System.Windows.Forms.ComboBox();
            this.btnStartAbort = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miPeripherals = new System.Windows.Forms.ToolStripMenuItem();
            this.miPeripherals_Balance = new System.Windows.Forms.ToolStripMenuItem();
            this.miPeripherals_PrepStation = new System.Windows.Forms.ToolStripMenuItem();
            this.miPeripherals_Service = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvWeighinglist = new System.Windows.Forms.DataGridView();
            this.dtWeighinglistBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.bdnWeighinglist = new System.Windows.Forms.BindingNavigator(this.components);
            this.bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            this.bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.bdsWeighinglist = new System.Windows.Forms.BindingSource(this.components);
            this.gdcWeighinglist = new DevExpress.XtraGrid.GridControl();
            this.gdvWeighinglist = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colposition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colcluster = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colname = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.coltare = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colnet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colcheckweigher = new DevExpress.XtraGrid.Columns.GridColumn();
            this.coltare2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toggleSwitchCheckweigherOnOff.Properties)).BeginInit();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWeighinglist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtWeighinglistBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bdnWeighinglist)).BeginInit();
            this.bdnWeighinglist.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bdsWeighinglist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdcWeighinglist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdvWeighinglist)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.lblCheckweigher);
            this.panel1.Controls.Add(this.toggleSwitchCheckweigherOnOff);
            this.panel1.Controls.Add(this.lblCheckweigherInfo2);
            this.panel1.Controls.Add(this.lblCheckweigherInfo1);
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.lblCheckweigherHeaderInfo2);
            this.panel1.Controls.Add(this.lblCheckweigherHeaderInfo1);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.lblInstruction);
            this.panel1.Controls.Add(this.btnSelectUser);
            this.panel1.Controls.Add(this.btnEditWeighinlistName);
            this.panel1.Controls.Add(this.btnSelectPrepASH);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnSelectMethod);
            this.panel1.Controls.Add(this.btnSelectSamplelist);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.cbSamplePlate);
            this.panel1.Controls.Add(this.btnStartAbort);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 229);
            this.panel1.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(615, 193);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblCheckweigher
            // 
            this.lblCheckweigher.AutoSize = true;
            this.lblCheckweigher.Location = new System.Drawing.Point(21, 164);
            this.lblCheckweigher.MinimumSize = new System.Drawing.Size(60, 13);
            this.lblCheckweigher.Name = "lblCheckweigher";
            this.lblCheckweigher.Size = new System.Drawing.Size(75, 13);
            this.lblCheckweigher.TabIndex = 72;
            this.lblCheckweigher.Text = "Checkweigher";
            this.lblCheckweigher.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // toggleSwitchCheckweigherOnOff
            // 
            this.toggleSwitchCheckweigherOnOff.Location = new System.Drawing.Point(102, 162);
            this.toggleSwitchCheckweigherOnOff.Name = "toggleSwitchCheckweigherOnOff";
            this.toggleSwitchCheckweigherOnOff.Properties.OffText = "Off";
            this.toggleSwitchCheckweigherOnOff.Properties.OnText = "On";
            this.toggleSwitchCheckweigherOnOff.Size = new System.Drawing.Size(95, 18);
            this.toggleSwitchCheckweigherOnOff.TabIndex = 0;
            this.toggleSwitchCheckweigherOnOff.Toggled += new System.EventHandler(this.ToggleSwitchCheckweigherOnOff_Toggled);
            // 
            // lblCheckweigherInfo2
            // 
            this.lblCheckweigherInfo2.AutoSize = true;
            this.lblCheckweigherInfo2.Location = new System.Drawing.Point(376, 164);
            this.lblCheckweigherInfo2.Name = "lblCheckweigherInfo2";
            this.lblCheckweigherInfo2.Size = new System.Drawing.Size(24, 13);
            this.lblCheckweigherInfo2.TabIndex = 58;
            this.lblCheckweigherInfo2.Text = "5 %";
            // 
            // lblCheckweigherInfo1
            // 
            this.lblCheckweigherInfo1.AutoSize = true;
            this.lblCheckweigherInfo1.Location = new System.Drawing.Point(249, 164);
            this.lblCheckweigherInfo1.Name = "lblCheckweigherInfo1";
            this.lblCheckweigherInfo1.Size = new System.Drawing.Size(49, 13);
            this.lblCheckweigherInfo1.TabIndex = 58;
            this.lblCheckweigherInfo1.Text = "2.0000 g";
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.tbWeighinlistName);
            this.panel6.Location = new System.Drawing.Point(101, 72);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(578, 20);
            this.panel6.TabIndex = 71;
            // 
            // tbWeighinlistName
            // 
            this.tbWeighinlistName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbWeighinlistName.Location = new System.Drawing.Point(7, 2);
            this.tbWeighinlistName.Name = "tbWeighinlistName";
            this.tbWeighinlistName.ReadOnly = true;
            this.tbWeighinlistName.Size = new System.Drawing.Size(555, 13);
            this.tbWeighinlistName.TabIndex = 0;
            this.tbWeighinlistName.TabStop = false;
            this.tbWeighinlistName.Text = "Weighing-in list 1";
            this.tbWeighinlistName.TextChanged += new System.EventHandler(this.tbWeighinlistName_TextChanged);
            this.tbWeighinlistName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbWeighinlistName_KeyDown);
            this.tbWeighinlistName.Leave += new System.EventHandler(this.tbWeighinlistName_Leave);
            this.tbWeighinlistName.Validating += new System.ComponentModel.CancelEventHandler(this.tbWeighinlistName_Validating);
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.lblUser);
            this.panel5.Location = new System.Drawing.Point(102, 103);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(577, 20);
            this.panel5.TabIndex = 0;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(3, 2);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(35, 13);
            this.lblUser.TabIndex = 58;
            this.lblUser.Text = "User1";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(541, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 13);
            this.label4.TabIndex = 70;
            this.label4.Text = "Sample plate";
            // 
            // lblCheckweigherHeaderInfo2
            // 
            this.lblCheckweigherHeaderInfo2.Location = new System.Drawing.Point(306, 164);
            this.lblCheckweigherHeaderInfo2.MinimumSize = new System.Drawing.Size(60, 13);
            this.lblCheckweigherHeaderInfo2.Name = "lblCheckweigherHeaderInfo2";
            this.lblCheckweigherHeaderInfo2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCheckweigherHeaderInfo2.Size = new System.Drawing.Size(70, 13);
            this.lblCheckweigherHeaderInfo2.TabIndex = 65;
            this.lblCheckweigherHeaderInfo2.Text = "Tolerance:";
            this.lblCheckweigherHeaderInfo2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCheckweigherHeaderInfo1
            // 
            this.lblCheckweigherHeaderInfo1.AutoSize = true;
            this.lblCheckweigherHeaderInfo1.Location = new System.Drawing.Point(189, 164);
            this.lblCheckweigherHeaderInfo1.MinimumSize = new System.Drawing.Size(60, 13);
            this.lblCheckweigherHeaderInfo1.Name = "lblCheckweigherHeaderInfo1";
            this.lblCheckweigherHeaderInfo1.Size = new System.Drawing.Size(60, 13);
            this.lblCheckweigherHeaderInfo1.TabIndex = 63;
            this.lblCheckweigherHeaderInfo1.Text = "Nominal:";
            this.lblCheckweigherHeaderInfo1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.lblMethod);
            this.panel4.Location = new System.Drawing.Point(102, 132);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(577, 20);
            this.panel4.TabIndex = 0;
            // 
            // lblMethod
            // 
            this.lblMethod.AutoSize = true;
            this.lblMethod.Location = new System.Drawing.Point(3, 2);
            this.lblMethod.Name = "lblMethod";
            this.lblMethod.Size = new System.Drawing.Size(49, 13);
            this.lblMethod.TabIndex = 58;
            this.lblMethod.Text = "Method1";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblSamplelist);
            this.panel3.Location = new System.Drawing.Point(102, 43);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(577, 20);
            this.panel3.TabIndex = 0;
            // 
            // lblSamplelist
            // 
            this.lblSamplelist.AutoSize = true;
            this.lblSamplelist.Location = new System.Drawing.Point(3, 2);
            this.lblSamplelist.Name = "lblSamplelist";
            this.lblSamplelist.Size = new System.Drawing.Size(60, 13);
            this.lblSamplelist.TabIndex = 58;
            this.lblSamplelist.Text = "Samplelist1";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.lblPrepASH);
            this.panel2.Location = new System.Drawing.Point(102, 14);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(433, 20);
            this.panel2.TabIndex = 0;
            // 
            // lblPrepASH
            // 
            this.lblPrepASH.AutoSize = true;
            this.lblPrepASH.Location = new System.Drawing.Point(3, 2);
            this.lblPrepASH.Name = "lblPrepASH";
            this.lblPrepASH.Size = new System.Drawing.Size(100, 13);
            this.lblPrepASH.TabIndex = 58;
            this.lblPrepASH.Text = "PREPASH0000001";
            // 
            // lblInstruction
            // 
            this.lblInstruction.AutoSize = true;
            this.lblInstruction.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstruction.Location = new System.Drawing.Point(20, 194);
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.Size = new System.Drawing.Size(88, 20);
            this.lblInstruction.TabIndex = 54;
            this.lblInstruction.Text = "Instruction:";
            // 
            // btnSelectUser
            // 
            this.btnSelectUser.Location = new System.Drawing.Point(698, 102);
            this.btnSelectUser.Name = "btnSelectUser";
            this.btnSelectUser.Size = new System.Drawing.Size(75, 24);
            this.btnSelectUser.TabIndex = 4;
            this.btnSelectUser.Text = "Select";
            this.btnSelectUser.UseVisualStyleBackColor = true;
            this.btnSelectUser.Click += new System.EventHandler(this.btnSelectUser_Click);
            // 
            // btnEditWeighinlistName
            // 
            this.btnEditWeighinlistName.Location = new System.Drawing.Point(698, 72);
            this.btnEditWeighinlistName.Name = "btnEditWeighinlistName";
            this.btnEditWeighinlistName.Size = new System.Drawing.Size(75, 24);
            this.btnEditWeighinlistName.TabIndex = 3;
            this.btnEditWeighinlistName.Text = "Edit";
            this.btnEditWeighinlistName.UseVisualStyleBackColor = true;
            this.btnEditWeighinlistName.Click += new System.EventHandler(this.btnEditWeighinglistName_Click);
            // 
            // btnSelectPrepASH
            // 
            this.btnSelectPrepASH.Location = new System.Drawing.Point(698, 12);
            this.btnSelectPrepASH.Name = "btnSelectPrepASH";
            this.btnSelectPrepASH.Size = new System.Drawing.Size(75, 24);
            this.btnSelectPrepASH.TabIndex = 1;
            this.btnSelectPrepASH.Text = "Select";
            this.btnSelectPrepASH.UseVisualStyleBackColor = true;
            this.btnSelectPrepASH.Click += new System.EventHandler(this.btnSelectPrepASH_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 50;
            this.label1.Text = "PrepASH";
            // 
            // btnSelectMethod
            // 
            this.btnSelectMethod.Location = new System.Drawing.Point(698, 131);
            this.btnSelectMethod.Name = "btnSelectMethod";
            this.btnSelectMethod.Size = new System.Drawing.Size(75, 24);
            this.btnSelectMethod.TabIndex = 5;
            this.btnSelectMethod.Text = "Select";
            this.btnSelectMethod.UseVisualStyleBackColor = true;
            this.btnSelectMethod.Click += new System.EventHandler(this.btnSelectMethod_Click);
            // 
            // btnSelectSamplelist
            // 
            this.btnSelectSamplelist.Location = new System.Drawing.Point(698, 42);
            this.btnSelectSamplelist.Name = "btnSelectSamplelist";
            this.btnSelectSamplelist.Size = new System.Drawing.Size(75, 24);
            this.btnSelectSamplelist.TabIndex = 2;
            this.btnSelectSamplelist.Text = "Select";
            this.btnSelectSamplelist.UseVisualStyleBackColor = true;
            this.btnSelectSamplelist.Click += new System.EventHandler(this.btnSelectSamplelist_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(19, 46);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(57, 13);
            this.label7.TabIndex = 43;
            this.label7.Text = "Sample list";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 13);
            this.label2.TabIndex = 36;
            this.label2.Text = "Weighing-in list";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 134);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 37;
            this.label3.Text = "Method";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 105);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 13);
            this.label6.TabIndex = 41;
            this.label6.Text = "User";
            // 
            // cbSamplePlate
            // 
            this.cbSamplePlate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSamplePlate.Items.AddRange(new object[] {
            "12",
            "19",
            "29"});
            this.cbSamplePlate.Location = new System.Drawing.Point(615, 13);
            this.cbSamplePlate.Name = "cbSamplePlate";
            this.cbSamplePlate.Size = new System.Drawing.Size(64, 21);
            this.cbSamplePlate.TabIndex = 0;
            this.cbSamplePlate.TabStop = false;
            this.cbSamplePlate.SelectionChangeCommitted += new System.EventHandler(this.cbSamplePlate_SelectionChangeCommitted);
            // 
            // btnStartAbort
            // 
            this.btnStartAbort.Location = new System.Drawing.Point(698, 193);
            this.btnStartAbort.Name = "btnStartAbort";
            this.btnStartAbort.Size = new System.Drawing.Size(75, 24);
            this.btnStartAbort.TabIndex = 6;
            this.btnStartAbort.Text = "Start";
            this.btnStartAbort.UseVisualStyleBackColor = true;
            this.btnStartAbort.Click += new System.EventHandler(this.btnStartAbort_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miPeripherals});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // miPeripherals
            // 
            this.miPeripherals.BackColor = System.Drawing.Color.Moccasin;
            this.miPeripherals.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miPeripherals_Balance,
            this.miPeripherals_PrepStation,
            this.miPeripherals_Service});
            this.miPeripherals.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.miPeripherals.Name = "miPeripherals";
            this.miPeripherals.Size = new System.Drawing.Size(71, 20);
            this.miPeripherals.Text = "Peripherals";
            // 
            // miPeripherals_Balance
            // 
            this.miPeripherals_Balance.Name = "miPeripherals_Balance";
            this.miPeripherals_Balance.Size = new System.Drawing.Size(127, 22);
            this.miPeripherals_Balance.Text = "Balance";
            this.miPeripherals_Balance.Click += new System.EventHandler(this.miPeripherals_Balance_Click);
            // 
            // miPeripherals_PrepStation
            // 
            this.miPeripherals_PrepStation.Name = "miPeripherals_PrepStation";
            this.miPeripherals_PrepStation.Size = new System.Drawing.Size(127, 22);
            this.miPeripherals_PrepStation.Text = "Rotary Unit";
            this.miPeripherals_PrepStation.Click += new System.EventHandler(this.miPeripherals_PrepStation_Click);
            // 
            // miPeripherals_Service
            // 
            this.miPeripherals_Service.Name = "miPeripherals_Service";
            this.miPeripherals_Service.Size = new System.Drawing.Size(127, 22);
            this.miPeripherals_Service.Text = "SERVICE";
            this.miPeripherals_Service.Click += new System.EventHandler(this.miPeripherals_Service_Click);
            // 
            // dgvWeighinglist
            // 
            this.dgvWeighinglist.AllowUserToResizeColumns = false;
            this.dgvWeighinglist.AllowUserToResizeRows = false;
            this.dgvWeighinglist.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvWeighinglist.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvWeighinglist.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvWeighinglist.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvWeighinglist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWeighinglist.Location = new System.Drawing.Point(0, 253);
            this.dgvWeighinglist.MultiSelect = false;
            this.dgvWeighinglist.Name = "dgvWeighinglist";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvWeighinglist.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvWeighinglist.RowHeadersVisible = false;
            this.dgvWeighinglist.Size = new System.Drawing.Size(800, 508);
            this.dgvWeighinglist.TabIndex = 15;
            // 
            // dtWeighinglistBindingSource
            // 
            this.dtWeighinglistBindingSource.DataMember = "dtWeighinglist";
            // 
            // bdnWeighinglist
            // 
            this.bdnWeighinglist.AddNewItem = null;
            this.bdnWeighinglist.CountItem = this.bindingNavigatorCountItem;
            this.bdnWeighinglist.DeleteItem = null;
            this.bdnWeighinglist.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bdnWeighinglist.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorMoveFirstItem,
            this.bindingNavigatorMovePreviousItem,
            this.bindingNavigatorSeparator,
            this.bindingNavigatorPositionItem,
            this.bindingNavigatorCountItem,
            this.bindingNavigatorSeparator1,
            this.bindingNavigatorMoveNextItem,
            this.bindingNavigatorMoveLastItem,
            this.bindingNavigatorSeparator2});
            this.bdnWeighinglist.Location = new System.Drawing.Point(0, 736);
            this.bdnWeighinglist.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
            this.bdnWeighinglist.MoveLastItem = this.bindingNavigatorMoveLastItem;
            this.bdnWeighinglist.MoveNextItem = this.bindingNavigatorMoveNextItem;
            this.bdnWeighinglist.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
            this.bdnWeighinglist.Name = "bdnWeighinglist";
            this.bdnWeighinglist.PositionItem = this.bindingNavigatorPositionItem;
            this.bdnWeighinglist.Size = new System.Drawing.Size(800, 25);
            this.bdnWeighinglist.TabIndex = 0;
            this.bdnWeighinglist.Text = "bdnSelectSamplelist";
            // 
            // bindingNavigatorCountItem
            // 
            this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            this.bindingNavigatorCountItem.Size = new System.Drawing.Size(35, 22);
            this.bindingNavigatorCountItem.Text = "of {0}";
            this.bindingNavigatorCountItem.ToolTipText = "Total number of items";
            this.bindingNavigatorCountItem.Visible = false;
            // 
            // bindingNavigatorMoveFirstItem
            // 
            this.bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveFirstItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveFirstItem.Image")));
            this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            this.bindingNavigatorMoveFirstItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorMoveFirstItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorMoveFirstItem.Text = "Move first";
            this.bindingNavigatorMoveFirstItem.Visible = false;
            // 
            // bindingNavigatorMovePreviousItem
            // 
            this.bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMovePreviousItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMovePreviousItem.Image")));
            this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            this.bindingNavigatorMovePreviousItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorMovePreviousItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorMovePreviousItem.Text = "Move previous";
            this.bindingNavigatorMovePreviousItem.Visible = false;
            // 
            // bindingNavigatorSeparator
            // 
            this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            this.bindingNavigatorSeparator.Size = new System.Drawing.Size(6, 25);
            this.bindingNavigatorSeparator.Visible = false;
            // 
            // bindingNavigatorPositionItem
            // 
            this.bindingNavigatorPositionItem.AccessibleName = "Position";
            this.bindingNavigatorPositionItem.AutoSize = false;
            this.bindingNavigatorPositionItem.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            this.bindingNavigatorPositionItem.Size = new System.Drawing.Size(50, 23);
            this.bindingNavigatorPositionItem.Text = "0";
            this.bindingNavigatorPositionItem.ToolTipText = "Current position";
            this.bindingNavigatorPositionItem.Visible = false;
            // 
            // bindingNavigatorSeparator1
            // 
            this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            this.bindingNavigatorSeparator1.Size = new System.Drawing.Size(6, 25);
            this.bindingNavigatorSeparator1.Visible = false;
            // 
            // bindingNavigatorMoveNextItem
            // 
            this.bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveNextItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveNextItem.Image")));
            this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            this.bindingNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorMoveNextItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorMoveNextItem.Text = "Move next";
            this.bindingNavigatorMoveNextItem.Visible = false;
            // 
            // bindingNavigatorMoveLastItem
            // 
            this.bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveLastItem.Image = ((System.Drawing.Image)(resources.GetObject("bindingNavigatorMoveLastItem.Image")));
            this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            this.bindingNavigatorMoveLastItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorMoveLastItem.Size = new System.Drawing.Size(23, 22);
            this.bindingNavigatorMoveLastItem.Text = "Move last";
            this.bindingNavigatorMoveLastItem.Visible = false;
            // 
            // bindingNavigatorSeparator2
            // 
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            this.bindingNavigatorSeparator2.Size = new System.Drawing.Size(6, 25);
            this.bindingNavigatorSeparator2.Visible = false;
            // 
            // gdcWeighinglist
            // 
            this.gdcWeighinglist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdcWeighinglist.Location = new System.Drawing.Point(0, 253);
            this.gdcWeighinglist.MainView = this.gdvWeighinglist;
            this.gdcWeighinglist.Name = "gdcWeighinglist";
            this.gdcWeighinglist.Size = new System.Drawing.Size(800, 483);
            this.gdcWeighinglist.TabIndex = 0;
            this.gdcWeighinglist.TabStop = false;
            this.gdcWeighinglist.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gdvWeighinglist});
            // 
            // gdvWeighinglist
            // 
            this.gdvWeighinglist.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colposition,
            this.colcluster,
            this.colname,
            this.colid,
            this.coltare,
            this.colnet,
            this.colcheckweigher,
            this.coltare2});
            this.gdvWeighinglist.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gdvWeighinglist.GridControl = this.gdcWeighinglist;
            this.gdvWeighinglist.Name = "gdvWeighinglist";
            this.gdvWeighinglist.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gdvWeighinglist.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gdvWeighinglist.OptionsBehavior.Editable = false;
            this.gdvWeighinglist.OptionsBehavior.ReadOnly = true;
            this.gdvWeighinglist.OptionsCustomization.AllowColumnMoving = false;
            this.gdvWeighinglist.OptionsCustomization.AllowFilter = false;
            this.gdvWeighinglist.OptionsCustomization.AllowGroup = false;
            this.gdvWeighinglist.OptionsCustomization.AllowQuickHideColumns = false;
            this.gdvWeighinglist.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.True;
            this.gdvWeighinglist.OptionsFilter.InHeaderSearchMode = DevExpress.XtraGrid.Views.Grid.GridInHeaderSearchMode.Disabled;
            this.gdvWeighinglist.OptionsMenu.EnableColumnMenu = false;
            this.gdvWeighinglist.OptionsMenu.EnableFooterMenu = false;
            this.gdvWeighinglist.OptionsMenu.EnableGroupPanelMenu = false;
            this.gdvWeighinglist.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gdvWeighinglist.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gdvWeighinglist.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gdvWeighinglist.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gdvWeighinglist.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gdvWeighinglist.OptionsView.ShowGroupPanel = false;
            this.gdvWeighinglist.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gdvWeighinglist_RowCellStyle);
            this.gdvWeighinglist.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gdvWeighinglist_SelectionChanged);
            this.gdvWeighinglist.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gdvWeighinglist_CustomColumnSort);
            // 
            // colposition
            // 
            this.colposition.AppearanceCell.Options.UseTextOptions = true;
            this.colposition.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colposition.Caption = "Pos.";
            this.colposition.FieldName = "position";
            this.colposition.MaxWidth = 50;
            this.colposition.MinWidth = 50;
            this.colposition.Name = "colposition";
            this.colposition.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colposition.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colposition.Visible = true;
            this.colposition.VisibleIndex = 0;
            this.colposition.Width = 50;
            // 
            // colcluster
            // 
            this.colcluster.Caption = "Group";
            this.colcluster.FieldName = "cluster";
            this.colcluster.MinWidth = 75;
            this.colcluster.Name = "colcluster";
            this.colcluster.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colcluster.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colcluster.Visible = true;
            this.colcluster.VisibleIndex = 1;
            // 
            // colname
            // 
            this.colname.Caption = "Sample";
            this.colname.FieldName = "name";
            this.colname.MinWidth = 200;
            this.colname.Name = "colname";
            this.colname.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colname.Visible = true;
            this.colname.VisibleIndex = 2;
            this.colname.Width = 319;
            // 
            // colid
            // 
            this.colid.Caption = "ID";
            this.colid.FieldName = "id";
            this.colid.MinWidth = 75;
            this.colid.Name = "colid";
            this.colid.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colid.Visible = true;
            this.colid.VisibleIndex = 3;
            this.colid.Width = 87;
            // 
            // coltare
            // 
            this.coltare.Caption = "Tare [g]";
            this.coltare.FieldName = "tare";
            this.coltare.MaxWidth = 75;
            this.coltare.MinWidth = 75;
            this.coltare.Name = "coltare";
            this.coltare.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.coltare.Visible = true;
            this.coltare.VisibleIndex = 4;
            // 
            // colnet
            // 
            this.colnet.Caption = "Net [g]";
            this.colnet.FieldName = "net";
            this.colnet.MaxWidth = 75;
            this.colnet.MinWidth = 75;
            this.colnet.Name = "colnet";
            this.colnet.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colnet.Visible = true;
            this.colnet.VisibleIndex = 5;
            // 
            // colcheckweigher
            // 
            this.colcheckweigher.Caption = "CW";
            this.colcheckweigher.FieldName = "cw";
            this.colcheckweigher.MaxWidth = 40;
            this.colcheckweigher.MinWidth = 40;
            this.colcheckweigher.Name = "colcheckweigher";
            this.colcheckweigher.Visible = true;
            this.colcheckweigher.VisibleIndex = 6;
            this.colcheckweigher.Width = 40;
            // 
            // coltare2
            // 
            this.coltare2.Caption = "Tare2 [g]";
            this.coltare2.FieldName = "tare2";
            this.coltare2.MaxWidth = 75;
            this.coltare2.MinWidth = 75;
            this.coltare2.Name = "coltare2";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(719, 737);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmWeighingTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 761);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gdcWeighinglist);
            this.Controls.Add(this.bdnWeighinglist);
            this.Controls.Add(this.dgvWeighinglist);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 400);
            this.Name = "frmWeighingTool";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "prepSTATION";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSamplelistWeigher_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toggleSwitchCheckweigherOnOff.Properties)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWeighinglist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtWeighinglistBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bdnWeighinglist)).EndInit();
            this.bdnWeighinglist.ResumeLayout(false);
            this.bdnWeighinglist.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bdsWeighinglist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdcWeighinglist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdvWeighinglist)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miPeripherals;
        private System.Windows.Forms.Button btnStartAbort;
        private System.Windows.Forms.ToolStripMenuItem miPeripherals_Balance;
        private System.Windows.Forms.ToolStripMenuItem miPeripherals_PrepStation;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbSamplePlate;
        private System.Windows.Forms.Button btnSelectMethod;
        private System.Windows.Forms.Button btnSelectSamplelist;
        private System.Windows.Forms.Button btnSelectPrepASH;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSelectUser;
        private System.Windows.Forms.Button btnEditWeighinlistName;
        private System.Windows.Forms.DataGridView dgvWeighinglist;
        private System.Windows.Forms.BindingSource dtWeighinglistBindingSource;
        private System.Windows.Forms.BindingNavigator bdnWeighinglist;
        private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
        private System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
        private System.Windows.Forms.BindingSource bdsWeighinglist;
        private DevExpress.XtraGrid.GridControl gdcWeighinglist;
        private DevExpress.XtraGrid.Views.Grid.GridView gdvWeighinglist;
        private DevExpress.XtraGrid.Columns.GridColumn colname;
        private DevExpress.XtraGrid.Columns.GridColumn colposition;
        private DevExpress.XtraGrid.Columns.GridColumn colcluster;
        private DevExpress.XtraGrid.Columns.GridColumn colid;
        private DevExpress.XtraGrid.Columns.GridColumn coltare;
        private DevExpress.XtraGrid.Columns.GridColumn colnet;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblInstruction;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblPrepASH;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblSamplelist;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblMethod;
        private System.Windows.Forms.Label lblCheckweigherInfo1;
        private System.Windows.Forms.Label lblCheckweigherHeaderInfo2;
        private System.Windows.Forms.Label lblCheckweigherHeaderInfo1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Button btnSave;
        private DevExpress.XtraGrid.Columns.GridColumn coltare2;
        private System.Windows.Forms.ToolStripMenuItem miPeripherals_Service;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox tbWeighinlistName;
        private System.Windows.Forms.Label lblCheckweigherInfo2;
        private DevExpress.XtraEditors.ToggleSwitch toggleSwitchCheckweigherOnOff;
        private DevExpress.XtraGrid.Columns.GridColumn colcheckweigher;
        private System.Windows.Forms.Label lblCheckweigher;
    }
}
