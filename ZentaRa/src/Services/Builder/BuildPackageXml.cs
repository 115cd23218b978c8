/*
 * Writes the package.xml build output. Before serializing, it clears a ProductUrl whose string
 * form is empty and queues a to-do message for each of an unset title section or bookspine image.
 * It then hands the project to PackageFileWriter. If that writer reports failure, the build is
 * marked failed and each writer error becomes a build message with its severity converted.
 */
using System;
using System.IO;
using System.Linq;
using ZentaRa.Model;
using CalsaLix.Common.Model;
using CalsaLix.Schemas;
using System.Xml;

namespace ZentaRa.Services.Builder
{
	internal class BuildPackageXml : BuildFileBase
	{
		private const int CurrentVersion = 1;
		private XmlWriterSettings _settings;

		public BuildPackageXml()
			: base("package.xml")
		{
			_settings = new XmlWriterSettings()
			{
				Indent = true,
				IndentChars = "   ",
			};
		}

		protected override void BuildFile(BuildState buildState, Stream stream)
		{
			// code to fix bad data
			if (buildState.Project.ProductUrl != null
				&& buildState.Project.ProductUrl.ToString() == string.Empty)
			{
				// This changes the project object itself, not just this output, so later steps see
				// a null URL too.
				buildState.Project.ProductUrl = null;
			}

			// code to verify that things were set properly
			if (buildState.Project.TitleSectionId == null)
			{
				buildState.Messages.Add(new BuildMessage()
				{
					Message = "Set Title Section",
					MessageLevel = MessageLevel.ToDo
				});
			}

			if (buildState.Project.BookspineImageId == null)
			{
				buildState.Messages.Add(new BuildMessage()
				{
					Message = "Set Bookspine Image",
					MessageLevel = MessageLevel.ToDo
				});
			}

			PackageFileWriter writer = new PackageFileWriter();
			if (!writer.TryWrite(buildState.Project, stream))
			{
				// The to-do messages above leave the build running; here a failed TryWrite is what
				// calls Fail.
				buildState.Fail();
				buildState.AddBuildMessages(from error in writer.Errors
																		select new BuildMessage()
																		{
																			Message = error.Message,
																			MessageLevel = BuildMessage.Convert(error.Severity)
																		});
			}
		}
	}
}
