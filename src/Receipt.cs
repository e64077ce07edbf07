/*
 * A store receipt, the item type of InAppPurchase.OnPendingReceiptComplete. No purchase flow of
 * this game hands receipts on, so it holds nothing.
 */
public class Receipt
{
}
