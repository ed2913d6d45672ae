// Stand-in for the Bixolon MPos printer SDK: the shared types and constants.
namespace Plugin.BxlMpXamarinSDK.Abstractions
{
    public enum MPosInterfaceType { BLE = 8 }

    public enum MPosDeviceType { MTP_200ID = 1 }

    public enum MPosCommandType { Text = 0 }

    public enum MPosFontType { FONT_A = 0 }

    public enum MPosAlignment { LEFT = 0, CENTER = 1, RIGHT = 2 }

    public enum MPosFontUnderline { ON_1DOT = 1, ON_DOUBLE = 2 }

    public class MPosFontAttribute
    {
        public MPosFontType FontType { get; set; }
        public MPosAlignment Alignment { get; set; }
        public bool Bold { get; set; }
        public int CodePage { get; set; }
        public MPosFontUnderline Underline { get; set; }
    }

    public class MposConnectionInformation
    {
        public string Address { get; set; }
        public MPosInterfaceType IntefaceType { get; set; }
    }

    public class MPosControllerDevices
    {
    }
}
