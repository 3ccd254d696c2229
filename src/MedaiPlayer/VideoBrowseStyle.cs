namespace VRPlayer.MedaiPlayer
{
    /// <summary>
    /// The names are saved in PlayerPrefs under BROWSE_STYLE_PREF_KEY, so keep them unchanged.
    /// </summary>
    public enum VideoBrowseStyle
    {
        FlatStyle,
        FolderStyle
    }
}
