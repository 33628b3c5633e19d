/*
 * Runs background tasks from UI elements with visible feedback. The element is disabled and a wait
 * cursor shown until the task ends. Afterwards either the success callback runs or the exception
 * message is sent to the shared UIFeedbackHandler as an error. Both RunAsync overloads are async
 * void, so callers are not blocked, and code after the await resumes on the calling thread's
 * synchronization context. RunWithCheckDriver chains these calls: it checks for the license
 * driver, offers installation when it is missing, and only then runs the given action.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace LicenseTool
{
    static class UIElementExtension
    {
        public static void RunAsync(this UIElement element, Func<Task> func, string successMessage, string details)
        {
            // The confirmation is shown only after the task completes without an exception.
            RunAsync(element, func, () => ShowConfirmation(element, successMessage, details));
        }

        public static void ShowConfirmation(this UIElement element, string successMessage, string details)
        {
            UIFeedbackHandler.Instance.SetConfirmation(successMessage, details);
        }

        public static void ShowError(this UIElement element, string errorMessage, string details)
        {
            UIFeedbackHandler.Instance.SetError(errorMessage, details);
        }

        public static async void RunAsync(this UIElement element, Func<Task> func, Action onSuccess)
        {
            // The cursor and enabled state are restored on both paths before any feedback is
            // shown.
            Mouse.OverrideCursor = Cursors.Wait;
            element.IsEnabled = false;
            try
            {
                await func();
            }
            catch (Exception e)
            {
                Mouse.OverrideCursor = null;
                element.IsEnabled = true;

                ShowError(element, e.Message, null);
                return;
            }
            Mouse.OverrideCursor = null;
            element.IsEnabled = true;

            // Errors from onSuccess are reported like task errors instead of being rethrown,
            // because an async void method has no caller that could observe them.
            try
            {
                onSuccess?.Invoke();
            }
            catch (Exception e)
            {
                ShowError(element, e.Message, null);
            }
        }

        public static async void RunAsync<T>(this UIElement element, Func<Task<T>> func, Action<T> onSuccess)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            element.IsEnabled = false;
            T result;
            try
            {
                // The result is only read after a successful await, so onSuccess never receives a
                // value from a failed task.
                result = await func();
            }
            catch (Exception e)
            {
                Mouse.OverrideCursor = null;
                element.IsEnabled = true;

                ShowError(element, e.Message, null);
                return;
            }
            Mouse.OverrideCursor = null;
            element.IsEnabled = true;
            try
            {
                onSuccess?.Invoke(result);
            }
            catch (Exception e)
            {
                ShowError(element, e.Message, null);
            }
        }

        public static void RunWithCheckDriver(this UIElement element, Action action)
        {
            UIFeedbackHandler.Instance.SetProgress("Checking license driver...");
            // The element is disabled only while each task is awaited. The dialog and the action
            // run after it has been re-enabled.
            element.RunAsync(LicenseTasks.CheckHaspDriver, (hasDriver) =>
            {
                if (!hasDriver)
                {
                    // The modal dialog is owned by the main window, and only an explicit true
                    // starts installation.
                    var result = new InstallDriverDialog { Owner = Application.Current.MainWindow}.ShowDialog();
                    if (result == true)
                    {
                        UIFeedbackHandler.Instance.SetProgress("Installing license driver...");
                        // After a successful install, the original action runs as the success
                        // callback. A failed install shows its error and skips the action.
                        element.RunAsync(LicenseTasks.RunInstallDriver, action);
                    }
                    else
                    {
                        UIFeedbackHandler.Instance.SetError("License driver must be installed.", null);
                    }
                }
                else
                {
                    action?.Invoke();
                }
            });
        }
    }
}
