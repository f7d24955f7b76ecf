// Stand-in for DataGridViewNumericUpDownElements (the NumericUpDown cell for WinForms' DataGridView, not
// served by any registry): the cell and the members that ucDataGridView uses, edited with a NumericUpDown.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DataGridViewNumericUpDownElements
{
    /// <summary>
    /// A text cell whose value is a number kept within Minimum..Maximum, shown with DecimalPlaces
    /// decimals and edited with a NumericUpDown that steps by Increment.
    /// </summary>
    public class DataGridViewNumericUpDownCell : DataGridViewTextBoxCell
    {
        private decimal increment = 1m;
        private int decimalPlaces = 0;
        private decimal minimum = 0m;
        private decimal maximum = 100m;

        public DataGridViewNumericUpDownCell()
        {
        }

        public decimal Increment
        {
            get { return increment; }
            set { increment = value; }
        }

        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set { decimalPlaces = value; }
        }

        /// <summary>As NumericUpDown does, a Minimum above Maximum raises Maximum to it.</summary>
        public decimal Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                if (maximum < minimum) maximum = minimum;
            }
        }

        /// <summary>As NumericUpDown does, a Maximum below Minimum lowers Minimum to it.</summary>
        public decimal Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                if (minimum > maximum) minimum = maximum;
            }
        }

        public override Type EditType
        {
            get { return typeof(DataGridViewNumericUpDownEditingControl); }
        }

        public override object Clone()
        {
            DataGridViewNumericUpDownCell cell = (DataGridViewNumericUpDownCell)base.Clone();
            cell.increment = increment;
            cell.decimalPlaces = decimalPlaces;
            cell.minimum = minimum;
            cell.maximum = maximum;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Mono's text-box cell puts its own TextBox in as the editing control here, so under Mono
            // only the NumericUpDown that the grid made from EditType is set up.
            if (Type.GetType("Mono.Runtime") == null)
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            NumericUpDown upDown = DataGridView.EditingControl as NumericUpDown;
            if (upDown != null)
            {
                upDown.DecimalPlaces = decimalPlaces;
                upDown.Increment = increment;
                upDown.Minimum = minimum;
                upDown.Maximum = maximum;
                decimal d;
                upDown.Value = TryNumber(initialFormattedValue, out d) ? Constrain(d) : minimum;
            }
        }

        /// <summary>
        /// A numeric value stored into the cell is first brought within the bounds, keeping its type; in a bound
        /// column it is then converted to the bound property's type, as .NET Framework's DataGridView does when it
        /// pushes a value to its data source (Mono's does not).
        /// </summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            decimal d;
            if (TryNumber(value, out d) && Constrain(d) != d)
            {
                d = Constrain(d);
                value = value is string ? (object)d.ToString(CultureInfo.CurrentCulture) : Convert.ChangeType(d, value.GetType());
            }
            object item = value != null && OwningColumn != null && OwningColumn.IsDataBound && rowIndex >= 0 ? DataGridView.Rows[rowIndex].DataBoundItem : null;
            PropertyDescriptor bound = item == null ? null : TypeDescriptor.GetProperties(item)[OwningColumn.DataPropertyName];
            if (bound != null && !bound.PropertyType.IsInstanceOfType(value))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
                if (converter.CanConvertTo(bound.PropertyType))
                    value = converter.ConvertTo(null, CultureInfo.CurrentCulture, value, bound.PropertyType);
            }
            return base.SetValue(rowIndex, value);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            decimal d;
            if (TryNumber(value, out d))
                return Constrain(d).ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            decimal d;
            if (TryNumber(formattedValue, out d))
                formattedValue = Constrain(d).ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        private decimal Constrain(decimal d)
        {
            return Math.Min(maximum, Math.Max(minimum, d));
        }

        private static bool TryNumber(object value, out decimal d)
        {
            d = 0m;
            if (value == null || value is bool || value is DBNull)
                return false;
            return decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Number, CultureInfo.CurrentCulture, out d);
        }
    }

    /// <summary>The NumericUpDown the grid shows in a DataGridViewNumericUpDownCell while it is edited.</summary>
    public class DataGridViewNumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        public DataGridViewNumericUpDownEditingControl()
        {
            TabStop = false;
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public object EditingControlFormattedValue
        {
            get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
            set
            {
                decimal d;
                if (decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), out d))
                    Value = Math.Min(Maximum, Math.Max(Minimum, d));
            }
        }

        /// <summary>The typed text is taken in (and brought within the bounds) before the value is read.</summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            ValidateEditText();
            return Value.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.Delete:
                case Keys.Back:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                Select(0, Text.Length);
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditingControlValueChanged = true;
            if (EditingControlDataGridView != null)
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
