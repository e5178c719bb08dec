/*
 * Holder for an agent id, a user id and a password, with no logic.
 */
namespace PrireRex.Model
{
    public class UserLoginPush
    {
        public string AgentId { get; set; }
        public string Password { get; set; }
        public string UserId { get; set; }
    }
}
