/*
 * Message severity levels stored as a byte, ordered OK, Success, Warning and Error.
 */
namespace Prilaren.Client.Models
{
	public enum OkayLevel : byte
	{
		OK,
		Success,
		Warning,
		Error
	}
}
