/*
 * Makes an IAP button show the shop's purchase spinner on click and routes its purchase results to
 * ShopBehaviour.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[RequireComponent(typeof(IAPButton))]
public class ShopButton : MonoBehaviour 
{
    void Awake()
    {
        var b = GetComponent<Button>();

        b.onClick.AddListener(() =>
        {
            ShopBehaviour.ShowPurchaseLoader();
        });
    }

    /// <summary>
    /// Wired in Start, after scene objects have run OnEnable, so an active shop has set Instance.
    /// Without one, purchase results get no handler from here.
    /// </summary>
    void Start()
    {
        if (ShopBehaviour.Instance)
        {
            var i = GetComponent<IAPButton>();

            i.onPurchaseComplete.AddListener(ShopBehaviour.Instance.OnPurchaseComplete);

            i.onPurchaseFailed.AddListener(ShopBehaviour.Instance.OnPurchaseFail);
        }
    }
}
