namespace ZentaRa.Services.Builder
{
    /// <summary>
    /// Marks a build step whose imports must be satisfied before it runs.
    /// </summary>
    internal interface INeedsComposition
    {
    }
}
