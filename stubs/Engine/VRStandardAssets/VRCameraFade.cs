// Stand-in for VRCameraFade of Unity's VR sample assets (VRStandardAssets.Utils): fades the camera
// to black and back by the alpha of an Image, and tells when a fade is over.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VRStandardAssets.Utils {
    public class VRCameraFade : MonoBehaviour {
        public event Action OnFadeComplete;

        public Image m_FadeImage;
        public float m_FadeDuration = 2f;
        public bool m_FadeInOnSceneLoad;
        public bool m_FadeInOnStart;

        private bool m_IsFading;

        public bool IsFading { get { return m_IsFading; } }

        private void Start() {
            if (m_FadeInOnStart) {
                SetAlpha(1f);
                FadeIn(m_FadeDuration);
            }
        }

        /// <summary>Raises the image alpha from 0 to 1 over duration seconds; a running fade stops.</summary>
        public void FadeOut(float duration, bool fadeAudio = false) {
            StopAllCoroutines();
            StartCoroutine(Fade(0f, 1f, duration));
        }

        /// <summary>Lowers the image alpha from 1 to 0 over duration seconds; a running fade stops.</summary>
        public void FadeIn(float duration, bool fadeAudio = false) {
            StopAllCoroutines();
            StartCoroutine(Fade(1f, 0f, duration));
        }

        private IEnumerator Fade(float from, float to, float duration) {
            m_IsFading = true;
            for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime) {
                SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
                yield return null;
            }
            SetAlpha(to);
            m_IsFading = false;
            if (OnFadeComplete != null) {
                OnFadeComplete();
            }
        }

        private void SetAlpha(float alpha) {
            if (m_FadeImage != null) {
                Color color = m_FadeImage.color;
                color.a = alpha;
                m_FadeImage.color = color;
            }
        }
    }
}
