using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace brareZa.ViewModels.MVVMBasics
{
    /// <summary>
    /// an ObservableCollection which notices also changes to its elements
    /// </summary>
    /// <typeparam name="T">type of the elements</typeparam>
    public class NotifiableCollection<T>: ObservableCollection<T> where T: class, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when an element of the list changes
        /// </summary>
        public event EventHandler<NotifyCollectionChangeEventArgs> ItemChanged;
        private string _propName = null;



        
        /// <summary>
        /// overridden to handle events of the NotifiableObject
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in Items)
            {
                item.PropertyChanged -= ItemPropertyChanged;
            }
            base.ClearItems();
        }
        
        /// <summary>
        /// overridden to handle events of the NotifiableObject
        /// </summary>
        /// <param name="index">target position</param>
        /// <param name="item">new item</param>
        protected override void SetItem(int index, T item)
        {
             // The old item is unhooked before it is replaced, so it no longer reports changes.
             Items[index].PropertyChanged -= ItemPropertyChanged;
             base.SetItem(index, item);
             Items[index].PropertyChanged += ItemPropertyChanged;
        }
        
        /// <summary>
        /// overridden to handle events of the NotifiableObject
        /// </summary>
        /// <param name="index">index of the item to be removed</param>
        protected override void RemoveItem(int index)
        {
            Items[index].PropertyChanged -= ItemPropertyChanged;
            base.RemoveItem(index);
        }

        /// <summary>
        /// overridden to handle events of the NotifiableObject
        /// </summary>
        /// <param name="index">target position</param>
        /// <param name="item">new item</param>
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.PropertyChanged += ItemPropertyChanged;
        }

        private  void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            T senderAsT = sender as T;

            // IndexOf finds the first matching element, so duplicates always report the index of
            // the first one.
            this.OnItemChanged(this.IndexOf(senderAsT), e.PropertyName);
        }
        /// <summary>
        /// fires all events which are necessary because of the item change
        /// </summary>
        /// <param name="index">index of the changed Item</param>
        /// <param name="propertyName">name of the changed property of the changed item</param>
        private void OnItemChanged(int index, string propertyName)
        {
            if (ItemChanged != null)
            {
                this.ItemChanged(this, new NotifyCollectionChangeEventArgs(index, propertyName));
            }
            
            // When the named property changes on an item, a Reset is raised so that views re-sort
            // and re-filter.
            if (_propName != null && _propName == propertyName)
            {
                this.OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
        }

        public void SetFireCollectionChangedOn(string propName)
        {
            _propName = propName;
        }
    }
}
