/*
 * A base list control that docks a paging bar at the bottom and routes the grid view and main menu
 * through it. When the bar reports a paging change while visible, the data is reloaded with
 * LoadData, which shows a progress indicator and raises OnListChanged. Derived screens start async
 * work in their overrides and call LoadComplete or SaveCompleted from completion handlers; these
 * hide the progress indicator and turn the async result into a bool, showing errors along the way.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVLALIX.Library.SystemModels;
using DevExpress.XtraBars;
using EVLALIX.Controls.Containers;
using EVLALIX.Controls.GridControls;
using EVLALIX.Controls.Helpers;
using EVLALIX.Library.Enums;

namespace EVLALIX.Controls.ListViews
{
    public class ListViewBase : XtraUserControl
    {
        #region Events

        public event Helpers.Delegates.VoidEventHandler<int> OnListChanged; // Событие перезагрузки списка

        #endregion

        #region Properties

        /// <summary>
        /// Static, so every instance shares one flag, overwritten by each constructor with the same
        /// process-name check.
        /// </summary>
        private static bool isDesignModeCustom;
        /// <summary>
        /// Визуальный режим
        /// </summary>
        protected bool IsDesignModeCustom
        {
            [DebuggerStepThrough]
            get { return isDesignModeCustom; }
        }

        private string caption;
        /// <summary>
        /// Заголовок формы
        /// </summary>
        public virtual string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                // The notification is raised on every assignment, even when the value is
                // unchanged.
                NotifyPropertyChanged("Caption");
            }
        }

        /// <summary>
        /// Видимость нижней навигационной панели
        /// </summary>
        protected bool ShowPagingControl
        {
            // Hiding the bar also stops paging changes from triggering LoadData and turns off the
            // GridView check in OnLoad.
            get { return this.PagingControl.Visible; }
            set { this.PagingControl.Visible = value; }
        }

        /// <summary>
        /// Главное меню
        /// </summary>
        public DevExpress.XtraBars.Bar MainBar
        {
            get { return PagingControl.MainMenu; }
            set { this.PagingControl.MainMenu = value; }
        }

        /// <summary>
        /// Представление таблицы
        /// </summary>
        public GridViewEx GridView
        {
            get { return PagingControl.GridView; }
            set { this.PagingControl.GridView = value; }
        }

        #endregion

        #region Constructors (1)  
        /// <summary>
        /// Инициализация контрола
        /// </summary>
        public ListViewBase()
        {
            InitializeComponent();
            // The case-sensitive check is true only when the hosting process name contains
            // "devenv".
            isDesignModeCustom = Process.GetCurrentProcess().ProcessName.IndexOf("devenv") != -1;

            // This must follow InitializeComponent, because PagingControl is created there.
            this.PagingControl.OnPagingChanged += OnPagingChanged;
        }

        #endregion

        #region Methods (5) 

        // Public Methods (2) 

        public virtual void LoadData()
        {
            ProgressControl.ShowProgress(this);
            // Handlers always receive 0 as the argument here.
            if (OnListChanged != null)
                OnListChanged(this, 0);
        }

        /// <summary>
        /// Returns true only when the args carry a non-null "Result" ActionResult equal to Success.
        /// Null args or a null result give false with no message, and an Error gives false after
        /// showing it.
        /// </summary>
        public virtual bool LoadComplete<T>(T CompletedEventArgs) where T : AsyncCompletedEventArgs
        {
            ProgressControl.HideProgress(this);
            if (CompletedEventArgs != null)
            {
                if (CompletedEventArgs.Error != null)
                {
                    MessageHelper.ShowError(CompletedEventArgs.Error);
                    return false;
                }
                // The result is read by property name, so it works with any generated
                // completion-args type exposing "Result".
                ActionResult result = PropertyInfoEx.GetProperty<ActionResult>(CompletedEventArgs, "Result");
                if (result != null)
                {
                    if (result != ActionResults.Success)
                        MessageHelper.ShowResult(result, false);
                    else
                        return true;
                }
            }
            return false;
        }

        // Protected Methods (2) 

        protected virtual bool SaveCompleted<T>(T CompletedEventArgs, bool? SetDialogResult = true) where T : AsyncCompletedEventArgs
        {
            ProgressControl.HideProgress(this);
            if (CompletedEventArgs != null)
            {
                if (CompletedEventArgs.Error != null)
                {
                    MessageHelper.ShowError(CompletedEventArgs.Error);
                }
                else
                {
                    ActionResult result = PropertyInfoEx.GetProperty<ActionResult>(CompletedEventArgs, "Result");
                    if (result != null)
                    {
                        if (result != ActionResults.Success)
                            MessageHelper.ShowResult(result, false);
                        else
                            return true;
                    }
                    else
                    {
                        // When no ActionResult is found, "Result" is read again as the
                        // ActionResults enum. A non-success enum value then gets a message box.
                        var resultEnum = PropertyInfoEx.GetPropertyEnum<ActionResults>(CompletedEventArgs, "Result");
                        if (resultEnum != ActionResults.Success)
                            MessageHelper.ShowErrorMessageBox(resultEnum);
                        else
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only shows progress, which stays up until a completion method hides it.
        /// </summary>
        protected virtual void Delete()
        {
            ProgressControl.ShowProgress(this);
        }

        // Private Methods (1) 

        private void OnPagingChanged(object sender)
        {
            if (this.PagingControl.Visible) // if paging available
                LoadData();
        }

        #endregion

        #region Designer Generated Code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Public field created in InitializeComponent; the MainBar and GridView properties read
        /// and write through it.
        /// </summary>
        public PagingControl PagingControl;

        /// <summary>
        /// base.OnLoad runs first, so Load handlers can still assign GridView before the check.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // At runtime, a visible paging bar without a GridView stops loading with an exception.
            if (!IsDesignModeCustom && this.PagingControl.Visible && this.GridView == null)
                throw new Exception("GridView не выбран");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The paging bar is pinned to a 24-pixel height by equal minimum and maximum sizes, with 0
        /// width meaning no width limit.
        /// </summary>
        private void InitializeComponent()
        {
            this.PagingControl = new PagingControl();
            this.SuspendLayout();
            // 
            // PagingControl
            // 
            this.PagingControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PagingControl.GridView = null;
            this.PagingControl.Location = new System.Drawing.Point(0, 126);
            this.PagingControl.MainMenu = null;
            this.PagingControl.MaximumSize = new System.Drawing.Size(0, 24);
            this.PagingControl.MinimumSize = new System.Drawing.Size(0, 24);
            this.PagingControl.Name = "PagingControl";
            this.PagingControl.Size = new System.Drawing.Size(646, 24);
            this.PagingControl.TabIndex = 0;
            // 
            // ListViewBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PagingControl);
            this.Name = "ListViewBase";
            this.Size = new System.Drawing.Size(646, 150);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
