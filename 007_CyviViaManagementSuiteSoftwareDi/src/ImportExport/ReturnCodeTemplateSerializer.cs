/*
 * Maps return-code template XML, with root ReturnCodeTemplate, to and from objects through
 * XmlSerializer attributes. The template's text fields are child elements, and its return codes
 * are repeated ReturnCode elements held in an ArrayList behind an array property. Each
 * ReturnCodeSerializer carries Single, Range, Message and Type as XML attributes. Both classes
 * have private constructors and are created through static GetInstance factories.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	/// <summary>
	/// This is the XML parser for the Return Code Templates
	/// </summary>
	[XmlRoot("ReturnCodeTemplate")]
	public class ReturnCodeTemplateSerializer
	{
        /// <summary>
        /// Backing store for ReturnCodes; it holds ReturnCodeSerializer items added through
        /// AddReturnCode or the property setter.
        /// </summary>
        private System.Collections.ArrayList _returnCodes;

        public static ReturnCodeTemplateSerializer GetInstance()
        {
            return new ReturnCodeTemplateSerializer();
        }

        private ReturnCodeTemplateSerializer()
		{
			_returnCodes	= new ArrayList();
		}

        [XmlElement("Name")]
		public string Name{get{return _name;} set{_name = value;}}
		private string _name = string.Empty;

		[XmlElement("Description")]
		public string	Description{get{return _description;} set{_description = value;}}
		private string _description = string.Empty;

		[XmlElement("Type")]
		public string Type{get{return _type;} set{_type = value;}}
		private string _type = string.Empty;

		private string _modifiedDate = string.Empty;

        [XmlElement("DefaultAction")]
        public string DefaultAction { get { return _defaultAction; } set { _defaultAction = value; } }
        private string _defaultAction = string.Empty;

        [XmlElement("DefaultActionMessage")]
        public string DefaultActionMessage { get { return _defaultActionMessage; } set { _defaultActionMessage = value; } }
        private string _defaultActionMessage = string.Empty;
        
        [XmlElement("ReturnCode")]
		public ReturnCodeSerializer[] ReturnCodes
		{
			get 
			{
				// Each read builds a new array copy, so changing the returned array does not
				// change the template; use AddReturnCode or assign a whole new array.
				ReturnCodeSerializer [] returnCodes = new ReturnCodeSerializer[_returnCodes.Count];
				_returnCodes.CopyTo(returnCodes);
				return returnCodes;
			}
			set
			{
				// Assigning null leaves the existing codes in place; any other array replaces them
				// completely.
				if (null == value)
				{
					return;
				}
				ReturnCodeSerializer [] returnCodes = value;
				_returnCodes.Clear();
				foreach (ReturnCodeSerializer code in returnCodes )
				{
					AddReturnCode(code);
				}
			}
		}

		public void AddReturnCode (ReturnCodeSerializer code)
		{
			_returnCodes.Add(code);
		}
	}

    public class ReturnCodeSerializer
    {
        /// <summary>
        /// Public fields default to an empty string instead of null.
        /// </summary>
        [XmlAttribute("Single")]
        public string _single = string.Empty;

        [XmlAttribute("Range")]
        public string _range = string.Empty;

        [XmlAttribute("Message")]
        public string _message = string.Empty;

        [XmlAttribute("Type")]
        public string _type = string.Empty;
        
        public static ReturnCodeSerializer GetInstance()
        {
            return new ReturnCodeSerializer();
        }

        public static ReturnCodeSerializer GetInstance(String single, String range, String message, String type)
        {
            return new ReturnCodeSerializer(single, range, message, type);
        }

        private ReturnCodeSerializer()
        {
        }

        /// <summary>
        /// Stores the arguments exactly as passed, including null.
        /// </summary>
        private ReturnCodeSerializer(String single, String range, String message, String type)
        {
            _single = single;
            _range = range;
            _message = message;
            _type = type;
        }
    }
}
