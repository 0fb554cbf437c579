/*
 * Stores raw image bytes under a string Id in the ItemImages table.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("ItemImages")]
    public class ItemImage
    {
        public string Id {get;set;}
        public byte[] Bytes {get;set;}
    }
}
