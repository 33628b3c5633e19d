/*
 * Adapts delegates to WPF's ICommand so controls can run page methods. Each class holds a required
 * execute action and an optional predicate; without a predicate, CanExecute returns true.
 * CanExecuteChanged forwards subscriptions to CommandManager.RequerySuggested, so WPF re-evaluates
 * CanExecute on its own triggers rather than when the command raises an event.
 */
using System;
using System.Windows.Input;

namespace LicenseTool
{
    class RelayCommand : ICommand
    {
        readonly Action<object> m_execute;
        readonly Predicate<object> m_canExecute;

        #region Constructors

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A null action is rejected at construction, so Execute never has to check for it.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            m_execute = execute;
            m_canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // A missing predicate means the command can always run.
            return m_canExecute == null || m_canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            m_execute(parameter);
        }

        #endregion // ICommand Members
    }

    /// <summary>
    /// The typed version casts the parameter with as, so a parameter of another type reaches both
    /// delegates as null instead of throwing.
    /// </summary>
    class RelayCommand<T> : ICommand where T: class
    {
        readonly Action<T> m_execute;
        readonly Predicate<T> m_canExecute;

        #region Constructors

        public RelayCommand(Action<T> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            m_execute = execute;
            m_canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute(parameter as T);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            m_execute(parameter as T);
        }

        #endregion // ICommand Members
    }
}
