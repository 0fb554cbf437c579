/*
 * One payment of an order: method name, amount and sort position.
 */
namespace Evlalix.Cafe.Library.Models
{
    public class OrderPayment
    {
        public int SortIndex { get; set; }
        public string Method { get; set; }
        public decimal Amount { get; set; }
    }
}
