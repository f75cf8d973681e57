/// <summary>
/// Transaction kinds, with Deposit as zero and Withdraw as one.
/// </summary>
public enum TransactionType
{
	Deposit,
	Withdraw
}
