/*
 * Date editor that refuses dates before 1 January 1753, which is the lowest SQL Server datetime
 * value. It stores DateTime.MinValue as a null edit value and also offers the edit value as a
 * nullable DateTime.
 */
namespace EVLALIX.Controls.EditControls
{
    using System;
    using DevExpress.XtraEditors;

    public class DateEditEx : DateEdit
    {
        public static readonly DateTime SQLMinDate = new DateTime(1753, 1, 1);

        public DateEditEx()
        {
            this.Properties.MinValue = SQLMinDate;
        }

        public DateTime? EditValueNullable
        {
            // DBNull and null both read as null; any other value must already be a DateTime or the
            // cast throws.
            get { return this.EditValue == DBNull.Value ? null : (DateTime?)this.EditValue; }
            set { this.EditValue = value; }
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }

            set
            {
                // Convert.ToDateTime returns DateTime.MinValue for null, so both null and an unset
                // DateTime end up stored as null. A value that Convert cannot read as a date
                // throws here.
                if (value != DBNull.Value && Convert.ToDateTime(value) == DateTime.MinValue)
                {
                    base.EditValue = null;
                    return;
                }

                base.EditValue = value;
            }
        }
    }
}
