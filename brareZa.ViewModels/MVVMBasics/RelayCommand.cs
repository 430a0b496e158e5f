using System;
using System.Windows.Input;

namespace brareZa.ViewModels.MVVMBasics
{
    /// <summary>
    /// Simplified implementation of a MVVM command
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="execute">the action to be executs if this command is fired</param>
        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        /// <summary>
        /// creates a new instance of this class
        /// </summary>
        /// <param name="execute">the action to be execites if this command is fired</param>
        /// <param name="canExecute">the action which enables and disables the command</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Only execute is required; with no predicate the command can always run.
            if (execute == null) throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// defines wether this command can execute or not
        /// </summary>
        /// <param name="parameter">data for the command</param>
        public bool CanExecute(object parameter)
        {
            return (_canExecute == null) ? true : _canExecute(parameter);
        }
        
        public bool CanBeExecuted
        {
            get
            {
                return CanExecute(null);
            }
        }


        /// <summary>
        /// This event is undedned because the it uses the event of the WPF command manager
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Relies on the WPF CommandManager to query CanExecute again, so no change is raised
            // by hand.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// executest this command
        /// </summary>
        /// <param name="parameter">data for the command</param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
