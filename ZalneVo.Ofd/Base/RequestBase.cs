/*
 * Token and API method name carried by each request the operations post.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalneVo.Ofd.Base
{
    public abstract class RequestBase
    {
        public string Token { get; set; }
        public string Method { get; set; }

    }
}
