/*
 * Reply envelope: pages check Result, show Message, and parse Data's text.
 */
namespace DalsaVio.Model
{
    public class MobileResult
    {
        public bool Result { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
