namespace CalsaLix.Common.ExtensionMethods
{
    /// <summary>
    /// Holds the namespace, which the program imports.
    /// </summary>
    internal static class ExtensionMethodsNamespace
    {
    }
}
