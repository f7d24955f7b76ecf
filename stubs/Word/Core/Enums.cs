// Stand-in for Office's core types (office.dll, namespace Microsoft.Office.Core): the enum values the add-in uses,
// with Office's numeric values.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoFalse = 0
    }

    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1,
        msoTextOrientationDownward = 3
    }

    public enum MsoVerticalAnchor
    {
        msoAnchorMiddle = 3,
        msoAnchorBottom = 4
    }

    public enum MsoLineDashStyle
    {
        msoLineSolid = 1
    }

    public enum MsoShapeStyleIndex
    {
        msoShapeStylePreset42 = 42,
        msoLineStylePreset1 = 10001
    }

    public enum RibbonControlSize
    {
        RibbonControlSizeLarge = 1
    }
}
