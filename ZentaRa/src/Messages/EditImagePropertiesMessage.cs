using System.Windows;

namespace ZentaRa.Messages
{
    /// <summary>
    /// A message to the image editor indicating that "Image Properties" should be entered to create/edit an image.
    /// </summary>
    public class EditImagePropertiesMessage
    {
        /// <summary>
        /// This flag indicates whether the changes are being accepted or not.
        /// </summary>
        public bool AcceptChanges { get; set; }

        /// <summary>
        /// This is the current horizontal alignment.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }
       
    }
}
