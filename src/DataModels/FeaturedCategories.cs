/*
 * JSON shapes for the paged category list response; JsonUtility fills the public fields by name,
 * and each FeaturedCategory later becomes a key in VideoCategory's featured dictionary.
 */
using System.Collections.Generic;

namespace VRPlayer.DataModels {

	[System.Serializable]
	public class FeaturedCategories {
		public string count;
		public string next;
		public string previous;
		public List<FeaturedCategory> results;
	}

	[System.Serializable]
	public class FeaturedCategory {
		public string id;
		public string name;
		public override string ToString() {
			return string.Format("[FeaturedCategory: id={0}, name={1}]", id, name);
		}
	}
}
