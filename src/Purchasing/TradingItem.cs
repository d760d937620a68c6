namespace Purchasing
{
    /// <summary>
    /// A product of the store, and whether the player owns it.
    /// </summary>
    public class TradingItem
    {
        public TradingItem(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public bool Purchased { get; set; }
    }
}
