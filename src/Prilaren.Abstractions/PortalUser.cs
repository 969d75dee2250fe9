namespace Prilaren.Abstractions
{
    /// <summary>
    /// Values are positional; inserting a member mid-list shifts every later stored byte.
    /// </summary>
    public enum PortalUser : byte
    {
        Personal,
        Business,
        Partner,
        Admin,
        AdminAssumePersonal,
        AdminAssumeBusiness,
        AdminAssumePartner,
        // named by the creditor accounts pages
        internet_unregistered,
        Manager
    }
}
