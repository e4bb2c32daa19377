using UnityEngine;

/// <summary>
/// Buys a product through the billing service. A paid product is kept in PlayerPrefs under its id.
/// </summary>
public class InAppBtn : MonoBehaviour {
    public void PurchaseCall(string productId)
    {
        if (Billing.Purchase(productId))
        {
            PlayerPrefs.SetInt(productId, 1);
        }
        else
        {
            Debug.Log("Purchase not paid: " + productId);
        }
    }
}
