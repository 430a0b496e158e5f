using System.Collections.Generic;
using System.Collections.ObjectModel;
using brareZa.ViewModels.MVVMBasics;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The undo and save tracking of the brareZa MVVM base.
    /// </summary>
    public class BrareZaViewModelsTests
    {
        /// <summary>
        /// A view model whose values are the items of a collection it registers.
        /// </summary>
        sealed class Values : UndoAndSaveViewModel
        {
            internal readonly ObservableCollection<ValueViewModel<string>> Items = new ObservableCollection<ValueViewModel<string>>();

            internal Values()
            {
                RegisterCollectionForChanges(Items);
            }

            protected override void saveChanges() { }
            protected override void undoChanges() { }
            protected override void initData() { }
        }

        [Fact]
        public void ChangesOfTheValuesACollectionHoldsAreTrackedAndSaved()
        {
            ValueViewModel<string> name = new ValueViewModel<string>(null);
            Values parent = new Values();
            List<string> raised = new List<string>();
            parent.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            parent.Items.Add(name);
            parent.SaveChanges();
            Assert.False(parent.HasChanges);

            name.Value = "ECU";
            Assert.True(name.HasChanges);
            Assert.True(parent.HasChanges);
            raised.Clear();
            parent.SaveChanges();
            Assert.False(parent.HasChanges);
            Assert.Equal(new[] { "HasChanges" }, raised);

            // a value no longer held changes the parent no more
            parent.Items.Remove(name);
            parent.SaveChanges();
            name.SaveChanges();
            name.Value = "Gateway";
            Assert.False(parent.HasChanges);
            name.Value = null;
            Assert.Null(name.Value);
        }
    }
}
