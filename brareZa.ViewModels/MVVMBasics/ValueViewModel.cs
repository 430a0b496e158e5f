/*
 * Holds one comparable value together with an original to compare against. Changing Value sets
 * HasChanges by comparing with the original. Saving makes the current value the new original, and
 * undoing puts the original back.
 */
using System;
using System.Collections.Generic;

namespace brareZa.ViewModels.MVVMBasics
{
    public class ValueViewModel<T> : UndoAndSaveViewModel where T : IComparable
    {
        private T _originalValue;
        private T _value;

        public T Value
        {
            get
            {
                return _value;
            }

            set
            {
                // The default comparer takes null as well, as lower than any other value.
                if (Comparer<T>.Default.Compare(value, _value) == 0)
                {
                    return;
                }
                _value = value;
                RaisePropertyChanged("Value");
                // HasChanges follows the original, e.g. original 5 then 7 sets it true, and back
                // to 5 clears it.
                HasChanges = (Comparer<T>.Default.Compare(_originalValue, _value)!=0);
            }
        }

        #region overrides of UndoAndSaveViewModel
        /// <summary>
        /// save the changes
        /// </summary>
        protected override void saveChanges()
        {
            _originalValue = _value;
        }

        /// <summary>
        /// undo the changes
        /// </summary>
        protected override void undoChanges()
        {
            init();
        }
        #endregion

        protected override void initData()
        {
            Value = _originalValue;
        }


        public ValueViewModel(T value)
        {
            _originalValue = value;
            // init sets Value to the original and clears the change flags.
            init();
        }
    }
}
