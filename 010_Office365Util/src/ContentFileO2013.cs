/*
 * Fills the 2013 template using the shared base steps alone, adding nothing.
 */
using System.Xml;

namespace Office365Util
{
    /// <summary>
    /// ContentFileO2013
    /// </summary>
    public class ContentFileO2013 : ContentFile
    {
        protected override void DoGenerateContentWork(XmlDocument contentDom)
        {
            base.DoGenerateContentWork(contentDom);
        }
    }
}
