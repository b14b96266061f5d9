/*
 * Product id and store price string for one SKU from an inventory query.
 */
using UnityEngine;

	public class NxSKUInfo
	{
		public string productId;
		public string price;
		
		public NxSKUInfo(string _productId, string _price)
		{
			productId = _productId;
			price = _price;
		}
	}
