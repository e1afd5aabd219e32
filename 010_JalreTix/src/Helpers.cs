/*
 * Provides shared helpers that convert objects to and from XML text through XMLSerializerCUS, map
 * a scan mode to bits per pixel, and log an exception with its stack trace. Both XML methods catch
 * every exception and log it through LogError, then return null. Callers therefore see a failure
 * only as a null result.
 */
namespace JalreTix
{
	using GalretiaLog;
	using IxnoRel.TaskEngine;
	using System;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Xml.Serialization;

	public static class Helpers
	{
		//------------------------------------------------------------------------
		// called to take any object and encode it as an xml string
		//------------------------------------------------------------------------
		public static string SerializeObject(object xmlObject, Type type)
		{
			try
			{
				MemoryStream stream;
				XmlTextWriter writer;

				stream = new MemoryStream();
				// The writer encodes UTF-8 into an in-memory buffer, and UTF8ByteArrayToString
				// then decodes those bytes back into a .NET string.
				writer = new XmlTextWriter(stream, Encoding.UTF8);
				writer.Formatting = System.Xml.Formatting.Indented;
				XMLSerializerCUS xs = new XMLSerializerCUS(type);
				xs.Serialize(writer, xmlObject);
				String xmlizedString = UTF8ByteArrayToString(stream.ToArray());
				writer.Close();
				return xmlizedString;
			}
			catch (Exception e)
			{
				LogError(e);
				return null;
			}
		}

		//------------------------------------------------------------------------
		//called to take an encoded xml string and turn it back into the original object
		//------------------------------------------------------------------------
		public static Object DeserializeObject(string xmlizedString, Type type)
		{
			try
			{
				XmlTextReader reader = new XmlTextReader(new MemoryStream(StringToUTF8ByteArray(xmlizedString)));
				// A null XmlResolver stops the reader from resolving external resources, such as
				// DTDs or external entities named in the input.
				reader.XmlResolver = null;
				XMLSerializerCUS xs = new XMLSerializerCUS(type);
				var returnValue = xs.Deserialize(reader);
				reader.Close();
				return returnValue;
			}
			catch (Exception e)
			{
				LogError(e);
				return null;
			}
		}

		//------------------------------------------------------------------------
		// converts a UTF8 byte array to a string
		//------------------------------------------------------------------------
		private static string UTF8ByteArrayToString(Byte[] characters)
		{
			return new UTF8Encoding().GetString(characters);
		}


		//------------------------------------------------------------------------
		// converts a string to a UTF8 byte array
		//------------------------------------------------------------------------
		private static byte[] StringToUTF8ByteArray(string pXmlString)
		{
			return new UTF8Encoding().GetBytes(pXmlString);
		}


		/// <summary>
		/// Maps a scan mode to colour depth; for example, BWTHRESHOLD gives 1 and GRAYTONE gives 8,
		/// and any mode not listed falls through to 24, the same as COLOR24BIT.
		/// </summary>
		public static int GetBitsPerPixel(ScanModeType scanMode)
		{
			switch (scanMode)
			{
				case ScanModeType.BWTHRESHOLD:
				case ScanModeType.BWADAPTIVE:
					return 1;

				case ScanModeType.GRAYTONE:
				case ScanModeType.COLORINDEXED:
					return 8;

				case ScanModeType.COLOR24BIT:
					return 24;
			}

			return 24;
		}

		public static void LogError(Exception e)
		{
			// Message and stack trace go into a single Error-level entry, separated by a CRLF and
			// an indented label.
			Log.WriteLine(Log.Level.Error, e.Message + "\r\n   Stacktrace:\r\n" + e.StackTrace);
		}
	}
}
