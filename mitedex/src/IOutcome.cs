namespace mitedex
{
    /// <summary>
    /// What a repudiation outcome leads to: an Enquiry or a TerminationOfService. Its users only
    /// test the type, so it has no members.
    /// </summary>
    public interface IOutcome
    {
    }
}
