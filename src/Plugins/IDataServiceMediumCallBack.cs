using System.Collections.Generic;
using VRPlayer.DataModels;

namespace VRPlayer.Plugins
{
    /// <summary>
    /// What the gallery plugin reports while it lists and scans the device's videos.
    /// </summary>
    public interface IDataServiceMediumCallBack
    {
        void OnPublishVideoMedia(LocalVideoMedia videoMedia);
        void OnUpdateThumbnailData(LocalVideoMedia videoMedia);
        void OnSearchCompleted();
        void OnGetVideosCompleted(List<LocalVideoMedia> videoMedias);
    }
}
