using System.Collections.Generic;

namespace VRPlayer.DataModels {
	/// <summary>
	/// One page of featured videos for a category.
	/// </summary>
	[System.Serializable]
	public class FeaturedVideos {
		public string count;
		public string next;
		public string previous;
		public List<FeaturedVideoMedia> results;
	}
}
