// Stand-in for the maker's Welririx applet host: a stack of applets in the session, the top one's
// view shown; child applets return their results to their parent's callback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>An applet's view context: its page, the event source and the control values.</summary>
	public class ViewContext
	{
		public Controls.Page Page;
		public string SourceID;
		public Hashtable ControlValues = new Hashtable();
		public Moniker Moniker;
		public string InstanceId = Guid.NewGuid().ToString("N");
	}

	/// <summary>Names an applet class.</summary>
	public class Moniker
	{
		public string MonikerName;
	}

	/// <summary>An applet's components by id.</summary>
	public class ComponentList
	{
		private Hashtable m_Items = new Hashtable();

		public void Add(IComponent component, string id) => m_Items[id] = component;
		public IComponent GetByID(string id) => (IComponent) m_Items[id];

		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}
	}

	/// <summary>Controller of a view: state, components, bindings and the calls between applets.</summary>
	public class VisualApplet
	{
		internal string View, ModalView;
		internal EventDelegate Callback;
		internal List<string> Messages = new List<string>();
		internal Dictionary<string, EditBox> Bindings = new Dictionary<string, EditBox>();
		private Hashtable m_State = new Hashtable();
		public ViewContext VContext;
		public ComponentList CompList = new ComponentList();
		public User CurrentUser = new User();
		public VisualApplet ParentDelegate;

		public VisualApplet()
		{
			VContext = new ViewContext { Moniker = new Moniker { MonikerName = GetType().Name } };
		}

		internal static List<VisualApplet> Stack => (List<VisualApplet>) (HttpContext.Current.Session["Welririx.Applets"] ?? (HttpContext.Current.Session["Welririx.Applets"] = new List<VisualApplet>()));
		internal static VisualApplet Top => Stack.LastOrDefault();
		internal static VisualApplet Of(Control c) => ((Controls.Page) c.Page).Applet;

		internal static string ViewUrl(VisualApplet a)
		{
			string view = a.ModalView ?? a.View;
			return view.EndsWith(".ascx") ? "~/stubs/Welririx/Applet.aspx" : view;
		}

		internal static void Start(string type)
		{
			Stack.Clear();
			Push(type, null, null, null);
		}

		private static Result Push(string type, VisualApplet parent, EventDelegate callback, object[] args)
		{
			VisualApplet a = (VisualApplet) Activator.CreateInstance(ServerApplication.FindType(type));
			a.ParentDelegate = parent;
			a.Callback = callback;
			Stack.Add(a);
			Result r = a.SetDefaultValues();
			return r + (args != null && args.Length == 1 ? a.InitView(args[0]) : a.InitView());
		}

		internal Result Invoke(string method)
		{
			try
			{
				return GetType().GetMethod(method, Type.EmptyTypes).Invoke(this, null) as Result ?? Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(1, ResultSeverity.Error, (ex.InnerException ?? ex).Message);
			}
		}

		internal static object GetPath(object o, string path)
		{
			foreach (string p in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
				o = o?.GetType().GetProperty(p)?.GetValue(o);
			return o;
		}

		protected virtual string PageUrl => null;
		public string PagePath => ConfigurationManager.AppSettings["PagePath"];
		public Controls.Page Page => VContext.Page;

		public virtual Result InitView() => Result.Success;
		public virtual Result InitView(object key) => InitView();
		protected internal virtual Result SetDefaultValues() => Result.Success;
		protected internal virtual Result InitialLoad() => Result.Success;
		protected internal virtual void CleanUpStateSettings() { }
		protected internal virtual Result DeleteGridRows(GridState gs, string comp) => Result.Success;

		public Control FindControl(string id) => VContext.Page.FindControl(id);
		public object GetStateValue(string key) => m_State[key];
		public void SaveStateValue(string key, object value) => m_State[key] = value;
		public void ClearStateValue(string key) => m_State.Remove(key);
		public object GetControlValue(string id) => VContext.ControlValues[id];
		public object GetControlValueContaining(string part) => VContext.ControlValues.Keys.Cast<string>().Where(k => k.Contains(part)).Select(k => VContext.ControlValues[k]).FirstOrDefault();
		public string GetDecoratedName(string name) => name;
		public IComponent NewComponent(string name) => ServerApplication.NewComponent(name, null, CurrentUser);
		public object GetDelegateProperty(object o, string property) => GetPath(o, property);
		public Result Commit(ComponentCollection collection) => collection.CommitTransaction();
		public void OpenErrorBox(Exception ex) => Messages.Add(ex.Message);
		public void OpenMessageBox(string text) => Messages.Add(text);

		public Result SetControlValue(string id, object value)
		{
			VContext.ControlValues[id] = value;
			return Result.Success;
		}

		public object GetComponentProperty(string path)
		{
			int i = path.IndexOf('.');
			return GetPath(CompList.GetByID(path.Substring(0, i)), path.Substring(i + 1));
		}

		public Result LoadLocalString(ref string text, string key)
		{
			text = ConfigurationManager.AppSettings[key];
			return Result.Success;
		}

		public Result SetViewPage(string url)
		{
			View = url;
			VContext.ControlValues.Clear();
			return Result.Success;
		}

		public Result OpenWindow(string url, int width, int height) => SetViewPage(url);

		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			ModalView = url;
			return Result.Success;
		}

		public Result CloseModalView(string method)
		{
			ModalView = null;
			return Invoke(method);
		}

		public Result CallChildApplet(string type, EventDelegate callback, params object[] args) => Push(type, this, callback, args);

		public Result CloseView(params object[] results)
		{
			if (ModalView != null)
			{
				ModalView = null;
				return Result.Success;
			}
			CleanUpStateSettings();
			Stack.Remove(this);
			return Callback == null ? Result.Success : Callback(results);
		}

		/// <summary>False, with a message, if a required box is empty; else writes the bound values into the components.</summary>
		public bool ValidatePageControls()
		{
			EditBox empty = Bindings.Values.FirstOrDefault(eb => eb.Required && string.IsNullOrEmpty(GetControlValue(eb.ID) as string));
			if (empty != null)
			{
				Messages.Add(new CmdSetValidationMsg(empty.ID, "A value is required: " + empty.ID).Text);
				return false;
			}
			foreach (EditBox eb in Bindings.Values.Where(eb => eb.Bind != null && GetControlValue(eb.ID) is string))
			{
				string[] p = eb.Bind.Split('.');
				object target = GetPath(CompList.GetByID(p[0]), string.Join(".", p, 1, p.Length - 2));
				PropertyInfo pi = target?.GetType().GetProperty(p[p.Length - 1]);
				if (pi != null && pi.CanWrite)
					pi.SetValue(target, Convert.ChangeType(GetControlValue(eb.ID), pi.PropertyType));
			}
			return true;
		}

		/// <summary>Delete button of a grid: its ticked keys go to DeletedKeys for DeleteGridRows.</summary>
		public Result GridDelete()
		{
			GridState gs = (GridState) GetControlValue(VContext.SourceID);
			gs.DeletedKeys.Clear();
			foreach (GridState.GridRow r in gs.SelectedRows)
				gs.DeletedKeys.Add(gs.Key(r));
			return DeleteGridRows(gs, gs.Bind);
		}

		/// <summary>Open button of a grid: its info viewer on the first ticked key.</summary>
		public Result GridOpen()
		{
			GridState gs = (GridState) GetControlValue(VContext.SourceID);
			return gs.SelectedRows.Count == 0 ? Result.Success : CallChildApplet(gs.InfoViewer, null, gs.Key(gs.SelectedRows[0]));
		}
	}

	/// <summary>Applet that views one entry; Previous and Next walk the parent search's results.</summary>
	public class InfoViewerApplet : VisualApplet
	{
		private object m_Key;

		public Result InitInfoViewer(object key, string compId)
		{
			m_Key = key;
			return Result.Success;
		}

		public virtual Result InfoNextButtonClicked(object val, bool windowClosed) => InitView(val);
		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) => InitView(val);
		public Result Previous() => Neighbour(-1) is object key ? InfoPreviousButtonClicked(key, false) : Result.Success;
		public Result Next() => Neighbour(1) is object key ? InfoNextButtonClicked(key, false) : Result.Success;
		public Result Close() => CloseView();

		private object Neighbour(int step)
		{
			GridState gs = (ParentDelegate as SearchApplet)?.SearchGrid;
			int i = gs == null ? -1 : gs.Rows.FindIndex(r => Equals(gs.Key(r), m_Key));
			return i < 0 || i + step < 0 || i + step >= gs.Rows.Count ? null : gs.Key(gs.Rows[i + step]);
		}
	}
}

