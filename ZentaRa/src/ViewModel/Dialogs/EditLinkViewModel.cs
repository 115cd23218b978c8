/*
 * View model for a link dialog that works out the target of an existing URL and builds a new one.
 * The constructor tries the URL as an internal section link, then as an internal file link, then
 * treats any other non-null URL as a web address. A null URL starts in section mode with nothing
 * selected. CreateLink builds LinkUrl from the target for the current mode and sends a success
 * close message. CanCreateLink requires link text and a target that is valid for that mode.
 */
using ZentaRa.Model;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using System;
using System.Windows.Input;

namespace ZentaRa.ViewModel.Dialogs
{
   internal class EditLinkViewModel : ViewModelBase
   {
      public const string ProjectProperty        = "Project";
      public const string LinkUrlProperty        = "LinkUrl";
      public const string LinkTextProperty       = "LinkText";
      public const string SelectedSectionProperty = "SelectedSection";
      public const string SelectedFileProperty   = "SelectedFile";
      public const string WebAddressProperty     = "WebAddress";
      public const string LinkModeProperty       = "LinkMode";
      
      public ICommand CreateLinkCommand { get; private set; }

      public EditLinkViewModel()
      {
      }

      public EditLinkViewModel(Project project, string text, Uri url)
      {
         Project = project;
         LinkText = text;
         LinkUrl = url;

         PublisherSection internalSection;
         // Internal forms are tried before the web case, so a URL that parses as internal never
         // lands in WebAddress.
         if (InternalUri.TryParseSection(url, project, out internalSection))
         {
            SelectedSection = internalSection;
            LinkMode = LinkMode.Section;
         }
         else
         {
            PublisherEmbeddedFile internalFile;
            if (InternalUri.TryParseFile(url, project, out internalFile))
            {
               SelectedFile = internalFile;
               LinkMode = LinkMode.EmbeddedFile;
            }
            else if (url != null)
            {
               WebAddress = url;
               LinkMode = LinkMode.Web;
            }
            else
            {
               SelectedSection = null;
               LinkMode = LinkMode.Section;
            }
         }

         CreateLinkCommand = new BasicCommand("CreateLink", CreateLink, CanCreateLink);
      }

      public Project Project
      {
         get { return GetValue<Project>(ProjectProperty); }
         set { SetValue(ProjectProperty, value); }
      }

      public Uri LinkUrl
      {
         get { return GetValue<Uri>(LinkUrlProperty); }
         set { SetValue(LinkUrlProperty, value); }
      }

      public string LinkText
      {
         get { return GetValue<string>(LinkTextProperty); }
         set { SetValue(LinkTextProperty, value); }
      }

      public PublisherSection SelectedSection
      {
         get { return GetValue<PublisherSection>(SelectedSectionProperty); }
         set { SetValue(SelectedSectionProperty, value); }
      }

      public PublisherEmbeddedFile SelectedFile
      {
         get { return GetValue<PublisherEmbeddedFile>(SelectedFileProperty); }
         set { SetValue(SelectedFileProperty, value); }
      }

      public Uri WebAddress
      {
         get { return GetValue<Uri>(WebAddressProperty); }
         set { SetValue(WebAddressProperty, value); }
      }

      public LinkMode LinkMode
      {
         get { return GetValue<LinkMode>(LinkModeProperty); }
         set { SetValue(LinkModeProperty, value); }
      }

      /// <summary>
      /// Only the field for the current mode is read; values left in the other modes' fields are
      /// ignored.
      /// </summary>
      public void CreateLink()
      {
         switch (LinkMode)
         {
            case LinkMode.Section:
               LinkUrl = InternalUri.Build(SelectedSection);
               break;
            case LinkMode.EmbeddedFile:
               LinkUrl = InternalUri.Build(SelectedFile);
               break;
            case LinkMode.Web:
               // In web mode the entered address is used as it is, with no conversion.
               LinkUrl = WebAddress;
               break;
            default:
               // Reached only for a LinkMode value other than the three handled above.
               throw new InvalidOperationException("Invalid link mode: " + LinkMode);
         }

         PrivateMessenger.Send(CloseDialogMessage.Success);
      }

      /// <summary>
      /// Example: text Home in web mode passes with an absolute http or https address, and fails
      /// with a relative URI or an ftp address.
      /// </summary>
      public bool CanCreateLink()
      {
         if (string.IsNullOrWhiteSpace(LinkText))
            return false;

         switch (LinkMode)
         {
            case LinkMode.Section:
               return SelectedSection != null;
            case LinkMode.EmbeddedFile:
               return SelectedFile != null;
            case LinkMode.Web:
               return WebAddress != null && WebAddress.IsAbsoluteUri && WebAddress.Scheme.IsOneOf("http", "https");
         }

         // Any mode not listed above falls through to false.
         return false;
      }
   }
}
