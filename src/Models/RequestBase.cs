/*
 * Defines the base shapes for service traffic. Requests carry an access code and an auth token.
 * Responses carry a status flag, a message, an ID, a balance, a message count, an activity flag
 * and three message texts.
 */
namespace Models
{
    public class RequestBase
    {
        public string AccessCode { get; set; }
        public string AuthToken { get; set; }
    }
    public class ResponseBase
    {
        public string Message { get; set; }
        public bool Status { get; set; }
        public int ID { get; set; }
        public decimal Common_Balance { get; set; }
        public int Common_MessageCount { get; set; }
        public bool Common_Active { get; set; }
        public string Common_ScrollMsg { get; set; }
        public string Common_FlashMsg { get; set; }
        public string Common_BroadcastMsg { get; set; }
    }
}
