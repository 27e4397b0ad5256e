/*
 * Two provider delegates; the failure one also carries a string reason.
 */
namespace BestHTTP.SignalRCore
{
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);

    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}
