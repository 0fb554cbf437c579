/*
 * Maps a shop in Shops with an int key: its name, the printer name tied to it and a PrintAnyOrders
 * flag. GetModel copies those three fields into the library Shop model, which also receives this
 * object through its constructor.
 */
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("Shops")]
    public class DbShop : BaseObject<int>
    {
        public DbShop()
            : base()
        {
        }
        public DbShop(int Id)
            : base(Id)
        {
        }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(250)]
        public string PrinterName { get; set; }
        public bool PrintAnyOrders { get; set; }
        public Evlalix.Cafe.Library.Models.Shop GetModel()
        {
            var Shop = new Evlalix.Cafe.Library.Models.Shop(this);
            Shop.Name = this.Name;
            Shop.PrinterName = this.PrinterName;
            Shop.PrintAnyOrders = this.PrintAnyOrders;
            return Shop;
        }
    }
}
