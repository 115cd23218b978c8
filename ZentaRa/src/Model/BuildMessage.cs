/*
 * Holds one build diagnostic (its section, text, severity and optional line and column) and
 * renders it as a single line; Convert maps schema-validation severity onto the same message
 * levels.
 */
using System;
using System.Xml.Schema;

namespace ZentaRa.Model
{
	public class BuildMessage
	{
		public PublisherSection Section
		{
			get;
			set;
		}

		public string Message
		{
			get;
			set;
		}

		public MessageLevel MessageLevel
		{
			get;
			set;
		}

		public int? LineNumber
		{
			get;
			set;
		}

		public int? Position
		{
			get;
			set;
		}

		public string ExternalFile
		{
			get;
			set;
		}

		public override string ToString()
		{
			// A null LineNumber or Position formats as empty, so a message without a location
			// reads like "Error: Sec: (, ) text".
			return string.Format("{0}: {1}: ({2}, {3}) {4}", MessageLevel, Section, LineNumber, Position, Message);
		}

		/// <summary>
		/// Maps schema validation severity to a message level; any other value throws
		/// ArgumentException.
		/// </summary>
		public static MessageLevel Convert(XmlSeverityType severity)
		{
			switch (severity)
			{
				case XmlSeverityType.Error:
					return MessageLevel.Error;
				case XmlSeverityType.Warning:
					return MessageLevel.Warning;
				default:
					throw new ArgumentException("Invalid XmlSeverityType: " + severity);
			}
		}
	}
}
