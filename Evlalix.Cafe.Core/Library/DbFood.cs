/*
 * Maps a food row in the Foods table, keyed by Guid through BaseObject, with price, stock,
 * packaging and tax fields and links to a category and a shop. GetModel flattens it into the
 * library Food model, turning Category and Shop into their names rather than objects, so the model
 * links back only through the ids.
 */
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Evlalix.Cafe.Core.Library
{
    [Table("Foods")]
    public class DbFood : BaseObject<Guid>
    {
        public DbFood()
            : base()
        {
        }
        public DbFood(Guid Id)
            : base(Id)
        {
        }
        public Evlalix.Cafe.Library.Models.FoodType Type { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        public int SortOrder { get; set; }
        /// <summary>
        /// CategoryId and ShopId are non-nullable ints, so every food row must point to a category
        /// and a shop.
        /// </summary>
        [ForeignKey("Category")]
        public int CategoryId { get; set; }
        public virtual DbFoodCategory Category { get; set; }
        [ForeignKey("Shop")]
        public int ShopId { get; set; }
        public virtual DbShop Shop { get; set; }
        public bool SaleIsBlocked { get; set; }
        public int PiecesInUnit { get; set; }
        public decimal Rest { get; set; }
        public decimal CostPrice { get; set; }
        public decimal Price { get; set; }
        public string ImageId { get; set; }
        public string Notes { get; set; }
        [StringLength(17)]
        public string IdentityCode { get; set; }
        public int? PackageCode { get; set; }
        [StringLength(50)]
        public string PackageName { get; set; }
        /// <summary>
        /// A nullable byte, so VAT holds 0 to 255 or no value at all.
        /// </summary>
        public byte? VAT { get; set; }
        [StringLength(250)]
        public string ModifiersLine { get; set; }
        /// <summary>
        /// Copies each scalar field. When Category or Shop was not loaded (null), the model gets an
        /// empty name, while CategoryId and ShopId still carry the link.
        /// </summary>
        public Evlalix.Cafe.Library.Models.Food GetModel()
        {
            return new Evlalix.Cafe.Library.Models.Food(this)
            {
                Type = this.Type,

                Name = this.Name,
                SortOrder = this.SortOrder,
                Category = this.Category != null ? this.Category.Name : string.Empty,
                CategoryId = this.CategoryId,
                ShopId = this.ShopId,
                Shop = this.Shop != null ? this.Shop.Name : string.Empty,

                SaleIsBlocked = this.SaleIsBlocked,

                PiecesInUnit = this.PiecesInUnit,
                Rest = this.Rest,
                CostPrice = this.CostPrice,
                Price = this.Price,

                ImageId = ImageId,
                Notes = Notes,
                ModifiersLine = this.ModifiersLine,
                IdentityCode = this.IdentityCode,
                PackageCode = this.PackageCode,
                PackageName = this.PackageName,
                VAT = this.VAT
            };
        }
    }
}
