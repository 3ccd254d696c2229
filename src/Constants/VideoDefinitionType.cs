namespace VRPlayer.Constants
{
    /// <summary>
    /// The server's quality codes: 0 to 4, where 4 is a 3840x2160 source.
    /// </summary>
    public enum VideoDefinitionType
    {
        LD  = 0,
        SD  = 1,
        HD  = 2,
        FHD = 3,
        _4K = 4
    }
}
