namespace VRPlayer.Plugins
{
    /// <summary>
    /// The iOS counterpart of DataServicePlugin; the Android build calls none of it.
    /// </summary>
    public class IOSDataServicePlugin
    {
        private static IOSDataServicePlugin instance;

        public static IOSDataServicePlugin Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IOSDataServicePlugin();
                }
                return instance;
            }
        }
    }
}
