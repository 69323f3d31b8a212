/*
 * Platform type values: Internal is zero, the next two members are one and two, and NASDK is fixed
 * at ten.
 */
namespace Protocols
{
    public enum EPTYPE
    {
        Internal,
        MomoSDK,
        MultiSDK,
        NASDK = 10
    }
}
