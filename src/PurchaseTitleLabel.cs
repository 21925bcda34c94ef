/*
 * In Start, sets its Text to the product's store-localized title, cut before the first '(' if
 * there is one, but only when the purchase manager is initialized.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchaseTitleLabel : MonoBehaviour
{
	public PurchasableProduct product;
	private Text titleText;
	private void Awake()
	{
		titleText = GetComponent<Text>();
	}
	private void Start()
	{
		if( InAppPurchaseManager.IsInitialized() )
		{
			string localizedTitle = product.Product.metadata.localizedTitle;
			// For example, "Gems (Pack)" becomes "Gems ", keeping the trailing space.
			int bracketIndex = localizedTitle.IndexOf("(");
			titleText.text =
			    bracketIndex >= 0
			        ? localizedTitle.Substring( 0, bracketIndex )
			        : localizedTitle;
		}
	}
}
