/*
 * Component that, on Start, initializes the store controller with the Google Play asset list and
 * then creates the purchase event handler.
 */
using UnityEngine;
using com.soomla.unity;

public class GooglePlayStore : MonoBehaviour
{
    private GooglePlayEventHandler handler;
    private bool hasInit;

    private void Start()
    {
        StoreController.Initialize(new GooglePlayStoreAsset());
        handler = new GooglePlayEventHandler();
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
}
