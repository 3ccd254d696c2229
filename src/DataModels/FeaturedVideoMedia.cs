using System;
using System.Collections.Generic;

using VRPlayer.Constants;

namespace VRPlayer.DataModels
{

	/*
	 *      "id": 188,
	 *      "title": "\u52a8\u4f5c\u5927\u7247 - 360\u5ea6\u89c6\u9891",
	 *      "cover_image": "<cover image url>",
	 *      "render_type": 0,
	 *      "sources": [
	 *          {
	 *              "url": "<video url>",
	 *              "media_type": 1,
	 *              "quality": 4,
	 *              "codec": 2,
	 *              "bit_rate": 19111848,
	 *              "width": 3840,
	 *              "height": 2160
	 *          }
	 *      ]
	 */ 
	[Serializable]
	public class FeaturedVideoMedia : BaseVideoMedia
	{
		/// <summary>
		/// Server render_type codes; only 0 maps to a panoramic default here.
		/// </summary>
		private const int RENDER_TYPE_360 = 0;
		private const int RENDER_TYPE_STEREO_SBS = 1;
		public string title;
		public string cover_image;
		public int render_type;
		public List<Source> sources;

		public override string Name
		{
			get { return title; }
			set { title = value; }
		}

		public override string ThumbnailPath
		{
			get { return cover_image; }
			set { cover_image = value; }
		}

		/// <summary>
		/// Read-only view of the JSON list, which InitJsonConvertDefaultSource reorders in place.
		/// </summary>
		public List<Source> Sources
		{
			get { return sources; }
		}

		public Source CurrentSource {
			get;
			set;
		}

		/*
		 * Overrides BaseVideoMedia.Path: the current source's url, else the stored path.
		 */
		public override string Path
		{
			get
			{
				return CurrentSource != null ? CurrentSource.url : base.Path;
			}
		}

		/// <summary>
		/// Default comes from the server's render_type, not from PlayerPrefs: 0 gives PANORAMIC and
		/// any other code gives MONO.
		/// </summary>
		public override string RenderType
		{
			get
			{       
				if (renderType != null)
				{
					return renderType;
				}
				// default render type
				if (render_type == FeaturedVideoMedia.RENDER_TYPE_360)
				{
					renderType = VideoRenderType.PANORAMIC;
					PersistRenderType();
				}
				else {
					renderType = VideoRenderType.MONO;
					PersistRenderType();
				}

				return renderType;
			}
		}

        /// <summary>
        /// Sorts the sources by pixel count, largest first, and selects the first one that is not
        /// _4K. If all are _4K, CurrentSource stays unset.
        /// </summary>
        public void InitJsonConvertDefaultSource()
        {
            if(sources != null)
            {
                sources.Sort((x, y) =>
                {
                    return (y.width * y.height) - (x.width * x.height);     
                });
                foreach(Source source in sources)
                {
                    if(source.quality != VideoDefinitionType._4K)
                    {
                        CurrentSource = source;
                        break;
                    }
                }
                if (CurrentSource != null && !string.IsNullOrEmpty(CurrentSource.url))
                {
                    Path = CurrentSource.url;
                }
            }
        }

		/// <summary>
		/// Does nothing until a default source has been chosen; if no source has the requested
		/// quality, the current one is kept.
		/// </summary>
		public void SetDefinition(VideoDefinitionType videoDefinitionType){
			if (CurrentSource == null) {
				return;
			}
			foreach (Source source in Sources) {
				if(source.quality == videoDefinitionType) {
					CurrentSource = source;
					break;
				}
			}
		}
	}
}
