/*
 * Holds a logged-in user's data: a numeric Code and a Message, plus agent, location, login type,
 * service type, session and credential strings. GlobalClass.LUserInfo is a static field of this
 * type.
 */
namespace PrireRex.Model
{
    /// <summary>
    /// 角色类：用户登录退出超时注销
    /// </summary>
    public class LoginUserInfo
    {


        public int Code { get; set; }
        public string Message { get; set; }

        public string AgentId { get; set; }
        public string AgentUrl { get; set; }
        public string Location { get; set; }
        public string LoginType { get; set; }
        public string ServiceType { get; set; }
        public string SessionId { get; set; }
        public string UserCelId { get; set; }
        public string UserPassword { get; set; }

    }
}
