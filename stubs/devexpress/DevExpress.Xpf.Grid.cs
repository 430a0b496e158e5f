// Stand-in for the grid of DevExpress.Xpf.Grid, a commercial WPF control library that no package
// registry here serves. It holds only what ConnectionAssistant's ScanResultWindow uses, on WPF's
// own DataGrid: text columns named and bound by field, grouping by the columns with a GroupIndex
// (live, with the texts and the order the grid's events give), the rows and group rows by handle
// (group rows are always expanded here), the header click and the editor's value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// GridControl builds a grouped ListCollectionView over its items source, and TableView passes
    /// on header clicks and editor text. Row handles are worked out from the view's groups on each
    /// call, not stored: -1 - n for the n-th group, and the source index for a row.
    /// </summary>
    public class GridColumn : DataGridTextColumn
    {
        private string _fieldName;

        public GridColumn()
        {
            GroupIndex = -1;
        }

        public string Name { get; set; }

        /// <summary>
        /// The property of the row that the column shows; an edit is posted to it at once.
        /// </summary>
        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                _fieldName = value;
                Binding = new Binding(value) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            }
        }

        /// <summary>
        /// The position of the column among those that group the rows, or -1.
        /// </summary>
        public int GroupIndex { get; set; }
    }

    public class ColumnHeaderClickEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }
        public bool Handled { get; set; }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }
        public object Value { get; internal set; }
    }

    public class CustomGroupDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }
        public object Value { get; internal set; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        public GridColumn Column { get; internal set; }
        public object Value1 { get; internal set; }
        public object Value2 { get; internal set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// The table view of a grid: its header clicks and the values typed into its cells.
    /// </summary>
    public class TableView : FrameworkElement
    {
        private TextBox _editor;

        public event EventHandler<ColumnHeaderClickEventArgs> ColumnHeaderClick;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;

        /// <summary>
        /// Writes the value in the cell's editor into the row.
        /// </summary>
        public void PostEditor()
        {
            BindingExpression binding = _editor == null ? null : _editor.GetBindingExpression(TextBox.TextProperty);
            if (binding != null)
            {
                binding.UpdateSource();
            }
        }

        internal bool OnColumnHeaderClick(GridColumn column)
        {
            ColumnHeaderClickEventArgs e = new ColumnHeaderClickEventArgs { Column = column };
            if (ColumnHeaderClick != null)
            {
                ColumnHeaderClick(this, e);
            }
            return e.Handled;
        }

        internal void OnEditing(GridColumn column, TextBox editor)
        {
            _editor = editor;
            editor.TextChanged += delegate
            {
                if (CellValueChanging != null)
                {
                    CellValueChanging(this, new CellValueChangedEventArgs { Column = column, Value = editor.Text });
                }
            };
        }
    }

    public class GridControl : DataGrid
    {
        private ListCollectionView _view;

        public event EventHandler<CustomGroupDisplayTextEventArgs> CustomGroupDisplayText;
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        public GridControl()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            View = new TableView();
            GroupStyle.Add(new GroupStyle
            {
                HeaderTemplate = (DataTemplate)XamlReader.Parse(
                    "<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><TextBlock Text='{Binding Name}' FontWeight='Bold' Margin='2'/></DataTemplate>")
            });
            Sorting += (sender, e) => e.Handled = View.OnColumnHeaderClick(e.Column as GridColumn);
            PreparingCellForEdit += delegate(object sender, DataGridPreparingCellForEditEventArgs e)
            {
                if (e.EditingElement is TextBox)
                {
                    View.OnEditing(e.Column as GridColumn, (TextBox)e.EditingElement);
                }
            };
        }

        public TableView View { get; set; }

        /// <summary>
        /// Groups the rows by the grouping columns, in the order the CustomColumnSort event gives
        /// (else the values' own), the rows of a group staying in the order of the source.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            _view = newValue == null ? null : CollectionViewSource.GetDefaultView(newValue) as ListCollectionView;
            if (_view == null)
            {
                return;
            }
            // The grouping columns are read only here, when ItemsSource changes, so a later
            // GroupIndex change does not regroup in this stub, unlike DevExpress, which regroups
            // when a column's GroupIndex changes.
            List<GridColumn> groups = Columns.OfType<GridColumn>().Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
            _view.GroupDescriptions.Clear();
            foreach (GridColumn column in groups)
            {
                _view.GroupDescriptions.Add(new PropertyGroupDescription(column.FieldName, new GroupTextConverter(this, column)));
                _view.LiveGroupingProperties.Add(column.FieldName);
            }
            _view.IsLiveGrouping = true;
            _view.IsLiveSorting = true;
            foreach (GridColumn column in groups)
            {
                _view.LiveSortingProperties.Add(column.FieldName);
            }
            _view.CustomSort = new GroupOrder(this, groups, newValue as IList);
        }

        public int VisibleRowCount
        {
            get { return VisibleRows().Count; }
        }

        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            return VisibleRows()[visibleIndex];
        }

        /// <summary>
        /// Group rows have negative handles, rows their index in the source.
        /// </summary>
        public bool IsGroupRowHandle(int rowHandle)
        {
            return rowHandle < 0;
        }

        public bool IsGroupRowExpanded(int rowHandle)
        {
            // Any group handle counts as expanded in this stub, unlike DevExpress, which reports
            // whether that group row is expanded at the moment.
            return IsGroupRowHandle(rowHandle);
        }

        /// <summary>
        /// The group rows here are never collapsed, so there is nothing to expand.
        /// </summary>
        public void ExpandGroupRow(int rowHandle)
        {
            if (!IsGroupRowHandle(rowHandle))
            {
                throw new ArgumentException("not a group row", "rowHandle");
            }
        }

        private List<int> VisibleRows()
        {
            List<int> rows = new List<int>();
            IList source = ItemsSource as IList;
            if (_view == null || source == null)
            {
                return rows;
            }
            if (_view.Groups == null)
            {
                rows.AddRange(_view.Cast<object>().Select(item => source.IndexOf(item)));
                return rows;
            }
            int group = 0;
            foreach (CollectionViewGroup viewGroup in _view.Groups)
            {
                rows.Add(-1 - group++);
                rows.AddRange(viewGroup.Items.Select(item => source.IndexOf(item)));
            }
            return rows;
        }

        private class GroupTextConverter : IValueConverter
        {
            private readonly GridControl _grid;
            private readonly GridColumn _column;

            internal GroupTextConverter(GridControl grid, GridColumn column)
            {
                _grid = grid;
                _column = column;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                CustomGroupDisplayTextEventArgs e = new CustomGroupDisplayTextEventArgs { Column = _column, Value = value, DisplayText = Convert(value) };
                if (_grid.CustomGroupDisplayText != null)
                {
                    _grid.CustomGroupDisplayText(_grid, e);
                }
                return e.DisplayText;
            }

            private static string Convert(object value)
            {
                return value == null ? "" : value.ToString();
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private class GroupOrder : IComparer
        {
            private readonly GridControl _grid;
            private readonly List<GridColumn> _columns;
            private readonly IList _source;

            internal GroupOrder(GridControl grid, List<GridColumn> columns, IList source)
            {
                _grid = grid;
                _columns = columns;
                _source = source;
            }

            public int Compare(object x, object y)
            {
                foreach (GridColumn column in _columns)
                {
                    CustomColumnSortEventArgs e = new CustomColumnSortEventArgs { Column = column, Value1 = Value(x, column), Value2 = Value(y, column) };
                    if (_grid.CustomColumnSort != null)
                    {
                        _grid.CustomColumnSort(_grid, e);
                    }
                    int result = e.Handled ? e.Result : Comparer.Default.Compare(e.Value1, e.Value2);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                return _source == null ? 0 : _source.IndexOf(x).CompareTo(_source.IndexOf(y));
            }

            private static object Value(object row, GridColumn column)
            {
                System.Reflection.PropertyInfo property = row.GetType().GetProperty(column.FieldName);
                return property == null ? null : property.GetValue(row, null);
            }
        }
    }
}
