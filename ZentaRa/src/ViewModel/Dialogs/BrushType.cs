/*
 * Four brush kinds: none, solid, gradient or image.
 */
namespace ZentaRa.ViewModel.Dialogs
{
    public enum BrushType
    {
        None,
        Solid,
        Gradient,
        Image
    }
}
