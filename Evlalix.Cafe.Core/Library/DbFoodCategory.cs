/*
 * Maps a row of FoodCategories with an int key, name, sort order and image id. Categories nest
 * through an optional link to a parent category. GetModel copies the scalar fields and the parent
 * id only.
 */
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Evlalix.Cafe.Core.Library
{
    [Table("FoodCategories")]
    public class DbFoodCategory : BaseObject<int>
    {
        public DbFoodCategory()
            : base()
        {
        }
        public DbFoodCategory(int Id)
            : base(Id)
        {
        }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        public int SortOrder { get; set; }
        public string ImageId { get; set; }
        /// <summary>
        /// A null ParentId marks a top-level category. GetModel never reads the Parent object, so
        /// it need not be loaded.
        /// </summary>
        [ForeignKey("Parent")]
        public int? ParentId { get; set; }
        public DbFoodCategory Parent { get; set; }
        [SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "<Pending>")]
        public Evlalix.Cafe.Library.Models.FoodCategory GetModel()
        {
            var Category = new Evlalix.Cafe.Library.Models.FoodCategory(this);
            Category.Name = this.Name;
            Category.SortOrder = this.SortOrder;
            Category.ImageId = this.ImageId;
            Category.ParentId = this.ParentId;
            return Category;
        }
    }
}
