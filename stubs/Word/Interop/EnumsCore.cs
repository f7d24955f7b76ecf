// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): the Wd* enums of text, selection,
// find/replace, character and paragraph formatting, windows and views, with Word's numeric values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdUnits { wdCharacter = 1, wdWord = 2, wdSentence = 3, wdParagraph = 4, wdLine = 5, wdStory = 6 }
    public enum WdMovementType { wdMove = 0, wdExtend = 1 }
    public enum WdGoToItem { wdGoToBookmark = -1, wdGoToPage = 1 }
    public enum WdGoToDirection { wdGoToFirst = 1 }
    public enum WdBreakType { wdColumnBreak = 8 }
    public enum WdFindWrap { wdFindStop = 0 }
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }
    public enum WdRecoveryType { wdFormatPlainText = 22 }
    public enum WdPasteDataType { wdPasteEnhancedMetafile = 9 }
    public enum WdNewDocumentType { wdNewBlankDocument = 0 }
    public enum WdColor
    {
        wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorGray90 = 1644825, wdColorGray35 = 5855577,
        wdColorGray40 = 6710886, wdColorWhite = 16777215
    }
    public enum WdColorIndex { wdByAuthor = -1, wdAuto = 0, wdBlack = 1, wdBrightGreen = 4, wdYellow = 7, wdGray50 = 16 }
    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }
    public enum WdLigatures { wdLigaturesNone = 0 }
    public enum WdBaselineAlignment { wdBaselineAlignCenter = 1, wdBaselineAlignAuto = 4 }
    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphDistribute = 4
    }
    public enum WdLineSpacing
    {
        wdLineSpaceSingle = 0, wdLineSpaceAtLeast = 3, wdLineSpaceExactly = 4
    }
    public enum WdTabAlignment { wdAlignTabLeft = 0 }
    public enum WdTabLeader { wdTabLeaderSpaces = 0 }
    public enum WdViewType { wdPrintView = 3 }
    public enum WdSeekView { wdSeekMainDocument = 0, wdSeekPrimaryHeader = 1, wdSeekCurrentPageFooter = 10 }
    public enum WdSpecialPane { wdPaneNone = 0 }
    public enum WdPageFit { wdPageFitBestFit = 2 }
    public enum WdEditorType { wdEditorEveryone = -1 }
}
