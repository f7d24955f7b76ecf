// Part of the stand-in for Microsoft Word (Microsoft.Office.Interop.Word): Selection, the insertion point or
// selected stretch of a window, with Word's keyboard-like moves, typing, the clipboard and GoTo.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public partial class Selection
    {
        internal readonly Window Window;
        /// <summary>The selected stretch (its story is the main text, or a header/footer while one is edited).</summary>
        internal Range Rng;
        /// <summary>True when Start is the end that moves when the selection is extended.</summary>
        bool startActive;
        /// <summary>A floating shape selected as an object (whoever selects it sets this after selecting its
        /// anchor); any other selection drops it. Copy and Cut then take the shape.</summary>
        internal Shape SelectedShape;
        /// <summary>Formats set on the collapsed selection, given to the next text typed there.</summary>
        internal readonly List<Action<Fmt>> Pending = new List<Action<Fmt>>();
        Find find;

        internal Selection(Window window)
        {
            Window = window;
            Rng = new Range(window.Document.Main, 0, 0);
        }

        internal Story Story { get { return Rng.Story; } }

        /// <summary>Selects [start, end) of the story (the current one when story is null).</summary>
        internal void SetRange(int start, int end, Story story = null)
        {
            if (story != null && story != Rng.Story) Rng = new Range(story, start, end);
            Rng.Span.Start = Math.Max(0, Math.Min(start, Rng.Story.Length));
            Rng.Span.End = Math.Max(Rng.Span.Start, Math.Min(end, Rng.Story.Length));
            startActive = false;
            Pending.Clear();
            SelectedShape = null;
        }

        int Active { get { return startActive ? Start : End; } }
        int Anchor { get { return startActive ? End : Start; } }

        /// <summary>Moves the active end to pos, keeping the anchor (extend), and returns how far it went.</summary>
        int ExtendTo(int pos)
        {
            int anchor = Anchor, old = Active;
            pos = Math.Max(0, Math.Min(pos, Story.Length));
            SetRange(Math.Min(anchor, pos), Math.Max(anchor, pos));
            startActive = pos < anchor;
            return pos - old;
        }

        int MoveTo(int pos)
        {
            int old = Active;
            SetRange(pos, pos);
            return pos - old;
        }

        static bool IsExtend(object extend) { return Range.Given(extend) && Convert.ToInt32(extend) == (int)WdMovementType.wdExtend; }
        static WdUnits UnitOf(object unit, WdUnits otherwise) { return Range.Given(unit) ? (WdUnits)Convert.ToInt32(unit) : otherwise; }
        static int CountOf(object count) { return Range.Given(count) ? Convert.ToInt32(count) : 1; }

        internal Document Document { get { return Window.Document; } }
        internal Application Application { get { return Window.Document.Application; } }

        public int Start
        {
            get { return Rng.Start; }
            set { int e = Math.Max(value, End); SetRange(value, e); }
        }

        public int End
        {
            get { return Rng.End; }
            set { int s = Math.Min(value, Start); SetRange(s, value); }
        }

        /// <summary>The selected text; setting it replaces the selection, which then holds the new text.</summary>
        public string Text
        {
            get { return Rng.Text; }
            set
            {
                var pending = Pending.ToList();
                Rng.Text = value;
                int s = Rng.Start, e = Rng.End;
                foreach (var f in pending) Story.SetFormat(s, e, f);
                SetRange(s, e);
            }
        }

        /// <summary>A new Range over the selection (moving it does not move the selection).</summary>
        public Range Range { get { return new Range(Story, Start, End); } }

        public Font Font { get { return new Font(Rng, this); } }
        public ParagraphFormat ParagraphFormat { get { return Rng.ParagraphFormat; } }
        public Find Find { get { return find ?? (find = new Find(this)); } }
        public Paragraphs Paragraphs { get { return Rng.Paragraphs; } }
        public Bookmarks Bookmarks { get { return Rng.Bookmarks; } }
        public Editors Editors { get { return new Editors(Rng); } }
        public float FitTextWidth { get { return Rng.FitTextWidth; } set { Rng.FitTextWidth = value; } }

        // ---- moves ----

        /// <summary>The position count units after (count &gt; 0) or before pos.</summary>
        int Step(int pos, WdUnits unit, int count)
        {
            int moved;
            return Step(pos, unit, count, out moved);
        }

        int Step(int pos, WdUnits unit, int count, out int moved)
        {
            moved = 0;
            for (int i = 0; i < Math.Abs(count); i++)
            {
                int np = count > 0 ? Next(pos, unit) : Previous(pos, unit);
                if (np == pos) break;
                pos = np; moved++;
            }
            return pos;
        }

        int Next(int pos, WdUnits unit)
        {
            var st = Story; string t = st.Text;
            switch (unit)
            {
                case WdUnits.wdWord: return st.WordEnd(pos);
                case WdUnits.wdParagraph: return Math.Min(st.ParagraphEnd(pos), st.Length);
                case WdUnits.wdLine: int s, e; LineBounds(pos, out s, out e); return e;
                case WdUnits.wdStory: return st.Length;
                default:
                    // an end-of-cell mark "\r\a" is one character, as in Word
                    if (pos + 1 < t.Length && t[pos] == '\r' && t[pos + 1] == '\a') return pos + 2;
                    // as in Word, the insertion point stops before the story's last paragraph mark
                    return Math.Max(pos, Math.Min(pos + 1, st.Length - 1));
            }
        }

        int Previous(int pos, WdUnits unit)
        {
            var st = Story; string t = st.Text;
            switch (unit)
            {
                case WdUnits.wdWord:
                    if (pos <= 0) return 0;
                    while (pos > 0 && t[pos - 1] == ' ') pos--;
                    if (pos > 0 && char.IsLetterOrDigit(t[pos - 1]) && t[pos - 1] < 0x2E80)
                        while (pos > 0 && char.IsLetterOrDigit(t[pos - 1]) && t[pos - 1] < 0x2E80) pos--;
                    else if (pos > 0) pos--;
                    return pos;
                case WdUnits.wdParagraph: return pos <= 0 ? 0 : st.ParagraphStart(pos - 1);
                case WdUnits.wdLine: int s, e; LineBounds(Math.Max(0, pos - 1), out s, out e); return s;
                case WdUnits.wdStory: return 0;
                default:
                    if (pos >= 2 && t[pos - 1] == '\a' && t[pos - 2] == '\r') return pos - 2;
                    return Math.Max(pos - 1, 0);
            }
        }

        /// <summary>The line (of the page layout) that holds pos, inside its paragraph or cell.</summary>
        internal void LineBounds(int pos, out int start, out int end)
        {
            var st = Story; string t = st.Text;
            pos = Math.Max(0, Math.Min(pos, st.Length - 1));
            int pStart = pos, pEnd = pos;
            while (pStart > 0 && t[pStart - 1] != '\r' && t[pStart - 1] != '\a') pStart--;
            while (pEnd < t.Length && t[pEnd] != '\r' && t[pEnd] != '\a') pEnd++;
            var layout = Document.Layout();
            int page; float x, y, y0;
            layout.Position(st, pos, out page, out x, out y0);
            start = pos;
            while (start > pStart) { int p; layout.Position(st, start - 1, out p, out x, out y); if (p != page || y != y0) break; start--; }
            end = pos;
            while (end < pEnd) { int p; layout.Position(st, end + 1, out p, out x, out y); end++; if (p != page || y != y0) break; }
            if (end >= pEnd) end = Math.Min(pEnd + 1, st.Length);
        }

        /// <summary>
        /// The place Home and End go from: the active end, except that a selection ending just after a paragraph or
        /// cell mark (a whole paragraph selected) belongs to the line of that mark, as in Word.
        /// </summary>
        int KeyPos
        {
            get
            {
                int a = Active;
                string t = Story.Text;
                return Start != End && a == End && a > 0 && (t[a - 1] == '\r' || t[a - 1] == '\a') ? a - 1 : a;
            }
        }

        /// <summary>Home: to the start of the line (of the story with wdStory).</summary>
        public int HomeKey(object Unit = null, object Extend = null)
        {
            var unit = UnitOf(Unit, WdUnits.wdLine);
            int pos = 0;
            if (unit == WdUnits.wdLine) { int e; LineBounds(KeyPos, out pos, out e); }
            else if (unit == WdUnits.wdParagraph) pos = Story.ParagraphStart(KeyPos);
            return IsExtend(Extend) ? ExtendTo(pos) : MoveTo(pos);
        }

        public int HomeKey(ref object Unit, ref object Extend) { return HomeKey(Unit, Extend); }
        public int HomeKey(object Unit, ref object Extend) { return HomeKey(Unit, Extend); }

        /// <summary>End: to the end of the line, before its paragraph mark (of the story with wdStory).</summary>
        public int EndKey(object Unit = null, object Extend = null)
        {
            var unit = UnitOf(Unit, WdUnits.wdLine);
            int pos = Story.Length - 1;
            if (unit == WdUnits.wdLine || unit == WdUnits.wdParagraph)
            {
                int s, e;
                if (unit == WdUnits.wdLine) LineBounds(KeyPos, out s, out e); else e = Story.ParagraphEnd(KeyPos);
                pos = e > 0 && (Story.Text[e - 1] == '\r' || Story.Text[e - 1] == '\a') ? e - 1 : e;
            }
            return IsExtend(Extend) ? ExtendTo(pos) : MoveTo(pos);
        }

        public int EndKey(ref object Unit, ref object Extend) { return EndKey(Unit, Extend); }
        public int EndKey(object Unit, ref object Extend) { return EndKey(Unit, Extend); }

        /// <summary>Right arrow: a non-empty selection collapses to its end as the first step.</summary>
        public int MoveRight(object Unit = null, object Count = null, object Extend = null)
        {
            var unit = UnitOf(Unit, WdUnits.wdCharacter);
            int n = CountOf(Count);
            int moved;
            if (IsExtend(Extend)) { ExtendTo(Step(Active, unit, n, out moved)); return moved; }
            bool collapse = Start != End;
            MoveTo(Step(End, unit, collapse ? n - 1 : n, out moved));
            return collapse ? moved + 1 : moved;
        }

        public int MoveRight(ref object Unit, ref object Count, ref object Extend) { return MoveRight(Unit, Count, Extend); }
        public int MoveRight(ref object Unit, object Count, ref object Extend) { return MoveRight(Unit, Count, Extend); }

        /// <summary>Left arrow: a non-empty selection collapses to its start as the first step.</summary>
        public int MoveLeft(object Unit = null, object Count = null, object Extend = null)
        {
            var unit = UnitOf(Unit, WdUnits.wdCharacter);
            int n = CountOf(Count);
            int moved;
            if (IsExtend(Extend)) { ExtendTo(Step(Active, unit, -n, out moved)); return moved; }
            bool collapse = Start != End;
            MoveTo(Step(Start, unit, collapse ? 1 - n : -n, out moved));
            return collapse ? moved + 1 : moved;
        }

        public int MoveLeft(ref object Unit, ref object Count, ref object Extend) { return MoveLeft(Unit, Count, Extend); }

        /// <summary>Down arrow: to the same place on the next line, or to the start of the next paragraph.</summary>
        public int MoveDown(object Unit = null, object Count = null, object Extend = null)
        {
            return Vertical(UnitOf(Unit, WdUnits.wdLine), CountOf(Count), IsExtend(Extend));
        }

        public int MoveDown(ref object Unit, ref object Count, ref object Extend) { return MoveDown(Unit, Count, Extend); }

        /// <summary>Up arrow: to the same place on the line above, or to the start of the (previous) paragraph.</summary>
        public int MoveUp(object Unit = null, object Count = null, object Extend = null)
        {
            return Vertical(UnitOf(Unit, WdUnits.wdLine), -CountOf(Count), IsExtend(Extend));
        }

        public int MoveUp(ref object Unit, ref object Count, ref object Extend) { return MoveUp(Unit, Count, Extend); }

        int Vertical(WdUnits unit, int count, bool extend)
        {
            int pos = extend ? Active : (count > 0 ? End : Start), moved = 0;
            for (int i = 0; i < Math.Abs(count); i++)
            {
                int np;
                if (unit == WdUnits.wdParagraph)
                    np = count > 0 ? Next(pos, unit) : Previous(pos, unit);
                else
                {
                    int s, e; LineBounds(pos, out s, out e);
                    int col = pos - s;
                    int ns, ne;
                    if (count > 0) { if (e >= Story.Length) break; LineBounds(e, out ns, out ne); }
                    else { if (s == 0) break; LineBounds(s - 1, out ns, out ne); }
                    np = Math.Min(ns + col, Math.Max(ns, ne - 1));
                }
                if (np == pos || np >= Story.Length) break;
                pos = np; moved++;
            }
            if (extend) ExtendTo(pos); else MoveTo(pos);
            return moved;
        }

        /// <summary>Moves the end of the selection by count units.</summary>
        public int MoveEnd(object Unit = null, object Count = null)
        {
            int moved;
            int e = Step(End, UnitOf(Unit, WdUnits.wdCharacter), CountOf(Count), out moved);
            SetRange(Math.Min(Start, e), e);
            return moved;
        }

        /// <summary>Collapses the selection to its start (or its end with wdCollapseEnd, 0).</summary>
        public void Collapse(object Direction = null)
        {
            int p = Range.Given(Direction) && Convert.ToInt32(Direction) == 0 ? End : Start;
            SetRange(p, p);
        }

        /// <summary>Selects the whole story.</summary>
        public void WholeStory() { SetRange(0, Story.Length); }

        // ---- typing ----

        /// <summary>Replaces the selection by text and puts the insertion point after it.</summary>
        public void TypeText(string Text)
        {
            Text = (Text ?? "").Replace("\r\n", "\r").Replace('\n', '\r');
            int s = Start;
            var pending = Pending.ToList();
            Story.ReplaceText(s, End, Text);
            foreach (var a in pending) Story.SetFormat(s, s + Text.Length, a);
            SetRange(s + Text.Length, s + Text.Length);
        }

        public void TypeParagraph() { TypeText("\r"); }

        /// <summary>Deletes the selection, or the character before the insertion point.</summary>
        public void TypeBackspace()
        {
            if (Start == End) { if (Start == 0) return; int s = Start - 1; Story.ReplaceText(s, s + 1, ""); SetRange(s, s); }
            else Delete();
        }

        /// <summary>Deletes the selection (or the character after the insertion point).</summary>
        public int Delete(object Unit = null, object Count = null)
        {
            int r = Rng.Delete(Unit, Count);
            SetRange(Rng.Start, Rng.Start);
            return r;
        }

        public int Delete(ref object Unit, ref object Count) { return Delete(Unit, Count); }

        /// <summary>The equations in the selection.</summary>
        public OMaths OMaths { get { return new OMaths(Rng); } }

        /// <summary>Inserts text after the selection and extends the selection over it.</summary>
        public void InsertAfter(string Text)
        {
            Rng.InsertAfter(Text);
            int s = Rng.Start, e = Rng.End;
            SetRange(s, e);
        }

        /// <summary>Types the character CharacterNumber in the given font.</summary>
        public void InsertSymbol(int CharacterNumber, object Font = null, object Unicode = null, object Bias = null)
        {
            int s = Start;
            TypeText(((char)CharacterNumber).ToString());
            if (Range.Given(Font)) { string name = Convert.ToString(Font); Story.SetFormat(s, s + 1, f => f.Name = name); }
        }

        /// <summary>Types a break; a column break is character 14.</summary>
        public void InsertBreak(object Type = null)
        {
            TypeText(((char)14).ToString());
        }

        // ---- clipboard ----

        /// <summary>Puts the selected text (or the selected shape) on the clipboard.</summary>
        public void Copy()
        {
            Rng.Copy();
            if (SelectedShape != null) Application.Clipboard.Shape = SelectedShape;
        }

        /// <summary>Copies the selection and deletes it (the selected shape, or the text).</summary>
        public void Cut()
        {
            var shape = SelectedShape;
            Copy();
            if (shape != null) { shape.Delete(); SetRange(Start, Start); }
            else Delete();
        }

        /// <summary>Pastes the clipboard over the selection with its formats; text another program put on the
        /// clipboard is pasted as plain text.</summary>
        public void Paste() { Paste(false); }

        public void PasteAndFormat(WdRecoveryType Type) { Paste(Type == WdRecoveryType.wdFormatPlainText); }

        /// <summary>
        /// Pastes the clipboard in a given form. The stand-in keeps no metafiles or other clipboard forms: the
        /// content is pasted as it was copied, and PastedSpecial lets the objects it holds take the form asked
        /// for (an inline picture for wdPasteEnhancedMetafile with wdWrapInline).
        /// </summary>
        public void PasteSpecial(object IconIndex = null, object Link = null, object Placement = null, object DisplayAsIcon = null,
            object DataType = null, object IconFileName = null, object IconLabel = null)
        {
            int s = Start;
            Paste(false);
            PastedSpecial(s, End, DataType, Placement);
        }

        partial void PastedSpecial(int start, int end, object dataType, object placement);

        void Paste(bool plain)
        {
            var clip = Clip.Current(Application);
            int s = Start;
            string text = clip.Text.Replace("\r\n", "\r").Replace('\n', '\r');
            Story.ReplaceText(s, End, text);
            if (!plain && clip.Formats != null) clip.PasteInto(Story, s);
            SetRange(s + text.Length, s + text.Length);
        }

        // ---- GoTo ----

        /// <summary>Goes to a bookmark (Name, selected) or to the start of a page (Count, or Name as its number).</summary>
        public Range GoTo(object What = null, object Which = null, object Count = null, object Name = null)
        {
            var r = Document.GoTo(What, Which, Count, Name);
            SetRange(r.Start, r.End, r.Story);
            return Range;
        }
    }
}
