/*
 * Code-behind for a control that shows scan results in a DevExpress grid named interfaces, grouped
 * by availability. A column header click is taken over here: the view model's DeviceInfos
 * collection is rebuilt with online devices first and offline devices after, each block ordered by
 * the clicked column. Static flags toggle the direction, and they are shared by every instance of
 * the control. Group expansion is recorded before the rebuild and reapplied after it. Custom group
 * text and custom sorting on colAvailable label the groups Online and Offline and put Online
 * first.
 */
using ConnectionAssistant.DeviceViewModels;
using ConnectionAssistant.LanguageSupports;
using ConnectionAssistant.ViewModels;
using DevExpress.Xpf.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace ConnectionAssistant.Windows
{
    /// <summary>
    /// Interaction logic for ScanResultWindow.xaml
    /// </summary>
    public partial class ScanResultWindow : UserControl
    {
        /// <summary>
        /// Each flag gives the direction for the next click on its column and is flipped after use.
        /// Name starts false, so its first click sorts descending. Serial number and hardware type
        /// start true, so their first click sorts ascending.
        /// </summary>
        private static bool _isColNameOrderedByAscending = false;
        private static bool _isColSerialOrderedByAscending = true;
        private static bool _isColHWTypeOrderedByAscending = true;

        public ScanResultWindow()
        {
            InitializeComponent();
        }

        private void warningImage_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the warning image passes the request to the view model's OnShowErrorList.
            var vm = DataContext as ScanResultViewModel;
            vm.OnShowErrorList(new EventArgs());
        }

        private void MenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            // The menu item's template part PART_Popup is set to open above the item.
            var popUp = item.Template.FindName("PART_Popup", item) as System.Windows.Controls.Primitives.Popup;
            popUp.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
        }

        private void gridView_ColumnHeaderClick(object sender, ColumnHeaderClickEventArgs e)
        {
            // Expansion state is keyed by group row handle so it can be reapplied once DeviceInfos
            // has been cleared and refilled.
            var expandedGroups = new Dictionary<int, bool>();
            for (int i = 0; i < interfaces.VisibleRowCount; i++)
            {
                var rhandle = interfaces.GetRowHandleByVisibleIndex(i);
                if (interfaces.IsGroupRowHandle(rhandle))
                {
                    expandedGroups.Add(rhandle, interfaces.IsGroupRowExpanded(rhandle));
                }
            }

            var vm = DataContext as ScanResultViewModel;
            
            // Splitting by IsAvailable keeps the online block ahead of the offline block whatever
            // column is sorted.
            List<DeviceViewModel> availableList = vm.DeviceInfos.Where(item => item.IsAvailable == true).ToList();
            List<DeviceViewModel> unavailableList = vm.DeviceInfos.Where(item => item.IsAvailable == false).ToList();

            // The offline items are collected here and appended to DeviceInfos only after the
            // online items are placed.
            var tempList = new ObservableCollection<DeviceViewModel>();
            // Clearing happens before the switch. A column other than the three handled ones
            // re-adds the online and offline items in their present order.
            vm.DeviceInfos.Clear();
            switch (e.Column.Name)
            {
                case "colName":
                    {
                        if (_isColNameOrderedByAscending)
                        {
                            // Comparer<string>.Default compares names culture-sensitively and
                            // orders a null name before any non-null one.
                            availableList.ForEach(item => vm.DeviceInfos.InsertSortedByAscending(item, (x, y) => Comparer<string>.Default.Compare(x.Name, y.Name)));
                            unavailableList.ForEach(item => tempList.InsertSortedByAscending(item, (x, y) => Comparer<string>.Default.Compare(x.Name, y.Name)));
                            // The flag is flipped so the next click on Name reverses the order.
                            _isColNameOrderedByAscending = false;
                        }
                        else
                        {
                            availableList.ForEach(item => vm.DeviceInfos.InsertSortedByDescending(item, (x, y) => Comparer<string>.Default.Compare(x.Name, y.Name)));
                            unavailableList.ForEach(item => tempList.InsertSortedByDescending(item, (x, y) => Comparer<string>.Default.Compare(x.Name, y.Name)));
                            _isColNameOrderedByAscending = true;
                        }
                    }
                    break;
                // SerialNumber is compared as UInt32, so ascending puts 9 before 10, unlike a text
                // comparison.
                case "colSerialNumber":
                    {
                        if (_isColSerialOrderedByAscending)
                        {
                            availableList.ForEach(item => vm.DeviceInfos.InsertSortedByAscending(item, (x, y) => Comparer<UInt32>.Default.Compare(x.SerialNumber, y.SerialNumber)));
                            unavailableList.ForEach(item => tempList.InsertSortedByAscending(item, (x, y) => Comparer<UInt32>.Default.Compare(x.SerialNumber, y.SerialNumber)));
                            _isColSerialOrderedByAscending = false;
                        }
                        else
                        {
                            availableList.ForEach(item => vm.DeviceInfos.InsertSortedByDescending(item, (x, y) => Comparer<UInt32>.Default.Compare(x.SerialNumber, y.SerialNumber)));
                            unavailableList.ForEach(item => tempList.InsertSortedByDescending(item, (x, y) => Comparer<UInt32>.Default.Compare(x.SerialNumber, y.SerialNumber)));
                            _isColSerialOrderedByAscending = true;
                        }
                    }
                    break;
                case "colHWType":
                    {
                        if (_isColHWTypeOrderedByAscending)
                        {
                            // DeviceHardwareType is compared through Comparer<T>.Default, which
                            // orders enum values by their underlying numbers, not by their names.
                            availableList.ForEach(item => vm.DeviceInfos.InsertSortedByAscending(item, (x, y) => Comparer<InterfaceCommunications.DeviceHardwareType>.Default.Compare(x.HardwareType, y.HardwareType)));
                            unavailableList.ForEach(item => tempList.InsertSortedByAscending(item, (x, y) => Comparer<InterfaceCommunications.DeviceHardwareType>.Default.Compare(x.HardwareType, y.HardwareType)));
                            _isColHWTypeOrderedByAscending = false;
                        }
                        else
                        {
                            availableList.ForEach(item => vm.DeviceInfos.InsertSortedByDescending(item, (x, y) => Comparer<InterfaceCommunications.DeviceHardwareType>.Default.Compare(x.HardwareType, y.HardwareType)));
                            unavailableList.ForEach(item => tempList.InsertSortedByDescending(item, (x, y) => Comparer<InterfaceCommunications.DeviceHardwareType>.Default.Compare(x.HardwareType, y.HardwareType)));
                            _isColHWTypeOrderedByAscending = true;
                        }
                        // This break sits inside the braces, unlike the other cases. It has the
                        // same effect.
                        break;
                    }
                default:
                    // For any other column, both blocks are re-added in their current relative
                    // order, so only the online-before-offline split is applied.
                    availableList.ForEach(item => vm.DeviceInfos.Add(item));
                    unavailableList.ForEach(item => tempList.Add(item));
                    break;
            }

            // The offline items go after every online item, so the offline block always ends the
            // collection.
            foreach (var item in tempList)
            {
                vm.DeviceInfos.Add(item);
            }

            for (int i = 0; i < interfaces.VisibleRowCount; i++)
            {
                var rhandle = interfaces.GetRowHandleByVisibleIndex(i);
                // Groups that were expanded before are expanded again by row handle. This depends
                // on each group keeping the handle it had before the rebuild.
                if (interfaces.IsGroupRowHandle(rhandle) && expandedGroups[rhandle])
                {
                    interfaces.ExpandGroupRow(rhandle);
                }
            }
            // Marking the click handled keeps the grid from applying its own column sort on top of
            // the reordered collection.
            e.Handled = true;
        }

        private void interfaces_CustomGroupDisplayText(object sender, CustomGroupDisplayTextEventArgs e)
        {
            // Only the availability column gets custom group text. Other columns keep the grid's
            // default text.
            if (e.Column.Name != "colAvailable")
                return;

            // The group value is read as a bool: true shows the translated Online, and false shows
            // Offline.
            bool value = Convert.ToBoolean(e.Value);

            if (value)
            {
                e.DisplayText = LanguageSupport.GetTranslation("Online");
            }
            else
            {
                e.DisplayText = LanguageSupport.GetTranslation("Offline");
            }

            e.Handled = true;
        }

        private void interfaces_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.Name != "colAvailable")
                return;

            // Comparer.Default orders false before true. Negating the result therefore reverses
            // it, so true (the Online group) sorts first.
            e.Handled = true;

            // Descending: with bool values true, the online group, comes ahead.
            e.Result = -Comparer.Default.Compare(e.Value1, e.Value2);
        }

        /// <summary>
        /// PostEditor commits the editor's value as it changes, instead of waiting for the cell to
        /// lose focus.
        /// </summary>
        private void TableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            (sender as TableView).PostEditor();
        }
    }
}
