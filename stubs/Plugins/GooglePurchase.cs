// Stands in for Prime31's GooglePurchase (Google in-app billing plug-in): one purchase the store reports.
public class GooglePurchase {

	public enum GooglePurchaseState {
		Purchased,
		Canceled,
		Refunded,
	}

	internal GooglePurchase(string productId, string originalJson, string signature) {
		this.productId = productId;
		this.originalJson = originalJson;
		this.signature = signature;
		purchaseState = GooglePurchaseState.Purchased;
	}

	public string productId { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }
	public GooglePurchaseState purchaseState { get; private set; }
}
