namespace WellaNor.Tools.Repoutil
{
    /// <summary>
    /// The exit codes of repoutil.
    /// </summary>
    public enum ExitCode
    {
        Success = 0,
        Failed = 1
    }
}
