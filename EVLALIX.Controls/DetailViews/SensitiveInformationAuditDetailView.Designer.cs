namespace EVLALIX.Controls.DetailViews
{
    partial class SensitiveInformationAuditDetailView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gvAuditDatas = new EVLALIX.Controls.GridControls.GridViewEx();
            this.colPropertyName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOldValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNewValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcItems = new EVLALIX.Controls.GridControls.GridControlEx();
            this.modelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gvItems = new EVLALIX.Controls.GridControls.GridViewEx();
            this.colModifiedOn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.layoutControlEx1 = new EVLALIX.Controls.Containers.LayoutControlEx();
            this.ObjectLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciObject = new DevExpress.XtraLayout.LayoutControlItem();
            this.PagingControl = new EVLALIX.Controls.ListViews.PagingControl();
            this.colIPAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gvAuditDatas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlEx1)).BeginInit();
            this.layoutControlEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciObject)).BeginInit();
            this.SuspendLayout();
            // 
            // gvAuditDatas
            // 
            this.gvAuditDatas.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPropertyName,
            this.colOldValue,
            this.colNewValue});
            this.gvAuditDatas.GridControl = this.gcItems;
            this.gvAuditDatas.ManualSettings = false;
            this.gvAuditDatas.Name = "gvAuditDatas";
            this.gvAuditDatas.OptionsBehavior.AllowIncrementalSearch = true;
            this.gvAuditDatas.OptionsBehavior.AutoPopulateColumns = false;
            this.gvAuditDatas.OptionsBehavior.Editable = false;
            this.gvAuditDatas.OptionsBehavior.ReadOnly = true;
            this.gvAuditDatas.OptionsSelection.MultiSelect = true;
            this.gvAuditDatas.OptionsSelection.UseIndicatorForSelection = false;
            this.gvAuditDatas.OptionsView.ColumnAutoWidth = false;
            this.gvAuditDatas.OptionsView.EnableAppearanceEvenRow = true;
            this.gvAuditDatas.OptionsView.EnableAppearanceOddRow = true;
            this.gvAuditDatas.OptionsView.ShowGroupPanel = false;
            this.gvAuditDatas.OptionsView.ShowIndicator = false;
            this.gvAuditDatas.ShowExpandButtonAlways = false;
            this.gvAuditDatas.ShowReportSettingContextMenu = false;
            this.gvAuditDatas.ShowStateColumn = false;
            this.gvAuditDatas.StartRowIndexCount = 0;
            this.gvAuditDatas.StopSort = false;
            this.gvAuditDatas.ViewCaption = "Детали";
            // 
            // colPropertyName
            // 
            this.colPropertyName.Caption = "Свойство";
            this.colPropertyName.FieldName = "PropertyName";
            this.colPropertyName.Name = "colPropertyName";
            this.colPropertyName.Visible = true;
            this.colPropertyName.VisibleIndex = 1;
            this.colPropertyName.Width = 248;
            // 
            // colOldValue
            // 
            this.colOldValue.Caption = "Старое Значение";
            this.colOldValue.FieldName = "OldValue";
            this.colOldValue.Name = "colOldValue";
            this.colOldValue.Visible = true;
            this.colOldValue.VisibleIndex = 2;
            this.colOldValue.Width = 186;
            // 
            // colNewValue
            // 
            this.colNewValue.Caption = "Новое значение";
            this.colNewValue.FieldName = "NewValue";
            this.colNewValue.Name = "colNewValue";
            this.colNewValue.Visible = true;
            this.colNewValue.VisibleIndex = 3;
            this.colNewValue.Width = 168;
            // 
            // gcItems
            // 
            this.gcItems.Cursor = System.Windows.Forms.Cursors.Default;
            this.gcItems.DataSource = this.modelBindingSource;
            this.gcItems.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.gvAuditDatas;
            gridLevelNode1.RelationName = "SensitiveInformationAuditDatas";
            this.gcItems.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gcItems.Location = new System.Drawing.Point(0, 40);
            this.gcItems.MainView = this.gvItems;
            this.gcItems.Name = "gcItems";
            this.gcItems.Size = new System.Drawing.Size(727, 390);
            this.gcItems.TabIndex = 1;
            this.gcItems.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvItems,
            this.gvAuditDatas});
            // 
            // modelBindingSource
            // 
            this.modelBindingSource.DataSource = typeof(EVLALIX.Library.Models.Audit.SensitiveInformationAudit);
            // 
            // gvItems
            // 
            this.gvItems.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colModifiedOn,
            this.colUserName,
            this.colAction,
            this.colIPAddress});
            this.gvItems.GridControl = this.gcItems;
            this.gvItems.ManualSettings = false;
            this.gvItems.Name = "gvItems";
            this.gvItems.OptionsBehavior.AllowIncrementalSearch = true;
            this.gvItems.OptionsBehavior.AutoPopulateColumns = false;
            this.gvItems.OptionsBehavior.Editable = false;
            this.gvItems.OptionsBehavior.ReadOnly = true;
            this.gvItems.OptionsSelection.MultiSelect = true;
            this.gvItems.OptionsSelection.UseIndicatorForSelection = false;
            this.gvItems.OptionsView.ColumnAutoWidth = false;
            this.gvItems.OptionsView.EnableAppearanceEvenRow = true;
            this.gvItems.OptionsView.EnableAppearanceOddRow = true;
            this.gvItems.OptionsView.ShowGroupPanel = false;
            this.gvItems.OptionsView.ShowIndicator = false;
            this.gvItems.ShowExpandButtonAlways = false;
            this.gvItems.ShowReportSettingContextMenu = false;
            this.gvItems.ShowStateColumn = false;
            this.gvItems.StartRowIndexCount = 0;
            this.gvItems.StopSort = false;
            // 
            // colModifiedOn
            // 
            this.colModifiedOn.Caption = "Дата изменения";
            this.colModifiedOn.DisplayFormat.FormatString = "dd.MM.yyyy HH:mm:ss";
            this.colModifiedOn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colModifiedOn.FieldName = "ModifiedOn";
            this.colModifiedOn.Name = "colModifiedOn";
            this.colModifiedOn.Visible = true;
            this.colModifiedOn.VisibleIndex = 1;
            this.colModifiedOn.Width = 117;
            // 
            // colUserName
            // 
            this.colUserName.Caption = "Пользователь";
            this.colUserName.FieldName = "UserName";
            this.colUserName.Name = "colUserName";
            this.colUserName.Visible = true;
            this.colUserName.VisibleIndex = 2;
            this.colUserName.Width = 142;
            // 
            // colAction
            // 
            this.colAction.Caption = "Действие";
            this.colAction.FieldName = "Action";
            this.colAction.Name = "colAction";
            this.colAction.Visible = true;
            this.colAction.VisibleIndex = 4;
            this.colAction.Width = 111;
            // 
            // layoutControlEx1
            // 
            this.layoutControlEx1.AllowCustomizationMenu = false;
            this.layoutControlEx1.BackColor = System.Drawing.Color.White;
            this.layoutControlEx1.Controls.Add(this.ObjectLabelControl);
            this.layoutControlEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.layoutControlEx1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlEx1.Name = "layoutControlEx1";
            this.layoutControlEx1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(589, 164, 250, 350);
            this.layoutControlEx1.OptionsFocus.AllowFocusControlOnLabelClick = true;
            this.layoutControlEx1.OptionsView.AllowHotTrack = true;
            this.layoutControlEx1.OptionsView.HighlightDisabledItem = true;
            this.layoutControlEx1.OptionsView.HighlightFocusedItem = true;
            this.layoutControlEx1.Root = this.layoutControlGroup1;
            this.layoutControlEx1.Size = new System.Drawing.Size(727, 40);
            this.layoutControlEx1.TabIndex = 0;
            this.layoutControlEx1.Text = "layoutControlEx1";
            // 
            // ObjectLabelControl
            // 
            this.ObjectLabelControl.Location = new System.Drawing.Point(58, 12);
            this.ObjectLabelControl.Name = "ObjectLabelControl";
            this.ObjectLabelControl.Size = new System.Drawing.Size(39, 13);
            this.ObjectLabelControl.StyleController = this.layoutControlEx1;
            this.ObjectLabelControl.TabIndex = 4;
            this.ObjectLabelControl.Text = "Объект";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "Root";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciObject});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(727, 40);
            this.layoutControlGroup1.Text = "Root";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // lciObject
            // 
            this.lciObject.Control = this.ObjectLabelControl;
            this.lciObject.CustomizationFormText = "Объект";
            this.lciObject.Location = new System.Drawing.Point(0, 0);
            this.lciObject.Name = "lciObject";
            this.lciObject.Size = new System.Drawing.Size(707, 20);
            this.lciObject.Text = "Объект:";
            this.lciObject.TextSize = new System.Drawing.Size(43, 13);
            // 
            // PagingControl
            // 
            this.PagingControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PagingControl.FilterText = null;
            this.PagingControl.GridView = this.gvItems;
            this.PagingControl.Location = new System.Drawing.Point(0, 430);
            this.PagingControl.MainMenu = null;
            this.PagingControl.MaximumSize = new System.Drawing.Size(0, 24);
            this.PagingControl.MinimumSize = new System.Drawing.Size(0, 24);
            this.PagingControl.Name = "PagingControl";
            this.PagingControl.Size = new System.Drawing.Size(727, 24);
            this.PagingControl.TabIndex = 2;
            // 
            // colIPAddress
            // 
            this.colIPAddress.FieldName = "IPAddress";
            this.colIPAddress.Name = "colIPAddress";
            this.colIPAddress.Visible = true;
            this.colIPAddress.VisibleIndex = 3;
            this.colIPAddress.Width = 90;
            // 
            // SensitiveInformationAuditDetailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(727, 454);
            this.Controls.Add(this.gcItems);
            this.Controls.Add(this.PagingControl);
            this.Controls.Add(this.layoutControlEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SensitiveInformationAuditDetailView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "История изменений";
            this.Shown += new System.EventHandler(this.SensitiveInformationAuditDetailView_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.gvAuditDatas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlEx1)).EndInit();
            this.layoutControlEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciObject)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private EVLALIX.Controls.Containers.LayoutControlEx layoutControlEx1;
        protected EVLALIX.Controls.ListViews.PagingControl PagingControl;
        protected EVLALIX.Controls.GridControls.GridControlEx gcItems;
        protected EVLALIX.Controls.GridControls.GridViewEx gvItems;
        private DevExpress.XtraGrid.Columns.GridColumn colModifiedOn;
        private DevExpress.XtraGrid.Columns.GridColumn colUserName;
        private DevExpress.XtraGrid.Columns.GridColumn colAction;
        protected EVLALIX.Controls.GridControls.GridViewEx gvAuditDatas;
        private DevExpress.XtraGrid.Columns.GridColumn colPropertyName;
        private DevExpress.XtraGrid.Columns.GridColumn colOldValue;
        private DevExpress.XtraGrid.Columns.GridColumn colNewValue;
        private DevExpress.XtraLayout.LayoutControlItem lciObject;
        protected DevExpress.XtraEditors.LabelControl ObjectLabelControl;
        protected System.Windows.Forms.BindingSource modelBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colIPAddress;
    }
}
