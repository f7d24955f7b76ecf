// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): the Wd* enums of tables, shapes,
// content controls, fields, page layout, PDF export, saving and protection, with Word's numeric values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdInformation
    {
        wdActiveEndAdjustedPageNumber = 1, wdActiveEndSectionNumber = 2, wdActiveEndPageNumber = 3,
        wdNumberOfPagesInDocument = 4, wdHorizontalPositionRelativeToPage = 5, wdVerticalPositionRelativeToPage = 6,
        wdHorizontalPositionRelativeToTextBoundary = 7, wdVerticalPositionRelativeToTextBoundary = 8,
        wdFirstCharacterColumnNumber = 9, wdFirstCharacterLineNumber = 10, wdWithInTable = 12,
        wdStartOfRangeRowNumber = 13, wdEndOfRangeRowNumber = 14, wdMaximumNumberOfRows = 15,
        wdStartOfRangeColumnNumber = 16, wdEndOfRangeColumnNumber = 17, wdMaximumNumberOfColumns = 18
    }

    public enum WdStatistic
    {
        wdStatisticLines = 1, wdStatisticPages = 2, wdStatisticCharacters = 3,
        wdStatisticParagraphs = 4, wdStatisticCharactersWithSpaces = 5
    }

    public enum WdExportFormat { wdExportFormatPDF = 17 }
    public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0 }
    public enum WdExportRange { wdExportAllDocument = 0, wdExportCurrentPage = 2, wdExportFromTo = 3 }
    public enum WdExportItem { wdExportDocumentContent = 0 }
    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks = 0, wdExportCreateWordBookmarks = 2
    }

    public enum WdSaveFormat { wdFormatDocument = 0, wdFormatXMLDocument = 12, wdFormatDocumentDefault = 16, wdFormatPDF = 17 }
    public enum WdCompatibilityMode { wdWord2003 = 11, wdWord2010 = 14 }

    public enum WdProtectionType
    {
        wdNoProtection = -1, wdAllowOnlyComments = 1, wdAllowOnlyFormFields = 2,
        wdAllowOnlyReading = 3
    }

    public enum WdContentControlType
    {
        wdContentControlRichText = 0, wdContentControlText = 1, wdContentControlPicture = 2,
        wdContentControlGroup = 7
    }

    public enum WdFieldType
    {
        wdFieldEmpty = -1, wdFieldNumPages = 26, wdFieldPage = 33, wdFieldQuote = 35, wdFieldEmbed = 58,
        wdFieldIncludePicture = 67
    }

    public enum WdWrapType { wdWrapSquare = 0, wdWrapNone = 3, wdWrapInline = 7 }

    public enum WdRelativeHorizontalPosition
    {
        wdRelativeHorizontalPositionMargin = 0, wdRelativeHorizontalPositionPage = 1,
        wdRelativeHorizontalPositionColumn = 2, wdRelativeHorizontalPositionCharacter = 3,
        wdRelativeHorizontalPositionLeftMarginArea = 4, wdRelativeHorizontalPositionRightMarginArea = 5
    }

    public enum WdRelativeVerticalPosition
    {
        wdRelativeVerticalPositionMargin = 0, wdRelativeVerticalPositionPage = 1,
        wdRelativeVerticalPositionParagraph = 2, wdRelativeVerticalPositionLine = 3,
        wdRelativeVerticalPositionTopMarginArea = 4, wdRelativeVerticalPositionBottomMarginArea = 5
    }

    public enum WdBorderType
    {
        wdBorderTop = -1, wdBorderLeft = -2, wdBorderBottom = -3, wdBorderRight = -4, wdBorderHorizontal = -5,
        wdBorderVertical = -6, wdBorderDiagonalDown = -7, wdBorderDiagonalUp = -8
    }

    public enum WdLineStyle
    {
        wdLineStyleNone = 0, wdLineStyleSingle = 1, wdLineStyleDot = 2, wdLineStyleDashSmallGap = 3,
        wdLineStyleDashLargeGap = 4, wdLineStyleDashDotDot = 6, wdLineStyleDouble = 7,
        wdLineStyleThinThickThinMedGap = 14
    }

    public enum WdLineWidth
    {
        wdLineWidth050pt = 4, wdLineWidth075pt = 6, wdLineWidth100pt = 8,
        wdLineWidth150pt = 12
    }

    public enum WdCellVerticalAlignment { wdCellAlignVerticalTop = 0, wdCellAlignVerticalCenter = 1, wdCellAlignVerticalBottom = 3 }
    public enum WdRowHeightRule { wdRowHeightAuto = 0, wdRowHeightAtLeast = 1, wdRowHeightExactly = 2 }
    public enum WdRowAlignment { wdAlignRowCenter = 1, wdAlignRowRight = 2 }
    public enum WdTrueFalse { wdFalse = 0, wdTrue = -1 }
}

namespace Microsoft.Office.Core
{
    /// <summary>Office's shape types (part of the Word stand-in's shapes; Office's numeric values).</summary>
    public enum MsoShapeType { msoGroup = 6, msoPicture = 13, msoTextBox = 17 }
}
