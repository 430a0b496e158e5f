/*
 * Property-change event data that also carries the changed item's index; NotifiableCollection
 * fills it from IndexOf of the sender.
 */
using System;
using System.ComponentModel;

namespace brareZa.ViewModels.MVVMBasics
{
    public class NotifyCollectionChangeEventArgs : PropertyChangedEventArgs
    {
        public int Index
        {
            get;
            set;
        }
        public NotifyCollectionChangeEventArgs(int index, string propertyName) : base(propertyName)
        {
            Index = index;
        }
    }
}
