#pragma warning disable 1591

namespace Ralsaren.Droid {
    
    
    public partial class Resource {
        
        public partial class Style  {

            // aapt resource value: 0x7F140000
            public const int AppTheme = 2132017152;

            // aapt resource value: 0x7F140001
            public const int AutorizacionDialog = 2132017153;

            // aapt resource value: 0x7F140002
            public const int DialogFragment = 2132017154;

            // aapt resource value: 0x7F140003
            public const int DibujoDialog = 2132017155;

            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
