/*
 * Enumerates three ad sizes, valued 0 to 2 in declaration order.
 */
namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250,
    }
}
