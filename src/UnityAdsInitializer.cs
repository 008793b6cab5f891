/*
 * Initializes the ads SDK in Start with the platform's game ID and the testMode flag, skipping
 * platforms the SDK does not support and an SDK that is already initialized.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInitializer : MonoBehaviour
{
    [SerializeField]
    public bool testMode;
    [SerializeField]
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField]
    private string iosGameId = "YOUR_IOS_GAME_ID";

    private void Start()
    {

        // The iOS ID on iOS, the Android ID elsewhere.
        string gameId = Application.platform == RuntimePlatform.IPhonePlayer ? iosGameId : androidGameId;

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }
}
