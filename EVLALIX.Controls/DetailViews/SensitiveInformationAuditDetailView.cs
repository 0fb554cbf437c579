/*
 * Dialog that lists sensitive-information audit records for one object, a page at a time, with
 * each record's property changes shown as a nested grid level. SetAuditObject stores the object.
 * The Shown event and every paging change call LoadData. The base LoadData fetches nothing itself:
 * when the object has a nonempty rowguid it only shows progress. LoadCompleted then hides
 * progress, reads the PageList from the completed result and binds it to the grid and the paging
 * control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using EVLALIX.Controls.Helpers;
using EVLALIX.Controls.Helpers.Delegates;
using EVLALIX.Controls.ListViews;
using EVLALIX.Library.Models.Audit;
using DevExpress.XtraEditors;

namespace EVLALIX.Controls.DetailViews
{
	public partial class SensitiveInformationAuditDetailView : EVLALIX.Controls.Forms.FormBase
	{
        /// <summary>
        /// Object whose history is shown; when it is null, AuditObjectRowGuid gives Guid.Empty.
        /// </summary>
        protected object AuditObject = null;

        /// <summary>
        /// Gets and sets the layout item's label ("Объект:" initially), not the form title.
        /// </summary>
        protected string Caption
        {
            get
            {
                return this.lciObject.Text;
            }
            set
            {
                this.lciObject.Text = value;
            }
        }

		public SensitiveInformationAuditDetailView()
		{
			InitializeComponent();
            PagingControl.OnPagingChanged += OnPagingChanged;
		}

        /// <summary>
        /// Shows the object's ToString() in the label, or a fixed placeholder text for null. It
        /// does not reload, so LoadData must run afterwards unless the form has yet to be shown.
        /// </summary>
        public virtual void SetAuditObject(Object AuditObject)
        {
            this.AuditObject = AuditObject;
            if (AuditObject != null)
            {
                ObjectLabelControl.Text = AuditObject.ToString();
            }
            else
            {
                ObjectLabelControl.Text = "Не указан";
            }
        }

        /// <summary>
        /// Returns true when a load was started, and false when there is no rowguid; in that case
        /// the grid is emptied and paging reset.
        /// </summary>
        public virtual Boolean LoadData()
        {
            if (AuditObjectRowGuid() != Guid.Empty)
            {
                ProgressControl.ShowProgress(this);
                return true;

            }
            else
            {
                modelBindingSource.DataSource = new List<SensitiveInformationAudit>();
                PagingControl.SetPageInfo(null);
                return false;
            }

            
        }

        /// <summary>
        /// Progress is hidden before any check, so it closes on every outcome. Returns false for
        /// null args or an error, with a timeout shown as a warning rather than an error; otherwise
        /// returns true after binding the page, or an empty list when Result is null.
        /// </summary>
        public virtual bool LoadCompleted<T>(T CompletedEventArgs) where T : AsyncCompletedEventArgs
        {
            ProgressControl.HideProgress(this);
            if (CompletedEventArgs != null)
            {
                if (CompletedEventArgs.Error != null)
                {
                    if (CompletedEventArgs.Error is System.TimeoutException)
                    {
                        MessageHelper.ShowWarningMessageBox("Операция займет много времени. Пока вы можете продолжать другии действии.");

                    }
                    else
                    {
                        MessageHelper.ShowError(CompletedEventArgs.Error);
                    }
                    return false;

                }

                // Result is read by name, so the args may be any AsyncCompletedEventArgs subtype
                // that exposes it.
                EVLALIX.Library.SystemModels.PageList<EVLALIX.Library.Models.Audit.SensitiveInformationAudit> pageList = PropertyInfoEx.GetProperty<EVLALIX.Library.SystemModels.PageList<SensitiveInformationAudit>>(CompletedEventArgs, "Result");

                if (pageList != null)
                {
                    // Mono's grid keeps the current row's index when the page is swapped, which a
                    // shorter page may not have: the first row is made current beforehand.
                    modelBindingSource.Position = 0;
                    modelBindingSource.DataSource = pageList.Collection;
                    PagingControl.SetPageInfo(pageList);
                }
                else
                {
                    modelBindingSource.DataSource = new List<SensitiveInformationAudit>();
                    PagingControl.SetPageInfo(null);
                }
                return true;
			}
			return false;
		}

        /// <summary>
        /// Reads a property named exactly rowguid by reflection; the unboxing cast requires its
        /// value to be a boxed Guid. A null object, or one without that property, yields
        /// Guid.Empty.
        /// </summary>
        public Guid AuditObjectRowGuid()
        {
            if (this.AuditObject != null)
            {
                PropertyInfo pAuditObjectRowGuid = this.AuditObject.GetType().GetProperty("rowguid");
                if (pAuditObjectRowGuid != null)
                {
                    return (Guid)pAuditObjectRowGuid.GetValue(this.AuditObject, null); 
                }
            }
            return Guid.Empty;
        }

		private void SensitiveInformationAuditDetailView_Shown(object sender, EventArgs e)
		{
			LoadData();
		}

		/// <summary>
		/// Clears any cancel request set before this override, and hides the form before the base
		/// method raises Closing.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			e.Cancel = false;
			this.Hide();
			base.OnClosing(e);
		}

        /// <summary>
        /// Subscribed in the constructor.
        /// </summary>
        void OnPagingChanged(Object sender)
        {
            LoadData();
        }
	}
}
