/*
 * Drives the running web site over HTTP the way a browser would, for the tests in the other files.
 * Each Browser owns one HttpClient with a cookie container, so its session lasts across calls.
 * Each Load stores the page HTML and path and scrapes the form fields into m_Form. Set and Tick
 * edit that list, and Post sends it back with an __event naming the button. The static helpers
 * build common flows on top: starting an applet, creating a catalog entry, looking one up and
 * opening it. Scalar checks the database directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Inventory.ManufacturerPartCatalog.Tests
{
	/// <summary>Uses the running site as a browser would: keeps the session cookie, posts the form's fields with an __event.</summary>
	public class Browser
	{
		/// <summary>
		/// One client per Browser, so each instance is a separate server session; tests that need a
		/// clean form start a new Browser.
		/// </summary>
		private readonly HttpClient m_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
		/// <summary>
		/// Name/value pairs to send on the next Post, rebuilt from every loaded page, so ticks and
		/// edits are lost after each Load.
		/// </summary>
		private List<KeyValuePair<string, string>> m_Form;
		/// <summary>
		/// Url holds only the path of the final request, which is the target page if a redirect was
		/// followed.
		/// </summary>
		public string Html, Url;

		public static Browser Start(string applet) => new Browser().Load(c => c.GetAsync("http://127.0.0.1:8080/stubs/Welririx/Applet.aspx?start=Welririx.Inventory.ManufacturerPartCatalog." + applet));

		private Browser Load(Func<HttpClient, System.Threading.Tasks.Task<HttpResponseMessage>> request)
		{
			// Blocks on the task; the tests are synchronous.
			HttpResponseMessage r = request(m_Client).Result;
			Html = r.Content.ReadAsStringAsync().Result;
			// A failing status fails the test with the page body as the message.
			Assert.True(r.IsSuccessStatusCode, Html);
			Url = r.RequestMessage.RequestUri.AbsolutePath;
			// Skips an input if any attribute value is "checkbox", so grid checkboxes are posted
			// only through Tick; an input with no value attribute posts "". Textareas are matched
			// only when name is their first attribute and their text has no '<'.
			m_Form = Regex.Matches(Html, "<input([^>]*)>").Cast<Match>().Select(m => Attributes(m.Groups[1].Value)).Where(a => a.ContainsKey("name") && !a.ContainsValue("checkbox"))
				.Select(a => new KeyValuePair<string, string>(a["name"], a.ContainsKey("value") ? a["value"] : ""))
				.Concat(Regex.Matches(Html, "<textarea name=\"([^\"]*)\"[^>]*>([^<]*)</textarea>").Cast<Match>().Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)))).ToList();
			return this;
		}

		/// <summary>
		/// Reads only double-quoted attributes and HTML-decodes the values; ToDictionary throws if
		/// an attribute name repeats.
		/// </summary>
		private static Dictionary<string, string> Attributes(string tag) => Regex.Matches(tag, "(\\w+)=\"([^\"]*)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));

		/// <summary>
		/// Accepts the bare id or a prefixed name ending in "$" + id; Single throws on zero or
		/// several matches, including a repeated name.
		/// </summary>
		private string Name(string id) => m_Form.Select(f => f.Key).Single(k => k == id || k.EndsWith("$" + id));

		public string Field(string id) => m_Form.Single(f => f.Key == Name(id)).Value;

		public Browser Set(string id, string value)
		{
			string name = Name(id);
			// Replaces the value in place, keeping the field order of the page.
			m_Form = m_Form.Select(f => f.Key == name ? new KeyValuePair<string, string>(name, value) : f).ToList();
			return this;
		}

		/// <summary>Ticks the grid row that shows the text.</summary>
		public Browser Tick(string rowText)
		{
			// Finds the first row whose checkbox cell is followed, without crossing </tr>, by a
			// cell whose text is exactly rowText. Because '.' excludes newlines, the row must sit
			// on one line. For example, Tick("AC-8100") matches "<td>AC-8100</td>".
			Match m = Regex.Match(Html, "<tr><td><input type=\"checkbox\" name=\"([^\"]*)\" value=\"(\\d+)\"/></td>(?:(?!</tr>).)*>" + Regex.Escape(rowText) + "<");
			Assert.True(m.Success, rowText + " is not listed");
			// Appended rather than replaced, so ticking two rows of one grid posts two pairs with
			// the same name.
			m_Form.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
			return this;
		}

		/// <summary>Presses the button that posts the event "source:Method".</summary>
		public Browser Post(string ev)
		{
			// Fails early if the page has no element with this event as its value.
			Assert.Contains("value=\"" + ev + "\"", Html);
			string action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
			// The action is resolved against the current path; if no form is found the empty
			// action resolves to the current page.
			Uri url = new Uri(new Uri("http://127.0.0.1:8080" + Url), WebUtility.HtmlDecode(action));
			// __event is only added to this request and never stored in m_Form.
			return Load(c => c.PostAsync(url, new FormUrlEncodedContent(m_Form.Append(new KeyValuePair<string, string>("__event", ev)))));
		}

		/// <summary>The cells of each row of a grid, joined by " | ".</summary>
		public List<string> Rows(string grid) => Regex.Matches(Regex.Match(Html, "<table id=\"" + grid + "\".*?</table>").Value, "<tr><td><input[^>]*/></td><td>(.*?)</td></tr>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value.Replace("</td><td>", " | "))).ToList();

		/// <summary>
		/// Gives "T" followed by 10 upper-case hex digits, so each test's entries are distinct in
		/// the shared database and can serve as a search or LIKE prefix.
		/// </summary>
		public static string NewNumber() => "T" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();

		public static object Scalar(string sql, params object[] args)
		{
			using (NpgsqlConnection con = new NpgsqlConnection("Host=localhost;Database=mpc;Username=mpc;Password=mpc"))
			{
				con.Open();
				NpgsqlCommand cmd = new NpgsqlCommand(sql, con);
				// Arguments bind in order to @p0, @p1 and so on.
				for (int i = 0; i < args.Length; i++)
					cmd.Parameters.AddWithValue("p" + i, args[i]);
				// count(*) comes back as a long, which is why callers compare with 0L and 2L.
				return cmd.ExecuteScalar();
			}
		}

		/// <summary>Creates an entry for part P-100 on the create form, linked to the given vendor parts.</summary>
		public static Browser Create(string number, params string[] vendorParts)
		{
			Browser b = Start("ManufacturerSetupApplet").Set("ebPartNumber", "P-100");
			// The vendor lookup is visited only when parts are given. Each part is ticked in the
			// search results and then selected back onto the form.
			if (vendorParts.Length > 0)
			{
				b.Post(":OpenVendLookupWin").Post("SearchGridLayout1:Search");
				foreach (string part in vendorParts)
					b.Tick(part);
				b.Post("SearchGridLayout1:Select");
			}
			b.Set("ebManufacturerPartNumber", number).Set("ebManufacturerPartDescription", "Desc " + number).Set("ebManufacturer", "SKF").Post(":SaveManufacturerCatalog");
			// Landing on the post-add page is what signals a successful save.
			Assert.EndsWith("PostAddManufacturerCatalog.aspx", b.Url);
			return b;
		}

		/// <summary>Searches the lookup by manufacturer part number.</summary>
		public static Browser Lookup(string number) => Start("ManufacturerLookupApplet").Set("ebManufacturerPartNumber", number).Post("SearchGridLayout1:Search");

		/// <summary>Opens the viewer on an entry from the lookup.</summary>
		public static Browser View(string number) => Lookup(number).Tick(number).Post("gdManufacturerCatalogLookup:GridOpen");
	}
}
