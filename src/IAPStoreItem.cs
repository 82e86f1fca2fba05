// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using UnityEngine;
using Soomla.Store;

public class IAPStoreItem : MonoBehaviour
{
    public void viewForVirtualGood(VirtualGood good) { }
    public void viewForCurrencyPack(VirtualCurrencyPack pack) { }
}
