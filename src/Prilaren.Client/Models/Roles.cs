namespace Prilaren.Client.Models
{
	/// <summary>
	/// Role names carried in the JWT's role claim, as constants for Authorize attributes and
	/// IsInRole checks.
	/// </summary>
	public static class Roles
	{
		public const string creditor = "creditor";
		public const string dwa = "dwa";
	}
}
