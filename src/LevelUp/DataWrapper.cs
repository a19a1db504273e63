using Autodesk.Revit.DB;

using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
	/// <summary>
	/// Wraps a Revit view so a list control shows its ViewName through ToString.
	/// </summary>
	public class ViewWrapper
	{
		private Autodesk.Revit.DB.View _View = null;
		public ViewWrapper(Autodesk.Revit.DB.View view1)
		{
			_View = view1;
		}
		public string Display
		{
			get
			{
				return this.ToString();
			}
		}
		public override string ToString()
		{
			// Returns an empty string rather than null so a list or Display binding never gets
			// null text.
			if (_View == null) return "";
			return _View.ViewName;
		}
		public Autodesk.Revit.DB.View TheView
		{
			get
			{
				return _View;
			}
		}
	}

	internal class NameAndNumber
	{
		public string Name;
		public int Number;
		public NameAndNumber(string name, int number)
		{
			Name = name;
			Number = number;
		}
	}
}
