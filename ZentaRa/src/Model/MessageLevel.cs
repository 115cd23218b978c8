namespace ZentaRa.Model
{
    /// <summary>
    /// Severity of a build or project message, listed from least to most serious.
    /// </summary>
    public enum MessageLevel
    {
        Info,
        ToDo,
        Warning,
        Error
    }
}
