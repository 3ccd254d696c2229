/*
 * Fetches featured content from the server with Unity WWW coroutines and stores it in the
 * manager's FEATURED_VIDEO category. RequestFeatureData loads the category list, then each
 * category's videos one request at a time; it picks a default source for every video and adds the
 * category with its videos. The getters below read back from that same category. The lang query
 * value is fixed at construction: 0 when LocaleLuaguageUtils.isCN() is true, otherwise 1. The
 * index helpers treat the first two categories' videos as one concatenated list.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using VRPlayer.Constants;
using VRPlayer.Utils;

/**
 * /video/categories/?lang=
 */ 
namespace VRPlayer.DataModels
{
    public class FeaturedDataService
    {
		private MedaiPlayer.VideoSourceManager videoSourceManager ;
        /*
         * get featured categories
         * GET: /video/categories/?lang=
         */
        private readonly string CATEGORIES = HttpConstant.SERVER_ADDRESS + "video/categories/?lang=" + currentLanguage;


        /*
         * get featured videos of category id
         * GET: /video/videos/?lang=0&category_id=1.
         */
        private readonly string FEATURED_VIDEOS = HttpConstant.SERVER_ADDRESS + "video/videos/?lang=" + currentLanguage + "&category_id=";


        /*
         * get featured video by video id
         * GET: /video/videos/{video_id}/?lang={lang}
         */
        private readonly string FEATURED_VIDEO = HttpConstant.SERVER_ADDRESS + "video/videos/";


        public FeaturedDataService(MedaiPlayer.VideoSourceManager manager)
        {
			videoSourceManager = manager;
        }

		private static int currentLanguage {
			get {
				if (LocaleLuaguageUtils.isCN ()) {
					return 0;
				} else {
					return 1;
				}
			}
		}

        /// <summary>
        /// Must run as a coroutine. If the category list request fails, nothing is added. Requests
        /// run one after another, so categories are added in the order the response lists them.
        /// </summary>
        public IEnumerator RequestFeatureData()
        {            
            Uri categoriesUri = new Uri(CATEGORIES);
            WWW www = new WWW(categoriesUri.AbsoluteUri);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                FeaturedCategories featuredCategories = JsonUtility.FromJson<FeaturedCategories>(www.text);
                foreach (FeaturedCategory catetory in featuredCategories.results)
                {                        
                    Uri featuredVideosUri = new Uri(FEATURED_VIDEOS + catetory.id);
                    www = new WWW(featuredVideosUri.AbsoluteUri);
					yield return www;
					// A category whose request fails is skipped; the others still load.
					if (!string.IsNullOrEmpty(www.error))
					{
						continue;
					}
                    FeaturedVideos featuredVideos = JsonUtility.FromJson<FeaturedVideos>(www.text);
                    foreach (FeaturedVideoMedia videoMedia in featuredVideos.results)
                    {
                        // Sorts each video's sources and chooses CurrentSource before storing, so
                        // Path already names the chosen stream when the category de-duplicates by
                        // Path.
                        videoMedia.InitJsonConvertDefaultSource();
                    }
                    // FeaturedCategory does not override Equals, so every parsed category is a new
                    // dictionary key, and running this coroutine again adds entries rather than
                    // replacing them.
                    AddFeaturedCategoryToCategory(catetory, featuredVideos.results);
                }
            }
        }

		/// <summary>
		/// Coroutine that parses a single video and sets it as the manager's intent video; a failed
		/// request sets nothing.
		/// </summary>
		public IEnumerator RequestFeatureVideoDataById(string videoId)
        {
            Uri featuredVideoUri = new Uri(FEATURED_VIDEO + videoId + "/?lang=" + currentLanguage);
            WWW www = new WWW(featuredVideoUri.AbsoluteUri);
            yield return www;
            if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
            {
                yield break;
            }
            FeaturedVideoMedia video = JsonUtility.FromJson<FeaturedVideoMedia>(www.text);
            video.InitJsonConvertDefaultSource();
			videoSourceManager.IntentVideo = video;
        }

		/// <summary>
		/// Copies the keys into a new list; the video lists themselves are returned uncopied by
		/// GetFeaturedVideosByCategory.
		/// </summary>
		public List<FeaturedCategory> GetFeaturedCategories() {
			VideoCategory videoCategory = videoSourceManager.VideoCategoryDict () [MediaType.FEATURED_VIDEO];
			return new List<FeaturedCategory> (videoCategory.FeaturedCatgoriesDict.Keys);
		}

		public List<BaseVideoMedia> GetFeaturedVideosByCategory(FeaturedCategory featuredCategory)
		{
			VideoCategory videoCategory = videoSourceManager.VideoCategoryDict () [MediaType.FEATURED_VIDEO];
			return videoCategory.FeaturedCatgoriesDict [featuredCategory];
		}

        /*
         * Get Featured video view Top 2
         */
        public BaseVideoMedia GetFeaturedVideoAtIndex(int index)
        {
			List<FeaturedCategory> featuredCategories = GetFeaturedCategories();
            int count = featuredCategories.Count;
            int firstCount = 0;
            for (int i = 0; i < 2 && i < count; i++)
            {
				List<BaseVideoMedia> featuredVideos = GetFeaturedVideosByCategory(featuredCategories[i]);
                if (i == 0)
                {
                    firstCount = featuredVideos.Count;
                }
                else
                {
					List<BaseVideoMedia> preFeaturedVideos = GetFeaturedVideosByCategory(featuredCategories[i - 1]);
                    return featuredVideos[index - preFeaturedVideos.Count]; 
                }                
                if (firstCount > index)
                {
                    return featuredVideos[index];
                }
            }
            return new BaseVideoMedia();
        }

        /// <summary>
        /// Returns the length of that combined list, which is the valid index range for
        /// GetFeaturedVideoAtIndex.
        /// </summary>
        public int GetCurrentPageFeaturedVideoCount()
        {
            int count = 0;
            List<FeaturedCategory> featuredCategories = GetFeaturedCategories ();
            int allCount = featuredCategories.Count;
            for (int i = 0; i < 2 && i < allCount; i++) {
                List<BaseVideoMedia> featuredVideos = GetFeaturedVideosByCategory (featuredCategories [i]);
                count += featuredVideos.Count;
            }
            return count;
        }

        /**
         * check if featured categories has loaded.
         */
        public bool IsLoadedFeatured{
            get{
				VideoCategory videoCategory = videoSourceManager.VideoCategoryDict () [MediaType.FEATURED_VIDEO];
				// True once at least one featured category has been added.
				return videoCategory.FeaturedCatgoriesDict != null && videoCategory.FeaturedCatgoriesDict.Count != 0;
            }
        }

        private void AddFeaturedCategoryToCategory(FeaturedCategory featured, List<FeaturedVideoMedia> videos)
        {
			// Checked explicitly, so a missing category surfaces as KeyNotFoundException before
			// any data is added.
			if (!videoSourceManager.VideoCategoryDict ().ContainsKey (MediaType.FEATURED_VIDEO)) {
				throw new  KeyNotFoundException ();
			}
			VideoCategory videoCategory = videoSourceManager.VideoCategoryDict () [MediaType.FEATURED_VIDEO];
			videoCategory.AddFeaturedCategoryAndVideos(featured, videos);
        }
    }
}
