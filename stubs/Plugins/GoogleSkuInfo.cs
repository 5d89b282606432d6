// Stands in for Prime31's GoogleSkuInfo (Google in-app billing plug-in): a product's store details.
public class GoogleSkuInfo {

	internal GoogleSkuInfo(string productId, string title, string price) {
		this.productId = productId;
		this.title = title;
		this.price = price;
	}

	public string productId { get; private set; }
	public string title { get; private set; }
	public string price { get; private set; }
}
