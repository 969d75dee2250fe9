/*
 * Byte tab indexes 0 to 3; Application comes first and is therefore the default.
 */
namespace Prilaren.Abstractions.Forms;

public enum PreActiveTabs : byte
{
    Application = 0,
    Bankruptcy = 1,
    Upload = 2,
    Progress = 3
}
