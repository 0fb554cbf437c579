/*
 * Base user control that adds property-change notification and a design-time flag. Derived
 * controls raise PropertyChanged through NotifyPropertyChanged and read IsDesignModeCustom.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace EVLALIX.Controls.Containers
{

    public class XtraUserControl : DevExpress.XtraEditors.XtraUserControl, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Static, so every instance shares the value written by the latest constructor call.
		/// </summary>
		private static bool isDesignModeCustom;
        protected bool IsDesignModeCustom
        {
            [DebuggerStepThrough]
            get
            {
                return isDesignModeCustom;
            }
        }
		
		public XtraUserControl() : base()
		{
            // True when the current process name contains "devenv".
            isDesignModeCustom = !(Process.GetCurrentProcess().ProcessName.IndexOf("devenv") == -1);
		}

        protected void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
    }
}
