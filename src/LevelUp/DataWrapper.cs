/*
 * Wraps Revit views and levels so list controls show their names through ToString, giving an empty
 * string when the wrapped object is null. It also holds a plain name-and-number pair.
 */
using Autodesk.Revit.DB;

using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
	public class ViewWrapper
	{
		private Autodesk.Revit.DB.View _View = null;
		public ViewWrapper(Autodesk.Revit.DB.View view1)
		{
			_View = view1;
		}
		/// <summary>
		/// Gives the ToString text as a property, for list controls that bind their display text to
		/// a property name.
		/// </summary>
		public string Display
		{
			get
			{
				return this.ToString();
			}
		}
		public override string ToString()
		{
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

	/// <summary>
	/// Wraps a Revit level so a list control shows its name through ToString.
	/// </summary>
	public class LevelWrapper
	{
		private Level _Level = null;
		public LevelWrapper(Level level1)
		{
			_Level = level1;
		}
		public override string ToString()
		{
			if (_Level == null) return "";
			return _Level.Name;
		}
		public Level TheLevel
		{
			get
			{
				return _Level;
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
