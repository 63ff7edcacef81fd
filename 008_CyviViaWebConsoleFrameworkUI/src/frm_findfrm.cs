/*
 * Builds one horizontal toolbar row of HTML from an XML file under the xml folder, named by the
 * "tb" query value. RenderToolbar checks the name, calls DisplayToolbar to fill sbElements, and
 * then writes that buffer inside a single table row. DisplayToolbar can look up a text-lookup
 * method from the file's resourceAssembly attribute. It then walks every item, drops those the
 * user's rights, browser, OS or product exclude, and sends the rest to the separator, include,
 * form, group or button writers. Load or parse errors are swallowed, so the markup appended before
 * the failure is still rendered.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.Reflection;
using System.Collections.Specialized;
using System.Text;
using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Framework.Business;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_findfrm.
	/// </summary>
	public class frm_findfrm : FrameworkPage
	{	
		protected System.Web.UI.WebControls.Table tbTable;
		
		/// <summary>
		/// Holds the markup for every cell, including cells from included files that DisplayToolbar
		/// reaches by recursion. RenderToolbar writes it once inside one tr, so all items share a
		/// single row.
		/// </summary>
		private StringBuilder sbElements = new StringBuilder();
		/// <summary>
		/// Resolved at most once per page instance: only while it is still null, so the first file
		/// that names a loadable resourceAssembly fixes it for included files too. It is invoked
		/// with no target object, so it is called as a static GetString(string).
		/// </summary>
		private MethodInfo m_resMethod;
		private string m_sFileName = string.Empty;		

		public string FileName
		{
			get 
			{
				if (Request.QueryString["tb"] != null)
				{
					return Request.QueryString["tb"];
				}
				return string.Empty;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here	
		}

		public void RenderToolbar()
		{
			// A missing "tb" becomes empty, which skips the check; DisplayToolbar then appends
			// nothing and an empty table is still written.
			string sFileName = (Request.QueryString["tb"] == null)?string.Empty:Request.QueryString["tb"];
			if(!string.IsNullOrEmpty(sFileName))
			{
				// Rejecting "..", slashes and colons means the name can only pick a file directly
				// under the xml folder. A rejected name gets only the message text and no table.
				if(sFileName.Contains("..") || sFileName.Contains("/") || sFileName.Contains("\\") || sFileName.Contains(":"))
				{
					Response.Write("Invalid toolbar file name.");
					return;
				}
			}

			// This must run before the writes below, because the row is built from what it leaves
			// in sbElements.
			DisplayToolbar(sFileName);
			Response.Write("<table border=0 cellpadding=2 cellspacing=1 id=toolbar class=tbList>\n");
			Response.Write("<tr>" + sbElements.ToString() + "</tr>\n");
			Response.Write("</table>\n");
		}

		private void DisplayToolbar(string sFileName)
		{
			Type l10nType = null;
			HybridDictionary dict = (HybridDictionary)System.Web.HttpContext.Current.Session["Dictionary"];

			// An empty name appends nothing. This also covers include items that lack a file
			// attribute.
			if (sFileName != string.Empty)
			{
				// The same name check is repeated here because include items call this method
				// directly with a name taken from the XML, without going through RenderToolbar.
				if(sFileName.Contains("..") || sFileName.Contains("/") || sFileName.Contains("\\") || sFileName.Contains(":"))
				{
					return;
				}

				// set the object level variable first
				m_sFileName = sFileName;
		
				string path = Server.MapPath("xml\\" + sFileName);
				try
				{
					XmlDocument xDoc = new XmlDocument();
					xDoc.Load(path);	

					// The "//" search takes the first toolbarItems element anywhere in the
					// document.
					XmlNode xNode = xDoc.SelectSingleNode("//toolbarItems");
				
					if (xNode != null)
					{						
						string sAssembly = GetAttribute(xNode, "resourceAssembly");
				
						// if m_resMethod is null...find it
						if (m_resMethod == null && sAssembly != string.Empty)
						{	
							// initialize the l10n for this file
							try 
							{
								// A resourceAssembly ending in .dll or .exe leaves DisplayToolbar
								// entirely, so none of that file's items are rendered.
								string extension = System.IO.Path.GetExtension(sAssembly);
								if(extension == ".dll" || extension == ".exe")
								{
									return;
								}
								// The type name is the assembly name plus ".L10n". For example,
								// resourceAssembly "A.B" loads assembly A.B and looks up type
								// A.B.L10n. A missing assembly, type or method ends in the catch
								// below, and text attributes are then shown as written.
								l10nType = Assembly.Load(sAssembly).GetType(sAssembly + ".L10n");
								Type [] parameters = new Type[1];
								parameters[0] = typeof(string);
								m_resMethod = l10nType.GetMethod("GetString", parameters);
							}
							catch 
							{
								l10nType = null;
								m_resMethod = null;
							}							
						}
					}

					// Every descendant item element is returned in document order, including
					// nested ones.
					XmlNodeList items = xDoc.GetElementsByTagName("item");					
					for(int i=0; i<items.Count; i++)
					{						
						string imgAttr = GetAttribute(items[i], "img");
						string browserAttr = GetAttribute(items[i], "browser");
						string osAttr = GetAttribute(items[i], "clientOS");
						string minRightsAttr = GetAttribute(items[i], "minRights");
						string productAttr = GetAttribute(items[i], "product");

						// A minRights attribute decides on its own. Without it, the item shows if
						// the user has any one of the child minRights values, and an item with no
						// such children is always shown.
						if (minRightsAttr == string.Empty)
						{
							// parse the child nodes
							// if we have a child node - minrights - make sure users has one of the rights mentioned
							if (items[i].HasChildNodes)
							{
								// GetElementsByTagName searches all descendants of the item, not
								// only its direct children.
								System.Xml.XmlNodeList nist = ((XmlElement)items[i]).GetElementsByTagName("minRights");
								if (nist != null && nist.Count > 0)
								{
									bool showIt = false;
									foreach (XmlNode xn in nist)
									{
										string rights = xn.InnerText;
										if (UserRigts.HasRight(System.Web.HttpContext.Current, rights))
										{
											showIt = true;
											break;
										}
									}
									if (!showIt)
									{
										continue;
									}
								}
							}
						}
						else
						{
							if (UserRigts.HasRight(System.Web.HttpContext.Current, minRightsAttr) == false)
							{
								continue;
							}
						}
						
						string sUserAgent = Request.ServerVariables["HTTP_USER_AGENT"];						

						if (browserAttr != string.Empty)
						{
							// Only the value "IE" filters, case-insensitively: the item is hidden
							// unless the user agent contains MSIE. Any other browser value has no
							// effect.
							if (browserAttr.ToUpper() == "IE" && sUserAgent.ToUpper().IndexOf("MSIE") < 0)
							{
								continue;
							}
						}

						if (osAttr != string.Empty)
						{
							// This is a case-insensitive substring test. For example, clientOS
							// "windows" matches a user agent containing "Windows NT".
							if (sUserAgent.ToUpper().IndexOf(osAttr.ToUpper()) < 0)
							{
								continue;
							}						
						}

                        // This mirrors the rights rule: a product attribute decides alone.
                        // Otherwise any valid child product shows the item, and an item with no
                        // product children stays shown because showIt starts true.
                        if (productAttr != string.Empty)
                        {
                            if (UserRigts.IsValidProduct(productAttr) == false)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // parse the child nodes
                            // if we have a child node - product - make sure one of the products mentioned is valid
                            if (items[i].HasChildNodes)
                            {
                                bool showIt = true;

                                System.Xml.XmlNodeList nist = ((XmlElement)items[i]).GetElementsByTagName("product");
                                if (nist != null && nist.Count > 0)
                                {
                                    showIt = false;
                                    foreach (XmlNode xn in nist)
                                    {
                                        string products = xn.InnerText;
                                        if (UserRigts.IsValidProduct(products))
                                        {
                                            showIt = true;
                                            break;
                                        }
                                    }
                                }                                
                                if (!showIt)
                                {
                                    continue;
                                }
                            }                            
                        }

						// Only these img values are keywords. Any other value is treated as the
						// image file of a button.
						switch (imgAttr)
						{
							case "separator":
								DisplaySeparator();
								break;

							case "include":
								string ifile = GetAttribute(items[i], "file");								
								// The included file's items are appended at this position, sharing
								// sbElements and m_resMethod, and they go through the same name
								// check and filters.
								DisplayToolbar(ifile);
								break;

							case "form":
								DisplayForm(items[i]);
								break;

							case "beginGroup":
								string isCollapsedAttr = GetAttribute(items[i], "collapsed");
								string groupID = GetAttribute(items[i], "groupID");
								string vis;
								string disp;
								// Only the exact value "yes" collapses the group; any other value
								// leaves it visible.
								if (isCollapsedAttr == "yes")
								{
									vis = "hidden";
									disp = "none";
								}
								else
								{
									vis = "visible";
									disp = "block";
								}
								// This opens a cell, a nested table and a row, and a later
								// endGroup item closes all three, so the two must pair in the XML
								// for the markup to balance.
								sbElements.Append("<td><table border=0 id=\"" + groupID + "\" " +
									"style=\"padding-top:0; padding-bottom:0; padding-left:2; padding-right:2; visibility:" +
									vis + "; display:" + disp + "\" cellspacing=1><tr>");

								break;

							case "endGroup":
								sbElements.Append("</tr></table></td>\n");
								break;

							default:
								// a "button"
								DisplayToolbarButton(items[i]);
								break;
						}
					}
				}
				catch
				{
					// we are going to just ignore it
				}
			}
		}

		private void DisplaySeparator()
		{
			sbElements.Append("<td><img src=\"img/browse_sep.gif\" border=0 WIDTH=8 HEIGHT=18></td>\n");
		}

		/// <summary>
		/// Writes one anchor cell. The text and tip are passed through m_resMethod as keys, and the
		/// href through Unparameterize. The tag attributes this method emits are relied on by
		/// script, so keep their shape.
		/// </summary>
		private void DisplayToolbarButton(XmlNode node)
		{
			string sImg = GetAttribute(node, "img");
			string sImgID = GetAttribute(node, "imgID");
			string sAccImg = GetAttribute(node, "accGraphic");

			string sTarget = GetAttribute(node, "target");
			
			string sText = GetAttribute(node, "text");
			if (sText != string.Empty)
			{
				if (m_resMethod != null)
				{
					object[] parms = new object[1];
					parms[0] = sText;
					sText = (string) m_resMethod.Invoke(null, parms);
				}
			}			

			string sToolTip = GetAttribute(node, "tip");
			if (sToolTip != string.Empty)
			{			
				if (m_resMethod != null)
				{
					object[] parms = new object[1];
					parms[0] = sToolTip;
					sToolTip = (string) m_resMethod.Invoke(null, parms);
				}
			}			

			string sHref = GetAttribute(node, "href");
			string sID = GetAttribute(node, "id");
			string sDisabled = GetAttribute(node, "disabled");
			string sVisible = GetAttribute(node, "visible");

			string sGrayOut = string.Empty;
			string sBtn = "btn";
			string sEnabled = "1";
						
			// Only the exact value "1" disables the button. It switches the class to btn0, sets
			// enabled=0, and grays the icon through disabledImg.
			if (sDisabled == "1")
			{
				sGrayOut = "class=disabledImg";
				sBtn = "btn0";
				sEnabled = "0";
			}

			// now parameterize it with a special function				
			if (sHref != string.Empty)
			{
				sHref = Unparameterize(sHref);
			}

			// The tip falls back to the text as it stands after the lookup, so an item with only
			// text still gets a title.
			if (sToolTip == string.Empty)
			{
				sToolTip = sText;
			}

			if (sTarget != string.Empty)
			{
				sTarget = "target=" + sTarget;
			}

			// Only the lowercase value "false" hides the button with display:none; any other value
			// renders it visible.
			if(sVisible != string.Empty && sVisible.Equals("false"))
			{
				sVisible = "style=\"display: none\"";
			}
			else
			{
				sVisible = string.Empty;
			}
				
			// be careful about changing this tag's attributes -- controls.js:handleNav() is built based on this content
			sbElements.AppendFormat("<td nowrap><a href=\"{0}\" {1} title=\"{2}\" class={3} {6} onmouseover=\"selectDiv(true, this);\" onmouseout=\"selectDiv(false, this)\" onclick=\"return handleNav(this);\" id=\"{4}\" enabled={5}>",
				sHref, sTarget, sToolTip, sBtn, sID, sEnabled, sVisible);

			// The img tag is left open here. Either the accGraphic branch adds a second img, or "
			// hspace=2" is appended, and the ">" below closes whichever tag is still open.
			if (sImg != string.Empty)
			{
				// we are displaying the icon
				sbElements.AppendFormat("<img src=\"img/{0}\" border=0 alt=\"{1}\" align=absmiddle id=\"{2}\" vspace=2 {3}",
					sImg, sToolTip, sImgID, sGrayOut);

				if (sAccImg != string.Empty)
				{
					sbElements.AppendFormat(" style=\"margin-left:2px\"><img src=\"img/{0}\" border=0 align=absmiddle style=\"margin-right:2px\"", sAccImg);
				}
				else
				{
					sbElements.Append(" hspace=2");
				}

				sbElements.Append(">");

			}

			// The label shows only when the session "beginner" value converts to true. A missing
			// value converts to false, so the label is hidden.
			if (sText != string.Empty && System.Convert.ToBoolean(Session["beginner"]))
			{
				sbElements.AppendFormat("<span style=\"padding-right:3px;\" id=\"span{0}\">{1}</span>", sID, sText);
			}

			sbElements.Append("</a></td>\n");
		}

		/// <summary>
		/// Wraps the item's control children in a form whose id and name are always form1,
		/// optionally with an onsubmit handler that returns the script's result.
		/// </summary>
		private void DisplayForm(XmlNode node)
		{
			string sAction = GetAttribute(node, "action");
			string sTarget = GetAttribute(node, "target");
			string sMethod = GetAttribute(node, "method");
			string sOnSubmit = GetAttribute(node, "onsubmit");			

			sbElements.Append("<form action=\"" + sAction + "\" method=\"" + sMethod + "\" target=\"" + sTarget + "\" id=form1 name=form1");
			if (sOnSubmit != string.Empty)
			{
				sbElements.Append(" onsubmit=\"return " + sOnSubmit + "\"");
			}
			sbElements.Append(">\n");

			// This picks up every descendant control element; types not listed below are skipped
			// without output.
			System.Xml.XmlNodeList registerControls = ((XmlElement)node).GetElementsByTagName("control");
			for (int i=0; i < registerControls.Count; i++)
			{
				string sType = GetAttribute(registerControls[i], "type");

				switch (sType)
				{
					case "select":
						DoSelect(registerControls[i]);
						break;

					case "label":
						DoLabel(registerControls[i]);
						break;

					case "text":
						DoText(registerControls[i]);
						break;

					case "button":
						DoButton(registerControls[i]);
						break;

					case "submit":
						DoSubmit(registerControls[i]);
						break;

					case "hidden":
						DoHidden(registerControls[i]);
						break;

					default:
						break;
				}
			}

			sbElements.Append("</form>\n");

		}

		private void DoSelect(XmlNode node)
		{
			string sName = GetAttribute(node, "name");
			string sScript = GetAttribute(node, "script");
			string sID = GetAttribute(node, "id");			

			sbElements.Append("<td><span class=toolbar><select name=\"" + sName + "\" class=toolbar");

			if (sScript != string.Empty)
			{
				sbElements.Append(" onchange=\"" + sScript + "\"");
			}

			if (sID != string.Empty)
			{
				sbElements.Append(" id=" + sID);
			}
			sbElements.Append(">\n");
						
			System.Xml.XmlNodeList options = ((XmlElement)node).GetElementsByTagName("option");
			for (int i=0; i < options.Count; i++)
			{	
				string sText = GetAttribute(options[i], "text");				
				if (sText != string.Empty)
				{					
					if (m_resMethod != null)
					{
						object[] parms = new object[1];
						parms[0] = sText;
						sText = (string) m_resMethod.Invoke(null, parms);
					}
				}				

				string sValue = GetAttribute(options[i], "value");

				// we have to check to see if we are supposed to select it or not
				
				string selectedAttr;
				// An option is selected when the "field" query value equals its value after double
				// quotes become single quotes. For example, field=a"b selects the option whose
				// value is a'b.
				string s = (Request.QueryString["field"] != null)?Request.QueryString["field"]:string.Empty;
				s = s.Replace("\"", "'");
				if (s == sValue)
				{
					selectedAttr = " selected";
				}
				else
				{
					selectedAttr = "";
				}

				sbElements.AppendFormat("<option value=\"{0}\"{1}>{2}</option>\n", sValue, selectedAttr, sText);
			}

			sbElements.Append("</select></span></td>\n");
		}

		private void DoLabel(XmlNode node)
		{			
			string sText = GetAttribute(node, "text");
			
			if (sText != string.Empty)
			{
				if (m_resMethod != null)
				{
					object[] parms = new object[1];
					parms[0] = sText;
					sText = (string) m_resMethod.Invoke(null, parms);
				}
			}

			sbElements.Append("<td class=toolbar nowrap>" + sText + "</td>");
		}

		private void DoText(XmlNode node)
		{
			string sName = GetAttribute(node, "name");
			// see if they passed this value in
			string sValue = (Request.QueryString[sName] == null)?string.Empty:Request.QueryString[sName];
			sbElements.Append("<td><input type=text name=\"" + sName + "\" value=\"" + sValue + "\" class=toolbar></td>");
		}

		private void DoButton(XmlNode node)
		{
			string sText = GetAttribute(node, "text");
			if (sText != string.Empty)
			{
				if (m_resMethod != null)
				{
					object[] parms = new object[1];
					parms[0] = sText;
					sText = (string) m_resMethod.Invoke(null, parms);
				}
			}

			string sScript = GetAttribute(node, "onclick");
				
			sbElements.Append("<td><input type=button value=\"" + sText + "\" class=toolbar");

			if (sScript != string.Empty)
			{
				sbElements.Append(" onclick=\"" + sScript + "\"");
			}

			sbElements.Append("></td>");
		}

		private void DoSubmit(XmlNode node)
		{
			string sText = GetAttribute(node, "text");
			if (sText != string.Empty)
			{
				if (m_resMethod != null)
				{
					object[] parms = new object[1];
					parms[0] = sText;
					sText = (string) m_resMethod.Invoke(null, parms);
				}
			}
			sbElements.Append("<td><input type=submit value=\"" + sText + "\" class=toolbar></td>");
		}

		private void DoHidden(XmlNode node)
		{
			string sName = GetAttribute(node, "name");
			string sValue = GetAttribute(node, "text");
			sValue = Unparameterize(sValue);
			sbElements.Append("<td><input type=hidden name=\"" + sName + "\" value=\"" + Unparameterize(sValue) + "\" class=toolbar></td>");
		}

		/// <summary>
		/// A missing attribute gives an empty string and never null, so callers compare against
		/// string.Empty.
		/// </summary>
		private string GetAttribute(XmlNode node, string reqAttr)
		{
			string sValue = string.Empty;
			if (node.Attributes[reqAttr] != null)
			{
				sValue = node.Attributes[reqAttr].Value;
			}
			return sValue;
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event before the base initialization
		/// runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