namespace Welririx.Search
{
	/// <summary>Applet over a search view: criteria boxes, a result grid and, in a popup, Select and Cancel.</summary>
	public class SearchApplet : Welririx.UI.Web.VisualApplet
	{
		internal bool Popup, MultiSelect;

		internal GridState SearchGrid => VContext.ControlValues.Values.OfType<GridState>().FirstOrDefault(g => g.Search != null);

		public Result InitView(bool popup, string ascx) => InitView(popup, false, ascx);

		public Result InitView(bool popup, bool multiSelect, string ascx)
		{
			Popup = popup;
			MultiSelect = multiSelect;
			return SetViewPage(ascx);
		}

		public Result Search() => PerformSearch(null, false);
		public Result Cancel() => CloseView();

		public Result Select()
		{
			GridState gs = SearchGrid;
			return MultiSelect ? CloseView(gs) : gs.SelectedRows.Count > 0 ? CloseView(gs.Key(gs.SelectedRows[0])) : CloseView();
		}

		/// <summary>Fills the search grid from its view: the wheres, and unless substitute the filled criteria (contains).</summary>
		protected internal virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			GridState gs = SearchGrid;
			ArrayList args = new ArrayList();
			string sql = "select * from " + gs.Search + " where true";
			foreach (IDOperative w in wheres ?? new DBOperativeCollection())
			{
				sql += " and \"" + w.Column + "\" = @p" + args.Count;
				args.Add(w.Value);
			}
			foreach (EditBox eb in Bindings.Values.Where(eb => !substitute && eb.Bind != null && eb.Bind.StartsWith(gs.Search + ".")))
				if (GetControlValue(eb.ID) is string v && v != "")
				{
					sql += " and \"" + eb.Bind.Substring(gs.Search.Length + 1) + "\"::text ilike @p" + args.Count;
					args.Add("%" + v + "%");
				}
			DataSet ds = null;
			Result r = DataServices.ExecSQL(new DataProvider(), sql + " order by 1", args.ToArray(), ref ds);
			if (r.IsSuccess)
				gs.Fill(ds.Tables[0]);
			return r;
		}
	}
}

// Stand-ins for the popups of modules that are not here: each searches one view and returns its key.
namespace Welririx.Inventory.Setup
{
	/// <summary>Part popup stand-in (view Part, key PartNumber).</summary>
	public class PartPopupApplet : SearchApplet
	{
		public override Result InitView() => InitView(true, "~/stubs/Welririx/PartPopup.ascx");
	}
}

namespace Welririx.Resources
{
	/// <summary>Manufacturer popup stand-in (view Manufacturer, key Code).</summary>
	public class ManufacturerPopupApplet : SearchApplet
	{
		public override Result InitView() => InitView(true, "~/stubs/Welririx/ManufacturerPopup.ascx");
	}

	/// <summary>Vendor popup stand-in (view Vendor, key Code).</summary>
	public class VendorPopupApplet : SearchApplet
	{
		public override Result InitView() => InitView(true, "~/stubs/Welririx/VendorPopup.ascx");
	}
}
