// Stand-in for the maker's Welririx web controls and host pages: each request of a view binds it to
// the applet on top of the session's stack, runs the posted __event on that applet and redirects
// to the view the applet shows next.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Search;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A view page of an applet.</summary>
	public class Page : System.Web.UI.Page
	{
		public VisualApplet Applet;
		public string HeaderTitle { get; set; }
		public string ViewPage => Path.GetFileName(Request.FilePath);
		protected virtual string HeaderButtons => "";

		public Result AddCommand(Command cmd)
		{
			Applet.Messages.Add(cmd.Text);
			return Result.Success;
		}

		private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			EnableViewState = false;
			Applet = VisualApplet.Top;
			if (Applet == null)
			{
				Response.Write("No applet is started: open a start URL of the README.");
				Response.End();
			}
			if (VisualApplet.ViewUrl(Applet) != Request.AppRelativeCurrentExecutionFilePath)
				Response.Redirect(VisualApplet.ViewUrl(Applet));
			Applet.VContext.Page = this;
		}

		protected override void OnLoad(EventArgs e)
		{
			Applet.InitialLoad();
			base.OnLoad(e);
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			bool post = Request.HttpMethod == "POST";
			Hashtable values = Applet.VContext.ControlValues;
			foreach (Control c in All(this))
			{
				if (c is EditBox eb)
				{
					Applet.Bindings[eb.ID] = eb;
					if (post)
						values[eb.ID] = Request.Form[eb.UniqueID];
				}
				if (post && c is Grid && values[c.ID] is GridState gs)
					gs.Tick(Request.Form.GetValues(c.UniqueID));
			}
			if (!post)
				return;
			string[] ev = (Request.Form["__event"] ?? ":").Split(':');
			Applet.VContext.SourceID = ev[0];
			Result r = Applet.Invoke(ev[1]);
			if (r.HasFailed)
				VisualApplet.Top.Messages.Add(r.Message);
			Response.Redirect(VisualApplet.ViewUrl(VisualApplet.Top));
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			string html = "<h2>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h2>";
			foreach (string m in Applet.Messages)
				html += "<p class=\"message\">" + HttpUtility.HtmlEncode(m) + "</p>";
			Applet.Messages.Clear();
			Form.Controls.AddAt(0, new LiteralControl(html + HeaderButtons));
		}
	}

	/// <summary>The page of an info viewer: Previous, Next and Close above its fields.</summary>
	public class InfoViewerPage : Page
	{
		protected override string HeaderButtons => TextButton.Html("", "Previous", "Previous") + TextButton.Html("", "Next", "Next") + TextButton.Html("", "Close", "Close");
	}

	/// <summary>Host page that shows the top applet's user control view; ?start=type starts an applet.</summary>
	public class AppletPage : Page
	{
		protected override void OnInit(EventArgs e)
		{
			if (Request.QueryString["start"] != null)
			{
				VisualApplet.Start(Request.QueryString["start"]);
				Response.Redirect(VisualApplet.ViewUrl(VisualApplet.Top));
			}
			base.OnInit(e);
			FindControl("view").Controls.Add(LoadControl(Applet.ModalView ?? Applet.View));
		}
	}

	/// <summary>Text box bound to a component property path; shows its control value, else the property.</summary>
	public class EditBox : TextBox
	{
		public string Bind { get; set; }
		public bool Required { get; set; }

		protected override void OnPreRender(EventArgs e)
		{
			VisualApplet a = VisualApplet.Of(this);
			Text = (a.VContext.ControlValues[ID] ?? (Bind == null ? null : a.GetComponentProperty(Bind)))?.ToString() ?? "";
			base.OnPreRender(e);
		}
	}

	/// <summary>Multi-line edit box.</summary>
	public class HTMLComments : EditBox
	{
		protected override void Render(HtmlTextWriter w) => w.Write("<textarea name=\"" + UniqueID + "\" id=\"" + ClientID + "\" rows=\"4\" cols=\"60\">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
	}

	/// <summary>Panel with a caption (GroupingText).</summary>
	public class GroupBox : Panel
	{
	}

	/// <summary>Panel of buttons.</summary>
	public class NavigationBar : Panel
	{
	}

	/// <summary>Panel of labels.</summary>
	public class TextTemplate : Panel
	{
		public List<Label> Labels => Controls.OfType<Label>().ToList();
	}

	/// <summary>Submit button that posts "Source:Method" as the __event.</summary>
	public class TextButton : Control
	{
		public string Text { get; set; }
		public string Method { get; set; }
		public string Source { get; set; }

		public static string Html(string source, string method, string text) => "<button type=\"submit\" name=\"__event\" value=\"" + HttpUtility.HtmlAttributeEncode(source + ":" + method) + "\">" + HttpUtility.HtmlEncode(text) + "</button>";

		protected override void Render(HtmlTextWriter w) => w.Write(Html(Source ?? ID, Method, Text));
	}

	/// <summary>Criteria panel of a search applet with its Search (and, in a popup, Select and Cancel) buttons.</summary>
	public class SearchGridLayout : Panel
	{
		protected override void RenderContents(HtmlTextWriter w)
		{
			w.Write(TextButton.Html(ID, "Search", "Search"));
			if (((SearchApplet) VisualApplet.Of(this)).Popup)
				w.Write(TextButton.Html(ID, "Select", "Select") + TextButton.Html(ID, "Cancel", "Cancel"));
			base.RenderContents(w);
		}
	}

	/// <summary>Holds tab pages only.</summary>
	public class TabPane : Panel
	{
		protected override void AddParsedSubObject(object obj)
		{
			if (obj is TabPage)
				base.AddParsedSubObject(obj);
		}
	}

	/// <summary>One tab; its content is a user control loaded by the applet.</summary>
	public class TabPage : Panel
	{
		public string Text { get; set; }
		public string Moniker { get; set; }
		public string Method { get; set; }
		public string AppletId { get; set; }

		public Result LoadContent(string path)
		{
			Controls.Add(Page.LoadControl(path));
			return Result.Success;
		}

		protected override void RenderContents(HtmlTextWriter w)
		{
			w.Write("<h3>" + HttpUtility.HtmlEncode(Text) + "</h3>");
			base.RenderContents(w);
		}
	}

	/// <summary>Grid of rows from a bound collection or a search view, with a tick box a row.</summary>
	public class Grid : Control
	{
		public string Bind { get; set; }
		public string Search { get; set; }
		public string Columns { get; set; }
		public string KeyField { get; set; }
		public string InfoViewer { get; set; }
		public bool AllowDelete { get; set; }

		protected override void Render(HtmlTextWriter w)
		{
			VisualApplet a = VisualApplet.Of(this);
			GridState gs = a.VContext.ControlValues[ID] as GridState;
			if (gs == null)
			{
				a.VContext.ControlValues[ID] = gs = new GridState { Applet = a, Bind = Bind, Search = Search, KeyField = KeyField, InfoViewer = InfoViewer, Columns = Columns.Split(',') };
				if (Bind != null)
					gs.Refresh(true);
			}
			w.Write("<table id=\"" + ID + "\" border=\"1\"><tr><th></th><th>" + string.Join("</th><th>", gs.Columns) + "</th></tr>");
			for (int i = 0; i < gs.Rows.Count; i++)
				w.Write("<tr><td><input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + i + "\"/></td><td>" + string.Join("</td><td>", gs.Columns.Select(c => HttpUtility.HtmlEncode(gs.Rows[i].Cells[c].Value))) + "</td></tr>");
			w.Write("</table>");
			if (AllowDelete)
				w.Write(TextButton.Html(ID, "GridDelete", "Delete"));
			if (InfoViewer != null)
				w.Write(TextButton.Html(ID, "GridOpen", "Open"));
		}
	}

	/// <summary>A grid's rows, its ticked rows and the keys marked for deletion.</summary>
	public class GridState
	{
		public VisualApplet Applet;
		public string Bind, Search, KeyField, InfoViewer;
		public string[] Columns;
		public List<GridRow> Rows = new List<GridRow>();
		public RowCollection SelectedRows = new RowCollection();
		public ArrayList DeletedKeys = new ArrayList();

		public object Key(GridRow row) => row.Cells[KeyField].Value;

		public Result Refresh(bool reload)
		{
			if (Bind == null)
				return ((SearchApplet) Applet).PerformSearch(null, false);
			Rows.Clear();
			SelectedRows.Clear();
			foreach (object o in (IEnumerable) Applet.GetComponentProperty(Bind))
				Rows.Add(new GridRow { Cells = Columns.Append(KeyField).Distinct().ToDictionary(p => p, p => new Cell { Value = VisualApplet.GetPath(o, p) }) });
			return Result.Success;
		}

		internal void Fill(DataTable t)
		{
			Rows = t.Rows.Cast<DataRow>().Select(d => new GridRow { Cells = t.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => new Cell { Value = d[c] }) }).ToList();
			SelectedRows.Clear();
		}

		internal void Tick(string[] indexes)
		{
			SelectedRows.Clear();
			foreach (string i in indexes ?? new string[0])
				SelectedRows.Add(Rows[int.Parse(i)]);
		}

		public Result AcceptEdits()
		{
			Rows.RemoveAll(r => DeletedKeys.Contains(Key(r)));
			DeletedKeys.Clear();
			return Result.Success;
		}

		/// <summary>One row of a grid.</summary>
		public class GridRow
		{
			public Dictionary<string, Cell> Cells;
		}

		/// <summary>One cell of a grid row.</summary>
		public class Cell
		{
			public object Value;
		}

		/// <summary>Ticked rows of a grid.</summary>
		public class RowCollection : CollectionBase
		{
			public void Add(GridRow row) => List.Add(row);
			public GridRow this[int i] => (GridRow) List[i];
		}
	}

	/// <summary>A message for the next rendered view.</summary>
	public class Command
	{
		public string Text;
	}
}

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] args);

	/// <summary>A validation message on a control.</summary>
	public class CmdSetValidationMsg : Controls.Command
	{
		public CmdSetValidationMsg(string controlId, string message)
		{
			Text = message;
		}
	}

	/// <summary>The record-updated message.</summary>
	public class CmdUpdateRecordSuccess : Controls.Command
	{
		public CmdUpdateRecordSuccess()
		{
			Text = "The record was updated.";
		}
	}
}
