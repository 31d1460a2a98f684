using System;
using System.Xml;
using System.IO;

namespace DALTATRO
{
	public class EditXML
	{
		/// <summary>
		/// Brings the document up to a fixed set of entries. First it makes sure the
		/// ICXmlSourceTree root has a SearchLocations container and an RssFeeds container. It then
		/// adds each predefined Item only when its container holds no Item with that ID, so running
		/// Add again on the same document adds no duplicates. New containers and items go after any
		/// existing children.
		/// </summary>
		public void AddDALTATROElment(System.Xml.XmlDocument doc)
		{
			System.Xml.XmlNode rootnode;
			// The path is relative to the document node, so it matches only a root element named
			// ICXmlSourceTree. If the document already has a root with another name, this returns
			// null. The AppendChild below then throws InvalidOperationException, because a
			// document may hold only one root element. Main catches that exception and prints its
			// message, and nothing is saved.
			rootnode = doc.SelectSingleNode("ICXmlSourceTree");
			if (rootnode == null)
				{
					System.Xml.XmlElement rootelement = doc.CreateElement("ICXmlSourceTree");
					// These two attributes are written out as namespace prefix declarations on the
					// new root element.
					rootelement.SetAttribute("xmlns:xsi","http://www.w3.org/2001/XMLSchema-instance");
					rootelement.SetAttribute("xmlns:xsd","http://www.w3.org/2001/XMLSchema");
					doc.AppendChild(rootelement);
					// Re-selecting after the append returns the element that was just added, so
					// rootnode is non-null for the rest of the method.
					rootnode = doc.SelectSingleNode("ICXmlSourceTree");
				}
		
			System.Xml.XmlNode srcnode;
			// Only a SearchLocations element directly under the root counts; nested elements with
			// the same name elsewhere are ignored.
			srcnode = doc.SelectSingleNode("ICXmlSourceTree/SearchLocations");
			if (srcnode == null)
				{
					System.Xml.XmlElement srcelement = doc.CreateElement("SearchLocations");
					rootnode.AppendChild(srcelement);	
					srcnode = doc.SelectSingleNode("ICXmlSourceTree/SearchLocations");
				}
			
			//---------------Add InventorHelp Link--------------------
			System.Xml.XmlNodeList ihelpitemsList = doc.SelectNodes("ICXmlSourceTree/SearchLocations/Item[@ID='131458']");
			// The XPath predicate compares the ID attribute as a string, so an Item with ID
			// '131458' written differently would not match. Each item gets Name, Url, Group and
			// Description children, each marked xlate and given its own UID. The UID is the item
			// ID plus a two-digit suffix: 13145801 for Name, 02 for Description, 03 for Group and
			// 04 for Url. Note that the children are appended as Name, Url, Group, Description.
			if (ihelpitemsList.Count < 1)
			{
					System.Xml.XmlElement ihelpItemElement = doc.CreateElement("Item");
					ihelpItemElement.SetAttribute("DisplayNum","5");
					ihelpItemElement.SetAttribute("Enabled","true");
					ihelpItemElement.SetAttribute("ID","131458");
	
					System.Xml.XmlElement ihelpName = doc.CreateElement("Name");
					ihelpName.SetAttribute("xlate","true");
					ihelpName.SetAttribute("UID","13145801");
					ihelpName.InnerText = "Inventor Help";
	
					System.Xml.XmlElement ihelpUrl = doc.CreateElement("Url");
					ihelpUrl.SetAttribute("xlate","true");
					ihelpUrl.SetAttribute("UID","13145804");
					// The escaped backslash stores the text as a relative path,
					// Help\ADMMain_14_0.chm, with a single backslash.
					ihelpUrl.InnerText = "Help\\ADMMain_14_0.chm";

					System.Xml.XmlElement ihelpGroup = doc.CreateElement("Group");
					ihelpGroup.SetAttribute("xlate","true");
					ihelpGroup.SetAttribute("UID","13145803");
					ihelpGroup.InnerText = "Autodesk Inventor Help";
	
					System.Xml.XmlElement ihelpDesc = doc.CreateElement("Description");
					ihelpDesc.SetAttribute("xlate","true");
					ihelpDesc.SetAttribute("UID","13145802");
					ihelpDesc.InnerText = "Autodesk Inventor Help";
	
					ihelpItemElement.AppendChild(ihelpName);
					ihelpItemElement.AppendChild(ihelpUrl);
					ihelpItemElement.AppendChild(ihelpGroup);
					ihelpItemElement.AppendChild(ihelpDesc);
	
					// Appending puts the new item after any items SearchLocations already holds,
					// so existing entries keep their order.
					srcnode.AppendChild(ihelpItemElement);
			}

			//---------------Add Engineers Notebook PDF Link--------------------
			System.Xml.XmlNodeList pdfitemsList = doc.SelectNodes("ICXmlSourceTree/SearchLocations/Item[@ID='131459']");
			// This block follows the same build-if-absent pattern as the previous one; only the
			// ID, the UIDs and the texts differ.
			if (pdfitemsList.Count < 1)
			{
					System.Xml.XmlElement pdfItemElement = doc.CreateElement("Item");
					pdfItemElement.SetAttribute("DisplayNum","5");
					pdfItemElement.SetAttribute("Enabled","true");
					pdfItemElement.SetAttribute("ID","131459");
	
					System.Xml.XmlElement pdfName = doc.CreateElement("Name");
					pdfName.SetAttribute("xlate","true");
					pdfName.SetAttribute("UID","13145901");
					pdfName.InnerText = "Engineers Notebook";
	
					System.Xml.XmlElement pdfUrl = doc.CreateElement("Url");
					pdfUrl.SetAttribute("xlate","true");
					pdfUrl.SetAttribute("UID","13145904");
					pdfUrl.InnerText = "Help\\ADMEngHandbook_14_0.chm";
					
					System.Xml.XmlElement pdfGroup = doc.CreateElement("Group");
					pdfGroup.SetAttribute("xlate","true");
					pdfGroup.SetAttribute("UID","13145903");
					pdfGroup.InnerText = "Autodesk Inventor Help";
	
					System.Xml.XmlElement pdfDesc = doc.CreateElement("Description");
					pdfDesc.SetAttribute("xlate","true");
					pdfDesc.SetAttribute("UID","13145902");
					pdfDesc.InnerText = "Engineers Notebook";
	
					pdfItemElement.AppendChild(pdfName);
					pdfItemElement.AppendChild(pdfUrl);
					pdfItemElement.AppendChild(pdfGroup);
					pdfItemElement.AppendChild(pdfDesc);
	
					srcnode.AppendChild(pdfItemElement);
			}

			//-----------------Add New CHM File--------------
			System.Xml.XmlNodeList chmitemsList = doc.SelectNodes("ICXmlSourceTree/SearchLocations/Item[@ID='131468']");
			// This is the third search-location item, and it uses the same pattern. Its ID,
			// 131468, is one of the two IDs that EraseDALTATROElment removes.
			if (chmitemsList.Count <1)
			{
					System.Xml.XmlElement chmItemElement = doc.CreateElement("Item");
					chmItemElement.SetAttribute("DisplayNum","5");
					chmItemElement.SetAttribute("Enabled","true");

					chmItemElement.SetAttribute("ID","131468");

					System.Xml.XmlElement chmName = doc.CreateElement("Name");
					chmName.SetAttribute("xlate","true");
					chmName.SetAttribute("UID","13146801");
					chmName.InnerText = "Inventor Mold Help";

					System.Xml.XmlElement chmUrl = doc.CreateElement("Url");
					chmUrl.SetAttribute("xlate","true");
					chmUrl.SetAttribute("UID","13146804");
					chmUrl.InnerText = "Help\\MoldDesign.chm";
				
					System.Xml.XmlElement chmGroup = doc.CreateElement("Group");
					chmGroup.SetAttribute("xlate","true");
					chmGroup.SetAttribute("UID","13146803");
					chmGroup.InnerText = "Autodesk Inventor Help";

					System.Xml.XmlElement chmDesc = doc.CreateElement("Description");
					chmDesc.SetAttribute("xlate","true");
					chmDesc.SetAttribute("UID","13146802");
					chmDesc.InnerText = "Autodesk Inventor Mold Help";
			
					chmItemElement.AppendChild(chmName);
					chmItemElement.AppendChild(chmUrl);
					chmItemElement.AppendChild(chmGroup);
					chmItemElement.AppendChild(chmDesc);

					srcnode.AppendChild(chmItemElement);
			}
			//---------------Add RSS Feed Links-------------

			System.Xml.XmlNode rssnode;
			// RssFeeds sits beside SearchLocations under the root. When both containers are
			// created in the same run, RssFeeds comes after SearchLocations.
			rssnode = doc.SelectSingleNode("ICXmlSourceTree/RssFeeds");
			if (rssnode == null)
				{
					System.Xml.XmlElement rssElement = doc.CreateElement("RssFeeds");
					rootnode.AppendChild(rssElement);	
					rssnode = doc.SelectSingleNode("ICXmlSourceTree/RssFeeds");
				}
		    
				//------------Gear Box Item---------
				
				System.Xml.XmlNodeList rssitemsList1 = doc.SelectNodes("ICXmlSourceTree/RssFeeds/Item[@ID='1']");
		    
				// RSS items use the IDs 1 to 4, and their UIDs are the ID times 100 plus a suffix.
				// For ID 1 that gives 101 for Name, 102 for Description, 103 for Group and 104 for
				// Url. The lookup is scoped to RssFeeds, so these small IDs never match Items
				// under SearchLocations.
				if (rssitemsList1.Count < 1)
				{
					System.Xml.XmlElement rssItemElement1 = doc.CreateElement("Item");
					rssItemElement1.SetAttribute("DisplayNum","5");
					rssItemElement1.SetAttribute("Enabled","true");
					rssItemElement1.SetAttribute("ID","1");
	
					System.Xml.XmlElement rssName1 = doc.CreateElement("Name");
					rssName1.SetAttribute("xlate","true");
					rssName1.SetAttribute("UID","101");
					rssName1.InnerText = "The Gear Box";
	
					System.Xml.XmlElement rssUrl1 = doc.CreateElement("Url");
					rssUrl1.SetAttribute("xlate","true");
					rssUrl1.SetAttribute("UID","104");
					rssUrl1.InnerText = "http://www.feeds.example/infocenterfeed-the_gear_box";
	
					System.Xml.XmlElement rssGroup1 = doc.CreateElement("Group");
					rssGroup1.SetAttribute("xlate","true");
					rssGroup1.SetAttribute("UID","103");
					rssGroup1.InnerText = "RSS Feeds";
	
					System.Xml.XmlElement rssDesc1 = doc.CreateElement("Description");
					rssDesc1.SetAttribute("xlate","true");
					rssDesc1.SetAttribute("UID","102");
					rssDesc1.InnerText = "Manufacturing related blog.";
	
					rssItemElement1.AppendChild(rssName1);
					rssItemElement1.AppendChild(rssUrl1);
					rssItemElement1.AppendChild(rssGroup1);
					rssItemElement1.AppendChild(rssDesc1);
	
					// Each feed item is appended after any feeds that are already present.
					rssnode.AppendChild(rssItemElement1);
				}

				//-----------InTheMachine Item-----------
				System.Xml.XmlNodeList rssitemsList2 = doc.SelectNodes("ICXmlSourceTree/RssFeeds/Item[@ID='2']");
				// The second feed uses the same build-if-absent check, keyed on ID 2 with UIDs 201
				// to 204.
				if (rssitemsList2.Count < 1)
				{
		
					System.Xml.XmlElement rssItemElement2 = doc.CreateElement("Item");
					rssItemElement2.SetAttribute("DisplayNum","5");
					rssItemElement2.SetAttribute("Enabled","true");
					rssItemElement2.SetAttribute("ID","2");
	
					System.Xml.XmlElement rssName2 = doc.CreateElement("Name");
					rssName2.SetAttribute("xlate","true");
					rssName2.SetAttribute("UID","201");
					rssName2.InnerText = "In the Machine";
	
					System.Xml.XmlElement rssUrl2 = doc.CreateElement("Url");
					rssUrl2.SetAttribute("xlate","true");
					rssUrl2.SetAttribute("UID","204");
					rssUrl2.InnerText = "http://www.feeds.example/infocenterfeed-in_the_machine";
	
					System.Xml.XmlElement rssGroup2 = doc.CreateElement("Group");
					rssGroup2.SetAttribute("xlate","true");
					rssGroup2.SetAttribute("UID","203");
					rssGroup2.InnerText = "RSS Feeds";
	
					System.Xml.XmlElement rssDesc2 = doc.CreateElement("Description");
					rssDesc2.SetAttribute("xlate","true");
					rssDesc2.SetAttribute("UID","202");
					rssDesc2.InnerText = "Inventor related blog.";
	
				
					rssItemElement2.AppendChild(rssName2);
					rssItemElement2.AppendChild(rssUrl2);
					rssItemElement2.AppendChild(rssGroup2);
					rssItemElement2.AppendChild(rssDesc2);
					rssnode.AppendChild(rssItemElement2);
				}

				//----------Mod The Machine Item-------
				System.Xml.XmlNodeList rssitemsList3 = doc.SelectNodes("ICXmlSourceTree/RssFeeds/Item[@ID='3']");
				// The third feed follows the same pattern, keyed on ID 3 with UIDs 301 to 304.
				if (rssitemsList3.Count < 1)
				{
					System.Xml.XmlElement rssItemElement3 = doc.CreateElement("Item");
					rssItemElement3.SetAttribute("DisplayNum","5");
					rssItemElement3.SetAttribute("Enabled","true");
					rssItemElement3.SetAttribute("ID","3");
	
					System.Xml.XmlElement rssName3 = doc.CreateElement("Name");
					rssName3.SetAttribute("xlate","true");
					rssName3.SetAttribute("UID","301");
					rssName3.InnerText = "Mod the Machine";
	
					System.Xml.XmlElement rssUrl3 = doc.CreateElement("Url");
					rssUrl3.SetAttribute("xlate","true");
					rssUrl3.SetAttribute("UID","304");
					rssUrl3.InnerText = "http://www.feeds.example/infocenterfeed-modthemachine";
	
					System.Xml.XmlElement rssGroup3 = doc.CreateElement("Group");
					rssGroup3.SetAttribute("xlate","true");
					rssGroup3.SetAttribute("UID","303");
					rssGroup3.InnerText = "RSS Feeds";
	
					System.Xml.XmlElement rssDesc3 = doc.CreateElement("Description");
					rssDesc3.SetAttribute("xlate","true");
					rssDesc3.SetAttribute("UID","302");
					rssDesc3.InnerText = "Inventor related blog.";
	
				
					rssItemElement3.AppendChild(rssName3);
					rssItemElement3.AppendChild(rssUrl3);
					rssItemElement3.AppendChild(rssGroup3);
					rssItemElement3.AppendChild(rssDesc3);
					rssnode.AppendChild(rssItemElement3);
				}

				//------------Engineering Education for Mechanically Inclined Item-----------
				System.Xml.XmlNodeList rssitemsList4 = doc.SelectNodes("ICXmlSourceTree/RssFeeds/Item[@ID='4']");
				// The fourth feed follows the same pattern, keyed on ID 4 with UIDs 401 to 404.
				if (rssitemsList4.Count < 1)
				{
					System.Xml.XmlElement rssItemElement4 = doc.CreateElement("Item");
					rssItemElement4.SetAttribute("DisplayNum","5");
					rssItemElement4.SetAttribute("Enabled","true");
					rssItemElement4.SetAttribute("ID","4");
	
					System.Xml.XmlElement rssName4 = doc.CreateElement("Name");
					rssName4.SetAttribute("xlate","true");
					rssName4.SetAttribute("UID","401");
					rssName4.InnerText = "Engineering Education for Mechanically Inclined";
	
					System.Xml.XmlElement rssUrl4 = doc.CreateElement("Url");
					rssUrl4.SetAttribute("xlate","true");
					rssUrl4.SetAttribute("UID","404");
					rssUrl4.InnerText = "http://www.feeds.example/infocenterfeed-engineeringeducation";
	
					System.Xml.XmlElement rssGroup4 = doc.CreateElement("Group");
					rssGroup4.SetAttribute("xlate","true");
					rssGroup4.SetAttribute("UID","403");
					rssGroup4.InnerText = "RSS Feeds";
	
					System.Xml.XmlElement rssDesc4 = doc.CreateElement("Description");
					rssDesc4.SetAttribute("xlate","true");
					rssDesc4.SetAttribute("UID","402");
					rssDesc4.InnerText = "Manufacturing related blog.";
	
				
					rssItemElement4.AppendChild(rssName4);
					rssItemElement4.AppendChild(rssUrl4);
					rssItemElement4.AppendChild(rssGroup4);
					rssItemElement4.AppendChild(rssDesc4);
					rssnode.AppendChild(rssItemElement4);
				}

		}	
		
