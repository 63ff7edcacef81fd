/*
 * Turns one delivery method into an XML string: it builds the method's Method element through the
 * inherited porter, using a callback that ignores progress messages, then serializes that node to
 * text.
 */
using System.Xml;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class DeliveryMethodMarshaler : DeliveryMethodPorter
	{
		public static DeliveryMethodMarshaler GetInstance()
		{
			return new DeliveryMethodMarshaler();
		}

		protected DeliveryMethodMarshaler()
		{ }

		public string Marshal(DeliveryMethod method)
		{
			XmlDocument doc = new XmlDocument();
			XmlNode node = BuildDeliveryMethodNode(doc, method, NullPorterCallback.GetInstance());
			return XmlPorterHelper.MarshalXmlNode(node);
		}
	}
}
