namespace MODEL
{
    /// <summary>
    /// 服务调用的身份头
    /// </summary>
    public class HeaderAuthentication
    {
    }
}