		/// <summary>
		/// Removes from SearchLocations the Items whose ID is 131467 or 131468, and touches nothing
		/// else. The containers, the other search items and all RSS feeds stay in place.
		/// SelectSingleNode returns only the first match, so a second Item with the same ID
		/// survives one call. When SearchLocations is absent neither lookup finds anything, so
		/// srcnode is never dereferenced.
		/// </summary>
		public void EraseDALTATROElment(System.Xml.XmlDocument doc)
		{
			System.Xml.XmlNode srcnode;

			srcnode = doc.SelectSingleNode("ICXmlSourceTree/SearchLocations");
			
			System.Xml.XmlNode ihelpnode;
			ihelpnode = doc.SelectSingleNode("ICXmlSourceTree/SearchLocations/Item[@ID='131467']");
			if (ihelpnode != null)
				srcnode.RemoveChild(ihelpnode);
			ihelpnode = doc.SelectSingleNode("ICXmlSourceTree/SearchLocations/Item[@ID='131468']");
			if (ihelpnode != null)
				srcnode.RemoveChild(ihelpnode);
		}

		/// <summary>
		/// Prints one line per element as "name:value", using the value of the element's first
		/// child node. When that first child is itself an element, or the element has no child
		/// nodes, only the name and the colon are printed.
		/// </summary>
		public void printDOC(System.Xml.XmlDocument doc)
		{
			// The "*" wildcard returns every element in document order, starting with the root and
			// going depth-first.
			XmlNodeList elements=doc.GetElementsByTagName("*");
			for(int i=0;i<elements.Count;i++)
			{
				XmlNode e=elements.Item(i);
				System.Console.WriteLine(e.Name+":"+e.ChildNodes[0]?.Value);
			}
		}

