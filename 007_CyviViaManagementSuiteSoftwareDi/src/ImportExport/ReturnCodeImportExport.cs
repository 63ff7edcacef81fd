/*
 * Reads and writes a return code template as XML in the file named by FileName using
 * XmlSerializer, keeping the data in RCTSerializer. MapImportedTemplate then turns that data into
 * a ReturnCodeTemplateItem. Callers set FileName, call Import, then call MapImportedTemplate. Each
 * imported code is added only if it neither duplicates nor overlaps a code already in the
 * template's mapping list. Codes are checked in file order, so when two codes conflict the first
 * one wins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class ReturnCodeImportExport
	{
		public string FileName { get; set; }
		private ReturnCodeTemplateSerializer _rctSerializer;
		/// <summary>
		/// Created lazily when it has not been set. Import replaces it with the deserialized
		/// object.
		/// </summary>
		public ReturnCodeTemplateSerializer RCTSerializer
		{
			get
			{
				if (_rctSerializer == null)
				{
					_rctSerializer = ReturnCodeTemplateSerializer.GetInstance();
				}

				return _rctSerializer;
			}

			set
			{
				_rctSerializer = value;
			}
		}

		/// <summary>
		/// Use me to get an instance of the ReturnCodeImportExport
		/// </summary>
		/// <returns>An instance of the ReturnCodeImportExport object</returns>
		public static ReturnCodeImportExport GetInstance()
		{
			return new ReturnCodeImportExport();
		}

		/// <summary>
		/// Serializes the RCTSerializer object to the #FileName property
		/// </summary>
		public void Export()
		{
			XmlSerializer writer = new XmlSerializer(typeof(ReturnCodeTemplateSerializer));
			// FileName must be set before the call. StreamWriter with only a path replaces any
			// existing file content.
			TextWriter tw = new StreamWriter(FileName);

			writer.Serialize(tw, RCTSerializer);
			tw.Close();
		}

		/// <summary>
		/// Creates and populates the RCTSerializer object from the xml file in the #FileName property
		/// </summary>
		public void Import()
		{
			XmlSerializer reader = new XmlSerializer(typeof(ReturnCodeTemplateSerializer));
			TextReader tr = new StreamReader(FileName);

            RCTSerializer = (ReturnCodeTemplateSerializer)reader.Deserialize(tr);
			tr.Close();
		}

		/// <summary>
		/// Maps the imported data to a ReturnCodeTemplateItem holding the ReturnCodeMappingItem objects that get commited to the template
		/// </summary>
		/// <returns>A ReturnCodeTemplateItem with the ReturnCodeMappingItem objects to be committed to the template</returns>
		public ReturnCodeTemplateItem MapImportedTemplate()
		{
			// The mappings are added to the list taken from this item, and that list is assigned
			// back after the loop.
			ReturnCodeTemplateItem rct = ReturnCodeTemplateItem.GetInstance(RCTSerializer.Name);
			List<ReturnCodeMappingItem> ret = rct.ReturnCodeMappings;

			foreach (ReturnCodeSerializer code in RCTSerializer.ReturnCodes)
			{
				ReturnCodeMappingItem item = ReturnCodeMappingItem.GetInstance();
				item.TemplateID = rct.ID;
				item.ID = -1;
				// A single code is used as written. A range is parsed and reformatted first, so
				// the string comparison in Contains and the parsing in IsACollision see the
				// normalized form.
				item.ReturnCode = !String.IsNullOrEmpty(code._single)
				    ? code._single
				    : IntegrateRangeReturnCode(code._range);

				item.Description = code._message;
				item.MapToCode = Convert.ToInt16(code._type);

				if (ShouldAddCode(ret, item))
				{
					RollingLog.Log("Mapping imported return code(s) {0}", item.ReturnCode);
					ret.Add(item);
				}
			}

			rct.ReturnCodeMappings = ret;
			rct.Name = RCTSerializer.Name;
			rct.Description = RCTSerializer.Description;
			rct.Type = RCHelpers.FilterTypeToPackageType(RCTSerializer.Type);
			rct.ID = -1;

			// When DefaultAction is empty, the item keeps whatever default action it received from
			// GetInstance.
			if (!String.IsNullOrEmpty(RCTSerializer.DefaultAction))
			{
				rct.DefaultAction = DefaultActionHandler.GetInstance().GetDefaultActionFromInt(Convert.ToInt32(RCTSerializer.DefaultAction));
			}

			rct.DefaultActionMessage = RCTSerializer.DefaultActionMessage;
			return rct;
		}

		private ReturnCodeImportExport()
		{ }

		/// <summary>
		/// Checks exact duplicates first and overlaps second. Each rejection is logged by the check
		/// that finds it.
		/// </summary>
		private bool ShouldAddCode(List<ReturnCodeMappingItem> mappings, ReturnCodeMappingItem map)
		{
			return (!Contains(mappings, map) && !IsACollision(mappings, map));
		}

		/// <summary>
		/// The candidate is parsed once and each existing mapping is parsed on every pass. A range
		/// candidate fails if it meets an existing range or contains an existing single code. A
		/// single candidate fails if it equals an existing single code or falls inside an existing
		/// range. The loop stops at the first conflict. A null or empty list never collides.
		/// </summary>
		private bool IsACollision(List<ReturnCodeMappingItem> mappings, ReturnCodeMappingItem map)
		{
			bool ret = false;

			if ((mappings==null) || (mappings.Count < 1) || (map==null)) { return ret; }

			InternalReturnCodeMappingItem mapInternal = InternalReturnCodeMappingItem.GetInstance();
			mapInternal.RawReturnCodeString = map.ReturnCode;
			mapInternal.Integrate();

			foreach (ReturnCodeMappingItem item in mappings)
			{
				InternalReturnCodeMappingItem itemInternal = InternalReturnCodeMappingItem.GetInstance();
				itemInternal.RawReturnCodeString = item.ReturnCode;
				itemInternal.Integrate();

				if (mapInternal.IsRangeSelection())
				{
					if (itemInternal.IsRangeCollision(mapInternal.RangeFrom, mapInternal.RangeTo) ||
						itemInternal.IsRangeOverlappingSingle(mapInternal.RangeFrom, mapInternal.RangeTo))
					{
						RollingLog.Log("Not importing return code range {0} because it overlapped return code {1}", map.ReturnCode, itemInternal.RawReturnCodeString);
						ret = true;
						break;
					}
				}
				else
				{
					if (itemInternal.IsSingleCollision(mapInternal.SingleValue) ||
						itemInternal.IsSingleInRangeCollision(mapInternal.SingleValue))
					{
						RollingLog.Log("Not importing return code {0} because it overlapped return code {1}", map.ReturnCode, itemInternal.RawReturnCodeString);
						ret = true;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// This is a plain string comparison, so two texts that mean the same code pass this check
		/// and are left for IsACollision to catch.
		/// </summary>
		private bool Contains(List<ReturnCodeMappingItem> mappings, ReturnCodeMappingItem map)
		{
			bool ret = false;

			if ((mappings==null) || (mappings.Count < 1) || (map==null)) { return ret; }

			foreach (ReturnCodeMappingItem item in mappings)
			{
				if (map.ReturnCode == item.ReturnCode)
				{
					RollingLog.Log("Not importing duplicate return code(s) {0}", map.ReturnCode);
					ret = true;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Parses the raw range text and returns it in the form produced by
		/// RCHelpers.FormatRangeField.
		/// </summary>
		private string IntegrateRangeReturnCode(string rangeCode)
		{
			InternalReturnCodeMappingItem internalItem = InternalReturnCodeMappingItem.GetInstance();
			internalItem.RawReturnCodeString = rangeCode;
			internalItem.Integrate();

			return RCHelpers.FormatRangeField(internalItem);
		}
	}
}
