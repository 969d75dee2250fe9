/*
 * Base exception for the application; one constructor stores each item of an object array in Data,
 * keyed by its zero-based int position.
 */
namespace Prilaren.Abstractions.Exceptions;

public class ReviveException : Exception
{
    public ReviveException() : base() { }
    public ReviveException(string message) : base(message) { }
    public ReviveException(string message, Exception innerException) : base(message, innerException) { }
    public ReviveException(string message, object[] data) : base(message)
    {
        var list = data.ToList();
        
        for (var index = 0; index < list.Count; index++)
        {
            this.Data.Add(index, list[index]);
        }
    }
}
