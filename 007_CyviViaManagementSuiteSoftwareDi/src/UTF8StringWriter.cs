/*
 * A StringWriter that reports UTF-8 as its encoding, so XML writers writing into it declare UTF-8
 * instead of StringWriter's default UTF-16.
 */
using System.IO;
using System.Xml.Serialization;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	internal class UTF8StringWriter : StringWriter
	{
		public override System.Text.Encoding Encoding
		{
			get { return System.Text.Encoding.UTF8; }
		}
	}
}
