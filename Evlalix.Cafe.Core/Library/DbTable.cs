/*
 * Maps a table in the hall plan: name, hall, service percentage, default waiter, size and
 * position, service type, time pricing and the current order. GetModel converts stored geometry to
 * pixels against the primary screen and attaches the current order's model. Building a table model
 * therefore also builds that order with its merged item lines.
 */
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows.Forms;

namespace Evlalix.Cafe.Core.Library
{
    [Table("Tables")]
    public class DbTable : BaseObject<Guid>
    {
        public DbTable()
            : base()
        {
        }
        public DbTable(Guid Id)
            : base(Id)
        {
        }
        [Required]
        [StringLength(50)]
        public string Name
        {
            get;
            set;
        }
        public int HallId
        {
            get;
            set;
        }
        /// <summary>
        /// Looks up the hall name through TableHallManager on every read and puts it in parentheses
        /// after Name, such as "5 (Terrace)".
        /// </summary>
        public string FullName => Name + " (" + TableHallManager.GetHallName(HallId) + ")";
        public decimal ServicePercentage { get; set; }
        [ForeignKey("DefaultWaiter")]
        public Guid DefaultWaiterId
        {
            get;
            set;
        }
        public virtual DbUser DefaultWaiter
        {
            get;
            set;
        }
        /// <summary>
        /// Width, Height, LocationX and LocationY values below 1 are read as fractions of the
        /// primary screen, and values of 1 and above as pixels.
        /// </summary>
        public decimal Width
        {
            get;
            set;
        }
        public decimal Height
        {
            get;
            set;
        }
        public decimal LocationX
        {
            get;
            set;
        }
        public decimal LocationY
        {
            get;
            set;
        }
        public ServiceType ServiceType { get; set; }
        [ForeignKey("CurrentOrder")]
        public int? CurrentOrderId { get; set; }
        public virtual DbOrder CurrentOrder { get; set; }
        public Guid? PriceForTimeItemId { get; set; }
        public TablePriceChargeMethod PriceChargeMethod { get; set; }
        public virtual ICollection<DbOrder> Orders
        {
            get;
            set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "<Pending>")]
        public Evlalix.Cafe.Library.Models.Table GetModel()
        {
            var Table = new Evlalix.Cafe.Library.Models.Table(this);
            Table.Name = this.Name;
            Table.HallId = this.HallId;
            Table.ServicePercentage = this.ServicePercentage;
            Table.DefaultWaiter = this.DefaultWaiter != null ? this.DefaultWaiter.Name : string.Empty;
            Table.DefaultWaiterId = this.DefaultWaiterId;
            // With a 1920×1080 primary screen, Width 0.25 gives 480 and LocationY 0.5 gives 540,
            // while Width 120 stays 120. The int cast truncates fractions of a pixel, and the
            // result depends on the display of the machine running it.
            Table.Width = (int)(Width < 1 ? Width * Screen.PrimaryScreen.Bounds.Width : Width);
            Table.Height = (int)(Height < 1 ? Height * Screen.PrimaryScreen.Bounds.Height : Height);
            Table.LocationX = (int)(LocationX < 1 ? LocationX * Screen.PrimaryScreen.Bounds.Width : LocationX);
            Table.LocationY = (int)(LocationY < 1 ? LocationY * Screen.PrimaryScreen.Bounds.Height : LocationY);

            Table.ServiceType = this.ServiceType;
            Table.PriceForTimeItemId = PriceForTimeItemId;
            Table.PriceChargeMethod = PriceChargeMethod;
            // Order is set only when CurrentOrder is loaded, and then with its items.
            if (CurrentOrder != null)
            {
                Table.Order = CurrentOrder.GetModel();
            }
            return Table;
        }
    }
}
