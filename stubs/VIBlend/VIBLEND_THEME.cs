// Stand-in for VIBlend's theme enum: the theme names the suite's forms pick for their buttons.
namespace VIBlend.Utilities
{
    public enum VIBLEND_THEME
    {
        WHIDBEY,
        OFFICEBLUE,
        OFFICESILVER,
        OFFICE2007AQUA,
        ORANGE,
        AERO,
        NERO,
        DESERT,
        ASHGRAD,
        WHITEANDBLUE,
        OFFICE2010GRAY,
        OFFICE2010SILVER,
        OFFICE2010STRAWBERRY,
        ONENOTE2010,
        METROBLUE,
        ACCENT,
        OFFICE2013,
        OFFICE2013GRAY,
        OFFICE2013_DARKBLUE,
        OFFICE2019,
        OFFICE2019COLORFUL
    }
}