		/// <summary>
		/// Expects exactly two arguments: the path of the XML file and an action name. It loads the
		/// file, or starts a new document if the file is missing, applies the action, and saves the
		/// result back to the same path. Every exception is caught and only its message is printed,
		/// so failures never propagate out of Main.
		/// </summary>
		public static void Main(String[] args)
		{
		    try {
		    	if (args.Length != 2)
		    	{
		    		System.Console.WriteLine("Please input the file name and action");
		    		return ;
		    	}

		     	String fname = args[0];
		    	String action = args[1];
		       	XmlDocument XMLDoc = new XmlDocument();
			// With no resolver, Load does not fetch external resources such as DTDs or external
			// entities that the file refers to.
			XMLDoc.XmlResolver = null;
			XmlTextReader reader=new XmlTextReader(fname);	

			FileInfo fileinfo = new FileInfo(fname);
			if (fileinfo.Exists) {
				//file exists so open it in update mode
				File.SetAttributes(fname,FileAttributes.Normal);
				XMLDoc.Load(fname);
			} else {
				//create a new xml document
				XmlDeclaration xmldecl = XMLDoc.CreateXmlDeclaration("1.0", "utf-8", "");
				XMLDoc.AppendChild(xmldecl);
			}

			// EditXML keeps no state, so this single instance only serves as a receiver for the
			// action methods.
			EditXML editXml = new EditXML();
			
			// The action match is case-sensitive. Any value other than "Add" or "Erase" changes
			// nothing, but the document is still saved. For a file that did not exist, Save finds no
			// root element, so its message is printed and no file is written.
			if (action == "Add")
			{
		    		editXml.AddDALTATROElment(XMLDoc);
			}
			else if (action == "Erase")
			{
				editXml.EraseDALTATROElment(XMLDoc);
			}
			reader.Close();
			// Save rewrites the whole file from the in-memory document. An existing file is
			// therefore written back even when the action changed nothing, and its formatting may
			// change.
			XMLDoc.Save(fname);
		    }
		    catch (System.Xml.XmlException e){
			System.Console.WriteLine(e.Message);
		    }
		    catch (System.IO.IOException e) {
			System.Console.WriteLine(e.Message);
		    } 
		    catch (Exception e) {
			System.Console.WriteLine(e.Message);
		    }
		}
	}
}//end of DALTATRO namespace
