namespace DTO
{
    /// <summary>
    /// Kind of a customer's order (ManOrderEvent).
    /// </summary>
    public enum TransactionOrderType
    {
    }
}
