/*
 * Exposes a ChangeLogTypeProperty through the BaseChangeLogProperty interface: the wrapped
 * property supplies both the display name and value, and Initialize passes the changes record to
 * the base class first, then sets it as the wrapped property's Obj.
 */
using Android.InputMethodServices;

using VELSANIA.Core.Main;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;



namespace VELSANIA.UI.Main.ChangeLog
{
	public class ChangeLogPropertyType : BaseChangeLogProperty
	{
		private ChangeLogTypeProperty mProp;

		public override string DisplayName
		{
			get
			{
				return mProp.Metadata.DisplayName;
			}
		}

		public override string DisplayValue
		{
			get
			{
				return mProp.GetDisplay();
			}
		}

		public ChangeLogPropertyType()
		{
			mProp = new ChangeLogTypeProperty() ;
		}

		public override void Initialize(MasterChangesTable changesInfo)
		{
			base.Initialize(changesInfo);
			mProp.Obj = changesInfo;
		}
	}
}
