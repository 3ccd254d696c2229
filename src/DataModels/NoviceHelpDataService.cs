/*
 * Downloads the single guide video description from the server, parses it the same way as a
 * featured video and picks its default source. It then hands the video to the manager as
 * NoviceHelpVideo.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using VRPlayer.Constants;
using VRPlayer.Utils;

namespace VRPlayer.DataModels
{
    public class NoviceHelpDataService
    {
        private MedaiPlayer.VideoSourceManager videoSourceManager;
        /*
         * get novice help
         * GET: /guide/video/?lang=
         */
        private readonly string NOVICE_HELP = HttpConstant.SERVER_ADDRESS + "guide/video/?lang=" + currentLanguage;

		public NoviceHelpDataService(MedaiPlayer.VideoSourceManager manager)
        {
            videoSourceManager = manager;
        }

        /// <summary>
        /// 0 when isCN() is true, otherwise 1; it is read once, when the URL field is initialized.
        /// </summary>
        private static int currentLanguage
        {
            get
            {
                if (LocaleLuaguageUtils.isCN())
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }

        public IEnumerator RequestNoviceVideo()
        {
            Uri noviceVideoUri = new Uri(NOVICE_HELP);
            WWW www = new WWW(noviceVideoUri.AbsoluteUri);
            yield return www;
            // A failed request or an empty body leaves NoviceHelpVideo untouched; the WWW is
            // disposed on both paths.
            if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
            {
                FeaturedVideoMedia video = JsonUtility.FromJson<FeaturedVideoMedia>(www.text);
                video.InitJsonConvertDefaultSource();
                videoSourceManager.NoviceHelpVideo = video;
            }                               
            www.Dispose();
        }

    }
}
