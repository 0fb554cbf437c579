namespace ZalneVo.Ofd.Views
{
    partial class SettingsView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataLayoutControl1 = new DevExpress.XtraDataLayout.DataLayoutControl();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.settingsBindingSource = new System.Windows.Forms.BindingSource();
            this.button_GetCashNumber = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.button_Save = new DevExpress.XtraEditors.SimpleButton();
            this.TokenTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.CompanyNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.CompanyAddressTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.CompanyINNTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.PrinterSizeComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.CashNumberTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.UseCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.API_URLTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.ServiceClassCodeTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ItemForToken = new DevExpress.XtraLayout.LayoutControlItem();
            this.ItemForCompanyName = new DevExpress.XtraLayout.LayoutControlItem();
            this.ItemForCompanyAddress = new DevExpress.XtraLayout.LayoutControlItem();
            this.ItemForCompanyINN = new DevExpress.XtraLayout.LayoutControlItem();
            this.ItemForPrinterSize = new DevExpress.XtraLayout.LayoutControlItem();
            this.ItemForUse = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ItemForAPI_URL = new DevExpress.XtraLayout.LayoutControlItem();
            this.ItemForCashNumber = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ItemForServiceClassCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).BeginInit();
            this.dataLayoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TokenTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyAddressTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyINNTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PrinterSizeComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CashNumberTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.API_URLTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ServiceClassCodeTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForToken)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCompanyName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCompanyAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCompanyINN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForPrinterSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForUse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForAPI_URL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCashNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForServiceClassCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataLayoutControl1
            // 
            this.dataLayoutControl1.Controls.Add(this.textEdit1);
            this.dataLayoutControl1.Controls.Add(this.button_GetCashNumber);
            this.dataLayoutControl1.Controls.Add(this.button_Cancel);
            this.dataLayoutControl1.Controls.Add(this.button_Save);
            this.dataLayoutControl1.Controls.Add(this.TokenTextEdit);
            this.dataLayoutControl1.Controls.Add(this.CompanyNameTextEdit);
            this.dataLayoutControl1.Controls.Add(this.CompanyAddressTextEdit);
            this.dataLayoutControl1.Controls.Add(this.CompanyINNTextEdit);
            this.dataLayoutControl1.Controls.Add(this.PrinterSizeComboBoxEdit);
            this.dataLayoutControl1.Controls.Add(this.CashNumberTextEdit);
            this.dataLayoutControl1.Controls.Add(this.UseCheckEdit);
            this.dataLayoutControl1.Controls.Add(this.API_URLTextEdit);
            this.dataLayoutControl1.Controls.Add(this.ServiceClassCodeTextEdit);
            this.dataLayoutControl1.DataSource = this.settingsBindingSource;
            this.dataLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataLayoutControl1.Location = new System.Drawing.Point(0, 0);
            this.dataLayoutControl1.Margin = new System.Windows.Forms.Padding(4);
            this.dataLayoutControl1.Name = "dataLayoutControl1";
            this.dataLayoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(857, 30, 650, 400);
            this.dataLayoutControl1.Root = this.layoutControlGroup1;
            this.dataLayoutControl1.Size = new System.Drawing.Size(590, 465);
            this.dataLayoutControl1.TabIndex = 0;
            this.dataLayoutControl1.Text = "dataLayoutControl1";
            // 
            // textEdit1
            // 
            this.textEdit1.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "ServicePackageCode", true));
            this.textEdit1.Location = new System.Drawing.Point(247, 301);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(331, 28);
            this.textEdit1.StyleController = this.dataLayoutControl1;
            this.textEdit1.TabIndex = 17;
            // 
            // settingsBindingSource
            // 
            this.settingsBindingSource.DataSource = typeof(ZalneVo.Ofd.Settings);
            // 
            // button_GetCashNumber
            // 
            this.button_GetCashNumber.Location = new System.Drawing.Point(403, 201);
            this.button_GetCashNumber.Margin = new System.Windows.Forms.Padding(4);
            this.button_GetCashNumber.Name = "button_GetCashNumber";
            this.button_GetCashNumber.Size = new System.Drawing.Size(175, 32);
            this.button_GetCashNumber.StyleController = this.dataLayoutControl1;
            this.button_GetCashNumber.TabIndex = 14;
            this.button_GetCashNumber.Text = "Получить";
            this.button_GetCashNumber.Click += new System.EventHandler(this.button_GetCashNumber_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(398, 409);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.button_Cancel.MaximumSize = new System.Drawing.Size(180, 44);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(180, 44);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(180, 44);
            this.button_Cancel.StyleController = this.dataLayoutControl1;
            this.button_Cancel.TabIndex = 13;
            this.button_Cancel.Text = "Отмена";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(214, 409);
            this.button_Save.Margin = new System.Windows.Forms.Padding(4);
            this.button_Save.MaximumSize = new System.Drawing.Size(180, 44);
            this.button_Save.MinimumSize = new System.Drawing.Size(180, 44);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(180, 44);
            this.button_Save.StyleController = this.dataLayoutControl1;
            this.button_Save.TabIndex = 12;
            this.button_Save.Text = "Сохранить";
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // TokenTextEdit
            // 
            this.TokenTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "Token", true));
            this.TokenTextEdit.Location = new System.Drawing.Point(247, 73);
            this.TokenTextEdit.Margin = new System.Windows.Forms.Padding(4);
            this.TokenTextEdit.Name = "TokenTextEdit";
            this.TokenTextEdit.Properties.ReadOnly = true;
            this.TokenTextEdit.Size = new System.Drawing.Size(331, 28);
            this.TokenTextEdit.StyleController = this.dataLayoutControl1;
            this.TokenTextEdit.TabIndex = 5;
            // 
            // CompanyNameTextEdit
            // 
            this.CompanyNameTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "CompanyName", true));
            this.CompanyNameTextEdit.Location = new System.Drawing.Point(247, 105);
            this.CompanyNameTextEdit.Margin = new System.Windows.Forms.Padding(4);
            this.CompanyNameTextEdit.Name = "CompanyNameTextEdit";
            this.CompanyNameTextEdit.Size = new System.Drawing.Size(331, 28);
            this.CompanyNameTextEdit.StyleController = this.dataLayoutControl1;
            this.CompanyNameTextEdit.TabIndex = 6;
            // 
            // CompanyAddressTextEdit
            // 
            this.CompanyAddressTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "CompanyAddress", true));
            this.CompanyAddressTextEdit.Location = new System.Drawing.Point(247, 137);
            this.CompanyAddressTextEdit.Margin = new System.Windows.Forms.Padding(4);
            this.CompanyAddressTextEdit.Name = "CompanyAddressTextEdit";
            this.CompanyAddressTextEdit.Size = new System.Drawing.Size(331, 28);
            this.CompanyAddressTextEdit.StyleController = this.dataLayoutControl1;
            this.CompanyAddressTextEdit.TabIndex = 7;
            // 
            // CompanyINNTextEdit
            // 
            this.CompanyINNTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "CompanyINN", true));
            this.CompanyINNTextEdit.Location = new System.Drawing.Point(247, 169);
            this.CompanyINNTextEdit.Margin = new System.Windows.Forms.Padding(4);
            this.CompanyINNTextEdit.Name = "CompanyINNTextEdit";
            this.CompanyINNTextEdit.Size = new System.Drawing.Size(331, 28);
            this.CompanyINNTextEdit.StyleController = this.dataLayoutControl1;
            this.CompanyINNTextEdit.TabIndex = 8;
            // 
            // PrinterSizeComboBoxEdit
            // 
            this.PrinterSizeComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "PrinterSize", true));
            this.PrinterSizeComboBoxEdit.EditValue = "80";
            this.PrinterSizeComboBoxEdit.Location = new System.Drawing.Point(228, 237);
            this.PrinterSizeComboBoxEdit.Margin = new System.Windows.Forms.Padding(4);
            this.PrinterSizeComboBoxEdit.Name = "PrinterSizeComboBoxEdit";
            this.PrinterSizeComboBoxEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.PrinterSizeComboBoxEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.PrinterSizeComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PrinterSizeComboBoxEdit.Properties.Items.AddRange(new object[] {
            "80",
            "58"});
            this.PrinterSizeComboBoxEdit.Size = new System.Drawing.Size(171, 28);
            this.PrinterSizeComboBoxEdit.StyleController = this.dataLayoutControl1;
            this.PrinterSizeComboBoxEdit.TabIndex = 9;
            // 
            // CashNumberTextEdit
            // 
            this.CashNumberTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "CashNumber", true));
            this.CashNumberTextEdit.Location = new System.Drawing.Point(247, 201);
            this.CashNumberTextEdit.Margin = new System.Windows.Forms.Padding(4);
            this.CashNumberTextEdit.Name = "CashNumberTextEdit";
            this.CashNumberTextEdit.Properties.ReadOnly = true;
            this.CashNumberTextEdit.Size = new System.Drawing.Size(152, 28);
            this.CashNumberTextEdit.StyleController = this.dataLayoutControl1;
            this.CashNumberTextEdit.TabIndex = 10;
            // 
            // UseCheckEdit
            // 
            this.UseCheckEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "Use", true));
            this.UseCheckEdit.Location = new System.Drawing.Point(247, 12);
            this.UseCheckEdit.Margin = new System.Windows.Forms.Padding(4);
            this.UseCheckEdit.Name = "UseCheckEdit";
            this.UseCheckEdit.Properties.Caption = "Использовать";
            this.UseCheckEdit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.UseCheckEdit.Size = new System.Drawing.Size(331, 25);
            this.UseCheckEdit.StyleController = this.dataLayoutControl1;
            this.UseCheckEdit.TabIndex = 11;
            // 
            // API_URLTextEdit
            // 
            this.API_URLTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "API_URL", true));
            this.API_URLTextEdit.Location = new System.Drawing.Point(247, 41);
            this.API_URLTextEdit.Margin = new System.Windows.Forms.Padding(4);
            this.API_URLTextEdit.Name = "API_URLTextEdit";
            this.API_URLTextEdit.Size = new System.Drawing.Size(331, 28);
            this.API_URLTextEdit.StyleController = this.dataLayoutControl1;
            this.API_URLTextEdit.TabIndex = 15;
            // 
            // ServiceClassCodeTextEdit
            // 
            this.ServiceClassCodeTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.settingsBindingSource, "ServiceClassCode", true));
            this.ServiceClassCodeTextEdit.Location = new System.Drawing.Point(247, 269);
            this.ServiceClassCodeTextEdit.Name = "ServiceClassCodeTextEdit";
            this.ServiceClassCodeTextEdit.Size = new System.Drawing.Size(331, 28);
            this.ServiceClassCodeTextEdit.StyleController = this.dataLayoutControl1;
            this.ServiceClassCodeTextEdit.TabIndex = 16;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup2});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(590, 465);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.AllowDrawBackground = false;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ItemForToken,
            this.ItemForCompanyName,
            this.ItemForCompanyAddress,
            this.ItemForCompanyINN,
            this.ItemForPrinterSize,
            this.ItemForUse,
            this.layoutControlItem1,
            this.emptySpaceItem1,
            this.layoutControlItem2,
            this.emptySpaceItem2,
            this.emptySpaceItem4,
            this.ItemForAPI_URL,
            this.ItemForCashNumber,
            this.layoutControlItem3,
            this.ItemForServiceClassCode,
            this.layoutControlItem4});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "autoGeneratedGroup0";
            this.layoutControlGroup2.Size = new System.Drawing.Size(570, 445);
            // 
            // ItemForToken
            // 
            this.ItemForToken.Control = this.TokenTextEdit;
            this.ItemForToken.Location = new System.Drawing.Point(0, 61);
            this.ItemForToken.Name = "ItemForToken";
            this.ItemForToken.Size = new System.Drawing.Size(570, 32);
            this.ItemForToken.Text = "Токен";
            this.ItemForToken.TextSize = new System.Drawing.Size(232, 19);
            // 
            // ItemForCompanyName
            // 
            this.ItemForCompanyName.Control = this.CompanyNameTextEdit;
            this.ItemForCompanyName.Location = new System.Drawing.Point(0, 93);
            this.ItemForCompanyName.Name = "ItemForCompanyName";
            this.ItemForCompanyName.Size = new System.Drawing.Size(570, 32);
            this.ItemForCompanyName.Text = "Название компании";
            this.ItemForCompanyName.TextSize = new System.Drawing.Size(232, 19);
            // 
            // ItemForCompanyAddress
            // 
            this.ItemForCompanyAddress.Control = this.CompanyAddressTextEdit;
            this.ItemForCompanyAddress.Location = new System.Drawing.Point(0, 125);
            this.ItemForCompanyAddress.Name = "ItemForCompanyAddress";
            this.ItemForCompanyAddress.Size = new System.Drawing.Size(570, 32);
            this.ItemForCompanyAddress.Text = "Адрес компании";
            this.ItemForCompanyAddress.TextSize = new System.Drawing.Size(232, 19);
            // 
            // ItemForCompanyINN
            // 
            this.ItemForCompanyINN.Control = this.CompanyINNTextEdit;
            this.ItemForCompanyINN.Location = new System.Drawing.Point(0, 157);
            this.ItemForCompanyINN.Name = "ItemForCompanyINN";
            this.ItemForCompanyINN.Size = new System.Drawing.Size(570, 32);
            this.ItemForCompanyINN.Text = "ИНН";
            this.ItemForCompanyINN.TextSize = new System.Drawing.Size(232, 19);
            // 
            // ItemForPrinterSize
            // 
            this.ItemForPrinterSize.Control = this.PrinterSizeComboBoxEdit;
            this.ItemForPrinterSize.Location = new System.Drawing.Point(0, 225);
            this.ItemForPrinterSize.Name = "ItemForPrinterSize";
            this.ItemForPrinterSize.Size = new System.Drawing.Size(391, 32);
            this.ItemForPrinterSize.Text = "Размер бумаги чек принтера";
            this.ItemForPrinterSize.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.ItemForPrinterSize.TextSize = new System.Drawing.Size(211, 19);
            this.ItemForPrinterSize.TextToControlDistance = 5;
            // 
            // ItemForUse
            // 
            this.ItemForUse.Control = this.UseCheckEdit;
            this.ItemForUse.Location = new System.Drawing.Point(0, 0);
            this.ItemForUse.Name = "ItemForUse";
            this.ItemForUse.Size = new System.Drawing.Size(570, 29);
            this.ItemForUse.Text = " ";
            this.ItemForUse.TextSize = new System.Drawing.Size(232, 19);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.button_Save;
            this.layoutControlItem1.Location = new System.Drawing.Point(202, 397);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(184, 48);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 321);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(570, 76);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.button_Cancel;
            this.layoutControlItem2.Location = new System.Drawing.Point(386, 397);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(184, 48);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 397);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(202, 48);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(391, 225);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(179, 32);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ItemForAPI_URL
            // 
            this.ItemForAPI_URL.Control = this.API_URLTextEdit;
            this.ItemForAPI_URL.Location = new System.Drawing.Point(0, 29);
            this.ItemForAPI_URL.Name = "ItemForAPI_URL";
            this.ItemForAPI_URL.Size = new System.Drawing.Size(570, 32);
            this.ItemForAPI_URL.Text = "Адрес API";
            this.ItemForAPI_URL.TextSize = new System.Drawing.Size(232, 19);
            // 
            // ItemForCashNumber
            // 
            this.ItemForCashNumber.Control = this.CashNumberTextEdit;
            this.ItemForCashNumber.Location = new System.Drawing.Point(0, 189);
            this.ItemForCashNumber.Name = "ItemForCashNumber";
            this.ItemForCashNumber.Size = new System.Drawing.Size(391, 36);
            this.ItemForCashNumber.Text = "Регистрационный номер";
            this.ItemForCashNumber.TextSize = new System.Drawing.Size(232, 19);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.button_GetCashNumber;
            this.layoutControlItem3.Location = new System.Drawing.Point(391, 189);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(179, 36);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // ItemForServiceClassCode
            // 
            this.ItemForServiceClassCode.Control = this.ServiceClassCodeTextEdit;
            this.ItemForServiceClassCode.Location = new System.Drawing.Point(0, 257);
            this.ItemForServiceClassCode.Name = "ItemForServiceClassCode";
            this.ItemForServiceClassCode.Size = new System.Drawing.Size(570, 32);
            this.ItemForServiceClassCode.Text = "ИКПУ, за обслуживание";
            this.ItemForServiceClassCode.TextSize = new System.Drawing.Size(232, 19);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.textEdit1;
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 289);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(570, 32);
            this.layoutControlItem4.Text = "Код единицы, за обслуживание";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(232, 19);
            // 
            // dxErrorProvider1
            // 
            this.dxErrorProvider1.ContainerControl = this;
            // 
            // SettingsView
            // 
            this.AcceptButton = this.button_Save;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(590, 465);
            this.Controls.Add(this.dataLayoutControl1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SettingsView";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Виртуальная касса | Настройка";
            this.Load += new System.EventHandler(this.SettingsView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).EndInit();
            this.dataLayoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TokenTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyAddressTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyINNTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PrinterSizeComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CashNumberTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.API_URLTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ServiceClassCodeTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForToken)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCompanyName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCompanyAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCompanyINN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForPrinterSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForUse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForAPI_URL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForCashNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemForServiceClassCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraDataLayout.DataLayoutControl dataLayoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.TextEdit TokenTextEdit;
        private DevExpress.XtraEditors.TextEdit CompanyNameTextEdit;
        private DevExpress.XtraEditors.TextEdit CompanyAddressTextEdit;
        private DevExpress.XtraEditors.TextEdit CompanyINNTextEdit;
        private DevExpress.XtraEditors.ComboBoxEdit PrinterSizeComboBoxEdit;
        private DevExpress.XtraEditors.TextEdit CashNumberTextEdit;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem ItemForToken;
        private DevExpress.XtraLayout.LayoutControlItem ItemForCompanyName;
        private DevExpress.XtraLayout.LayoutControlItem ItemForCompanyAddress;
        private DevExpress.XtraLayout.LayoutControlItem ItemForCompanyINN;
        private DevExpress.XtraLayout.LayoutControlItem ItemForPrinterSize;
        private DevExpress.XtraLayout.LayoutControlItem ItemForCashNumber;
        private DevExpress.XtraEditors.CheckEdit UseCheckEdit;
        private DevExpress.XtraLayout.LayoutControlItem ItemForUse;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.SimpleButton button_Save;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraEditors.SimpleButton button_GetCashNumber;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
        private System.Windows.Forms.BindingSource settingsBindingSource;
        private DevExpress.XtraEditors.TextEdit API_URLTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem ItemForAPI_URL;
        private DevExpress.XtraEditors.TextEdit ServiceClassCodeTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem ItemForServiceClassCode;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
    }
}
