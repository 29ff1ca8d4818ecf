/// <summary>
/// Writes vodka amounts for the shop's texts: the plain number under 1,000, then K, M and B.
/// </summary>
public class CurrencyConverter
{
    public static readonly CurrencyConverter Instance = new CurrencyConverter();

    public string GetCurrencyIntoString(int value)
    {
        if (value >= 1000000000)
        {
            return (value / 1000000000f).ToString("F2") + "B";
        }
        if (value >= 1000000)
        {
            return (value / 1000000f).ToString("F2") + "M";
        }
        if (value >= 1000)
        {
            return (value / 1000f).ToString("F2") + "K";
        }
        return value.ToString();
    }
}
