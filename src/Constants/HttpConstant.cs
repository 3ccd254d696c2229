/*
 * Base address of the backend server, kept as a static readonly field, so its value is read at run
 * time rather than copied into callers.
 */
namespace VRPlayer.Constants
{
    public class HttpConstant
    {
        public static readonly string SERVER_ADDRESS = "http://api.video-service.example/";
    }
}
