// Stand-in of the Unibill in-app purchase plug-in: Initialise reports SUCCESS, each product's localized price comes
// from the store's catalogue (UnibillCatalogue.json: id to price), every purchase is answered unpaid through
// onPurchaseFailed; only a test's own call to CompletePurchase makes a purchase complete.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

public enum UnibillError
{
	BILLER_NOT_READY
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string localizedPriceString { get; private set; }

	public PurchasableItem(string id, string price)
	{
		Id = id;
		localizedPriceString = price;
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled;

	public static UnibillError[] Errors = new UnibillError[0];

	static Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static Dictionary<string, string> catalogue = JsonSerializer.Deserialize<Dictionary<string, string>>(
		File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "UnibillCatalogue.json")));

	public static void Initialise()
	{
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		if (!items.ContainsKey(id))
			items[id] = new PurchasableItem(id, catalogue.ContainsKey(id) ? catalogue[id] : string.Empty);
		return items[id];
	}

	public static void initiatePurchase(string id, string developerPayload)
	{
		if (onPurchaseFailed != null)
			onPurchaseFailed(GetPurchasableItemById(id));
	}

	/// <summary>For tests only: the store answers a purchase of this item as paid.</summary>
	public static void CompletePurchase(string id)
	{
		if (onPurchaseComplete != null)
			onPurchaseComplete(GetPurchasableItemById(id));
	}
}
