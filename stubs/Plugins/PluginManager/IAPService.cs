// Stand-in for the in-app purchase plugin: the store lists no product unless one is put in `products`, and answers
// every purchase unpaid (it is recorded; nothing is granted).
using System.Collections.Generic;

public class IAPProduct
{
	public string formattedPrice;
}

public class IAPService
{
	public Dictionary<eIAP, IAPProduct> products = new Dictionary<eIAP, IAPProduct>();
	public List<eIAP> purchases = new List<eIAP>();

	public IAPProduct GetIAPProduct(eIAP id)
	{
		IAPProduct product;
		products.TryGetValue(id, out product);
		return product;
	}

	public void PurchaseProduct(eIAP id)
	{
		purchases.Add(id);
	}
}
