/// <summary>
/// Wraps one public, mutable integer amount set by the constructor.
/// </summary>
public class CurrencyAmount {
	public int amount;
	
	public CurrencyAmount (int amount) {
		this.amount = amount;
	}
}
