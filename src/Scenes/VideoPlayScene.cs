namespace VRPlayer.Scenes
{
    /// <summary>
    /// The VideoPlayer scene. BaseScene places its rig at the origin and wires the recenter
    /// controller into the video controls.
    /// </summary>
    public class VideoPlayScene : BaseScene
    {
    }
}
