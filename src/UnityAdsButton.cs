/*
 * Keeps the attached button disabled until the ads SDK is initialized and the placement is ready,
 * rechecking every frame, and shows that placement's ad on click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsButton : MonoBehaviour
{
    [SerializeField] private string placementId;

    private Button _button;

    void Start ()
    {
        _button = GetComponent<Button>();
        if (_button)
        {
            // Starts disabled until the first Update.
            _button.interactable = false;
            _button.onClick.AddListener (ShowAd);
        }
    }

    void Update ()
    {
        if (_button == null)
        {
           return;
        }

        _button.interactable = (Advertisement.isInitialized && Advertisement.IsReady (placementId));
    }

    public void ShowAd()
    {
        Advertisement.Show (placementId);
    }
}
