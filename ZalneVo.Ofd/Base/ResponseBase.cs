/*
 * Shared reply fields; success means Error holds the string "false".
 */
namespace ZalneVo.Ofd.Base
{
    public abstract class ResponseBase
    {
        public string Error { get; set; }
        public string Message { get; set; }
        public bool IsSuccess { get => Error == "false"; }
    }
}
