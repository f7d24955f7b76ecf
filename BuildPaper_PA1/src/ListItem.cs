/*
 * Pairs a display text with a value for one drop-down entry, so a list control that shows an
 * item's string form displays Text while the chosen item still carries Value.
 */
namespace BuildPaper_PA1
{
    /// <summary>
    /// 下拉選單資料類別
    /// </summary>
    public class ListItem
    {
        /// <summary>
        /// 顯示文字
        /// </summary>
        private string _Text;
        /// <summary>
        /// 值
        /// </summary>
        private string _Value;

        /// <summary>
        /// 顯示之文字內容
        /// </summary>
        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                _Text = value;
            }
        }
        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        /// <summary>
        /// 建構子，帶入顯示文字及值
        /// </summary>
        public ListItem(string text, string value)
        {
            // Both strings are stored as given, with no null or empty check, so either can be
            // null.
            _Text = text;
            _Value = value;
        }

        /// <summary>
        /// 轉換為字串時會輸出item.Text之值
        /// </summary>
        public override string ToString()
        {
            // Returns null when the item was built with a null text.
            return _Text;
        }
    }
}
