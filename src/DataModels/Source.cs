/*
 * One downloadable encoding of a featured video as parsed from JSON, with a helper that turns its
 * quality into a translated label.
 */
using VRPlayer.Constants;
using VRPlayer.i18n;

namespace VRPlayer.DataModels {

	[System.Serializable]
	public class Source {
		public string url;
		public int media_type;
		public VideoDefinitionType quality;
		public int codec;
		public int bit_rate;
		public int width;
		public int height;
		/// <summary>
		/// Picks the translation key for the quality; any value without its own case uses the
		/// generic DEFINITION key.
		/// </summary>
		public string Transform() {
			switch(quality) {
			case VideoDefinitionType.SD :
				return Translation.GetLanguage ("DEFINITION_SD");
			case VideoDefinitionType.HD :
				return Translation.GetLanguage ("DEFINITION_HD");
			case VideoDefinitionType.FHD :
				return Translation.GetLanguage ("DEFINITION_FHD");
			case VideoDefinitionType._4K :
				return Translation.GetLanguage ("DEFINITION_4K");
			case VideoDefinitionType.LD :
				return Translation.GetLanguage ("DEFINITION_LD");
			default : 
				return Translation.GetLanguage ("DEFINITION");
			}
		}
	
	}
}
