/*
 * Declares an empty applet class derived from VisualApplet. Its only member is a parameterless
 * constructor that calls the base constructor.
 */
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.UI.Web.Events;
using Welririx.Inventory;
using Welririx.Search;

namespace Welririx.Inventory.ManufacturerPartCatalog
{
	/// <summary>
	/// Summary description for ManufacturerSetupBaseApplet.
	/// </summary>
	public class ManufacturerSetupBaseApplet : Welririx.UI.Web.VisualApplet
	{
		#region Constructor
		public ManufacturerSetupBaseApplet(): base()
		{
		}


		#endregion Constructor
	}
}
