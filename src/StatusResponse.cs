/*
 * Carries a numeric status, a message and an untyped result payload.
 */
namespace OMSDataSync
{
    public class StatusResponse
    {
        public int status { get; set; }
        public string message { get; set; }
        public object Result { get; set; }

    }
}
