#pragma warning disable 1591

namespace CheckListBuilder {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		
		public partial class Id {
			
			// Far above the row ids that GlobalClass gives (ChildCount + 1).
			public const int rlHost = 0x7f080001;
			
			public const int rlHostSubForm = 0x7f080002;
		}
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
