/*
 * Runs the main menu's first-use hint sequence. Each click on this canvas hides the current step
 * and shows the next; after the last step, the canvas hides itself and records a PlayerPrefs flag.
 * Start skips the whole sequence when that flag already exists or when no steps are assigned.
 */
using UnityEngine;
using VRPlayer.Constants;
using VRPlayer.Scenes;
using VRStandardAssets.Utils;

namespace VRPlayer.GUIs {
    [RequireComponent(typeof(VRInteractiveItem))]
    public class NUXMainMenuCanvas : MonoBehaviour {
        public GameObject[] steps;
        private GameObject[] usedSteps;
        public MainMenuScene mainMenuScene;

        public float stepDuration = 3.0f;

        /// <summary>
        /// -1 means no step is shown yet, so the first MoveToNextStep only shows step 0.
        /// </summary>
        private int nuxSetpIndex = -1;

        private VRInteractiveItem vrInteractiveItem;

        void Awake() {
            if (mainMenuScene == null) {
                throw new MissingComponentException("MainMenuScene not attached!");
            }
        }

        void OnEnable() {
            vrInteractiveItem = GetComponent<VRInteractiveItem>();
            vrInteractiveItem.OnClick += HandleClick;
        }

        void OnDisable() {
            vrInteractiveItem.OnClick -= HandleClick;
        }

        // Use this for initialization
        private void Start() {
            if (PlayerPrefs.HasKey(PlayerPrefKey.FINISHED_MAIN_MENU_NUX_PREF_KEY) || steps == null) {
                gameObject.SetActive(false);
            }
            else {

                // Only the first two entries of steps are used, so steps needs at least two
                // elements or this line throws.
                usedSteps = new GameObject[2] { steps[0], steps[1] };

                MoveToNextStep();

            }

        }

        // Update is called once per frame
        private void Update() {

        }


        private void MoveToNextStep() {

            // The range check also covers the start, when the index is still -1.
            if (nuxSetpIndex >= 0 && nuxSetpIndex < usedSteps.Length) {

                usedSteps[nuxSetpIndex].SetActive(false);
            }

            nuxSetpIndex++;

            if (nuxSetpIndex < usedSteps.Length) {

                usedSteps[nuxSetpIndex].SetActive(true);

            }
            else {

                gameObject.SetActive(false);

                // Saved after the last step so that Start hides the hints on later launches; for
                // example, Start shows step 0, the first click shows step 1, and the second click
                // closes and saves.
                PlayerPrefs.SetInt(PlayerPrefKey.FINISHED_MAIN_MENU_NUX_PREF_KEY, 1);

            }
        }
        
        private void HandleClick() {
            MoveToNextStep();
        }
    }
}
