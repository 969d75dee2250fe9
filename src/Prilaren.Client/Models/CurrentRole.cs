namespace Prilaren.Client.Models
{
	/// <summary>
	/// The role names carried in the JWT's role claim; compare with ToString().
	/// </summary>
	public enum CurrentRole : byte
	{
		debtor,
		admin,
		creditor,
		tester
	}
}
