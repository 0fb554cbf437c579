/*
 * Connection settings for the order queue. Use is off by default, so nothing is published until it
 * is turned on. The other defaults point at a broker on the local machine.
 */
namespace Evlalix.Cafe.Core.Services
{
    public class QueueSettings
    {
        public bool Use { get; set; }
        public string HostName { get; set; } = "localhost";
        public string UserName { get; set; } = "jet";
        public string Password { get; set; } = "YOUR_PASSWORD";
        public string VirtualHost { get; set; } = "/";
        public string Exchange { get; set; } = "order.exchange";
        public string Queue { get; set; } = "order.queue";
    }
}
