namespace VelmeRen
{
    /// <summary>
    /// The UserAccess.AccessLevel values: 0 no access, 1 read, 2 write.
    /// </summary>
    public enum AccessRights { None, Read, Write }
}
