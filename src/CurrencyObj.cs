/*
 * Holds one denomination with its count, value and IsRequired flag.
 */
namespace CashCalculator
{
    public class CurrencyObj
    {
        public int Denomination { get; set; }
        public int Count { get; set; }
        public int Value { get; set; }
        public bool IsRequired { get; set; }

    }
}
