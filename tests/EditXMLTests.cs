/*
 * Tests EditXML by calling its Main entry point on a help.xml in a fresh temporary folder and
 * capturing what it prints, then reloading the file with LINQ to XML to check its shape. Add must
 * create or merge the SearchLocations and RssFeeds items without duplicates, and Erase must drop
 * two item IDs. Unrecognised action names, a missing argument and malformed XML must leave the
 * file as it was. The tests also check printDOC's one-line-per-element format.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DALTATRO;
using Xunit;

public class EditXMLTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own empty folder, and
	/// Dispose deletes it with everything in it.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory("editxml").FullName;

	public void Dispose() => Directory.Delete(dir, true);

	string Help => Path.Combine(dir, "help.xml");

	/// <summary>
	/// Console.Out is process-wide, so the finally block restores the previous writer even when the
	/// action throws.
	/// </summary>
	static string Capture(Action action)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// Runs EditXML as its start command does and returns what it printed.
	static string Run(params string[] args) => Capture(() => EditXML.Main(args));

	/// <summary>
	/// Returns the IDs of the direct Item children in document order; an Item without an ID gives
	/// null.
	/// </summary>
	static string[] Ids(XElement container) =>
		container.Elements("Item").Select(item => (string)item.Attribute("ID")).ToArray();

	[Fact]
	public void AddCreatesMissingFileWithAllEntries()
	{
		Assert.Equal("", Run(Help, "Add"));

		var doc = XDocument.Load(Help);
		Assert.Equal("utf-8", doc.Declaration.Encoding);
		var root = doc.Root;
		Assert.Equal("ICXmlSourceTree", root.Name);
		Assert.Equal("http://www.w3.org/2001/XMLSchema-instance", (string)root.Attribute(XNamespace.Xmlns + "xsi"));
		Assert.Equal("http://www.w3.org/2001/XMLSchema", (string)root.Attribute(XNamespace.Xmlns + "xsd"));
		Assert.Equal(new[] { "131458", "131459", "131468" }, Ids(root.Element("SearchLocations")));
		Assert.Equal(new[] { "1", "2", "3", "4" }, Ids(root.Element("RssFeeds")));
		foreach (var item in root.Descendants("Item"))
		{
			string id = (string)item.Attribute("ID");
			Assert.Equal(new[] { "Name", "Url", "Group", "Description" }, item.Elements().Select(e => e.Name.LocalName));
			// Each child's UID is its item's ID plus a two-digit suffix, and the suffixes do not
			// follow element order: for item 131458, Url is 13145804 and Description is 13145802.
			Assert.Equal(new[] { id + "01", id + "04", id + "03", id + "02" }, item.Elements().Select(e => (string)e.Attribute("UID")));
		}
	}

	[Fact]
	public void AddKeepsExistingItemsDuplicatesNothingAndAddsMissingFeeds()
	{
		// A hand-written item must survive Add unchanged, byte for byte, and running Add twice
		// checks that nothing is duplicated.
		const string mine = "<Item ID=\"131459\"><Name>Mine</Name></Item>";
		File.WriteAllText(Help, "<ICXmlSourceTree><SearchLocations>" + mine + "</SearchLocations></ICXmlSourceTree>");

		Run(Help, "Add");
		Run(Help, "Add");

		var root = XDocument.Load(Help).Root;
		Assert.Single(root.Elements("SearchLocations"));
		Assert.Single(root.Elements("RssFeeds"));
		// The existing 131459 keeps first place, and the missing 131458 and 131468 are appended
		// after it.
		Assert.Equal(new[] { "131459", "131458", "131468" }, Ids(root.Element("SearchLocations")));
		Assert.Equal(mine, root.Element("SearchLocations").Element("Item").ToString(SaveOptions.DisableFormatting));
		Assert.Equal(new[] { "1", "2", "3", "4" }, Ids(root.Element("RssFeeds")));
	}

	[Fact]
	public void EraseRemovesOnlyItems131467And131468()
	{
		// Add does not create 131467, so it is seeded here to check that Erase removes it together
		// with 131468.
		File.WriteAllText(Help, "<ICXmlSourceTree><SearchLocations><Item ID=\"131467\" /></SearchLocations></ICXmlSourceTree>");
		Run(Help, "Add");

		Assert.Equal("", Run(Help, "Erase"));

		var root = XDocument.Load(Help).Root;
		Assert.Equal(new[] { "131458", "131459" }, Ids(root.Element("SearchLocations")));
		Assert.Equal(new[] { "1", "2", "3", "4" }, Ids(root.Element("RssFeeds")));

		// Erase must still succeed silently when the file has no SearchLocations element.
		const string noSearchLocations = "<ICXmlSourceTree><RssFeeds /></ICXmlSourceTree>";
		File.WriteAllText(Help, noSearchLocations);
		Assert.Equal("", Run(Help, "Erase"));
		// Save rewrites the file indented.
		Assert.NotEqual(noSearchLocations, File.ReadAllText(Help));
	}

	[Fact]
	public void WrongArgumentCountTouchesNoFileAndOtherActionsChangeNothing()
	{
		Assert.Equal("Please input the file name and action" + Environment.NewLine, Run(Help));
		Assert.False(File.Exists(Help));

		// Action names are case-sensitive: "add" does not create the file, and the output mentions
		// a root element.
		Assert.Contains("root element", Run(Help, "add"));
		Assert.False(File.Exists(Help));

		Run(Help, "Add");
		string added = File.ReadAllText(Help);
		Assert.Equal("", Run(Help, "erase"));
		Assert.Equal(added, File.ReadAllText(Help));
	}

	[Fact]
	public void MalformedFilePrintsParserMessageAndStaysAsItWas()
	{
		File.WriteAllText(Help, "<a><b>");

		// The parser's message is printed, and the file is not rewritten.
		Assert.StartsWith("Unexpected end of file", Run(Help, "Add"));
		Assert.Equal("<a><b>", File.ReadAllText(Help));
	}

	[Fact]
	public void PrintDocPrintsEachElementWithItsFirstChildValue()
	{
		var doc = new XmlDocument();
		doc.LoadXml("<a><b>x</b><c><d>y</d></c><e/></a>");

		string printed = Capture(() => new EditXML().printDOC(doc));

		// Each element prints as its name, a colon and its first child's value, which is empty
		// when that child is an element or absent; the final "" comes from the trailing newline.
		Assert.Equal(new[] { "a:", "b:x", "c:", "d:y", "e:", "" }, printed.Split(Environment.NewLine));
	}
}
