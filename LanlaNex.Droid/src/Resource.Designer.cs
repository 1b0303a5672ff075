#pragma warning disable 1591

namespace LanlaNex.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Id
		{
			// aapt resource value: 0x7F080000
			public const int web_view = 2131230720;
		}

		public partial class Layout
		{
			// aapt resource value: 0x7F0B0000
			public const int activity_web = 2131427328;
		}

		public partial class Mipmap
		{
			// aapt resource value: 0x7F0D0000
			public const int icon = 2131558400;
		}
	}
}
#pragma warning restore 1591
