/*
 * On load, this DevExpress bar manager turns off toolbar customization. Depending on BarType, it
 * makes sure a single docked top or bottom bar exists as MainMenu and runs that bar's permission
 * check. It then locks the bar's options before the base load runs.
 */
using DevExpress.XtraBars;


namespace EVLALIX.Controls.BarControls
{
    public class BarManagerEx : BarManager
    {
        protected override void OnLoaded()
        {
            //Явное вхождение о недопустимости дефолтных действий сделанных DevExpress

            this.AllowShowToolbarsPopup = false;
            this.AllowQuickCustomization = false;
            this.AllowCustomization = false;
            switch (BarType)
            {
                case BarType.TopBar:
                    // When the first bar is already a TopBar, the existing bars are kept and
                    // MainMenu is used as it is already set.
                    if (this.Bars.Count == 0 || !(this.Bars[0] is TopBar))
                    {
                        // Clearing drops every other bar, so the manager ends up with just this
                        // one.
                        this.Bars.Clear();
                        TopBar topBar = new TopBar();
                        topBar.BarName = "MainMenu";
                        this.Bars.Add(topBar);
                        topBar.DockStyle = BarDockStyle.Top;
                        this.MainMenu = topBar;
                    }
                    (this.MainMenu as TopBar).CheckPermission();
                    break;
                case BarType.BottomBar:
                    if (this.Bars.Count == 0 || !(this.Bars[0] is BottomBar))
                    {
                        this.Bars.Clear();
                        BottomBar bottomBar = new BottomBar();
                        bottomBar.BarName = "BottomMenu";
                        this.Bars.Add(bottomBar);
                        bottomBar.DockStyle = BarDockStyle.Bottom;
                        this.MainMenu = bottomBar;
                    }
                    (this.MainMenu as BottomBar).CheckPermission();
                    break;
                // Default leaves the bars untouched and skips the permission check.
                case BarType.Default:
                    break;
            }
            // Under Default, MainMenu may never have been set, so it can be null here.
            if (this.MainMenu != null)
            {
                this.MainMenu.OptionsBar.AllowQuickCustomization = false;
                this.MainMenu.OptionsBar.DisableClose = true;
                this.MainMenu.OptionsBar.DisableCustomization = true;
                this.MainMenu.OptionsBar.DrawDragBorder = false;
                this.MainMenu.OptionsBar.UseWholeRow = true;
            }
            base.OnLoaded();
        }
        public BarType BarType { get; set; }
    }
}
