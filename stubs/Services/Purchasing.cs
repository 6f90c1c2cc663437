// Stands in for Unity IAP's ProductMetadata: a product's store data, here only its price text.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString = "")
        {
            this.localizedPriceString = localizedPriceString ?? string.Empty;
        }

        public string localizedPriceString { get; }
    }
}
