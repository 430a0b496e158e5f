/*
 * Lets a PasswordBox's password take part in data binding through an attached Password property,
 * because the box's own Password cannot be bound. Setting Attach to true subscribes to
 * PasswordChanged, which copies typed text into the attached property. A value set on the attached
 * property is written into the box. The private IsUpdating flag marks the copy coming from the
 * box, so the change callback does not write the same text back.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConnectionAssistant.Helpers
{
    public static class PasswordHelper
    {
        /// <summary>
        /// Defaults to an empty string. The callback runs only when the value actually changes, so
        /// setting the same text again does nothing.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password",typeof(string), typeof(PasswordHelper),new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        /// <summary>
        /// The box is subscribed only once Attach becomes true; the callback follows each change of
        /// the flag.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordHelper), new PropertyMetadata(false, Attach));

        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordHelper));


        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string) dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool) dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        /// <summary>
        /// The handler is detached while the box's Password is assigned, so that assignment does
        /// not raise PasswordChanged back into this property.
        /// </summary>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            passwordBox.PasswordChanged -= PasswordChanged;

            // Skipped when the change came from the box itself, which already holds this text.
            if (!GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordbox = sender as PasswordBox;

            if (passwordbox == null)
            {
                return;
            }

            // Going from true to false removes the handler, and going to true adds it.
            if ((bool)e.OldValue)
            {
                passwordbox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordbox.PasswordChanged += PasswordChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox password = (PasswordBox)sender;
            // The flag is raised around SetPassword because SetPassword calls
            // OnPasswordPropertyChanged synchronously, and the flag makes that callback leave the
            // box untouched.
            SetIsUpdating(password, true);
            SetPassword(password,password.Password);
            SetIsUpdating(password,false);
        }


    }
}
