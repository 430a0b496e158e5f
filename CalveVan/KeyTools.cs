namespace CalveVan
{
    using System;
    using System.Windows.Forms;

    public static class KeyTools
    {
        #region all

        /// <summary>
        /// Test for keypress of digit and movement keys. For digit keys take care that Insert and Delete is possible.
        /// </summary>
        /// <param name="e"> parameter of event handling function <c>textBox_KeyDown</c> </param>
        /// <returns> indicates if the keypress event should be ignored (<c>true</c>) or further processing is wanted (<c>false</c>)
        /// </returns>
        public static bool KeyIsDigitOrMovement(KeyEventArgs e)
        {
            // Starts as true so that a key which is neither movement nor digit falls through to
            // the digit test below; movement keys keep this value.
            bool ignore = true;

            if (!KeyIsMovement(e))               // Test all characters that are not movement keys
            {
                // Despite the variable name, the result is true for a digit and false for any
                // other non-movement key, so callers receive "accepted" rather than "ignore".
                ignore = KeyIsDigit(e);          // Test if digit is pressed, else (letter typed) ignore the event
            }

            return (ignore);                   // indicate if the keypress event should be processed further on
        }

        /// <summary>
        /// Check for Movement keys of WindowsForms
        /// </summary>
        /// <param name="e"> parameter of event handling function <c>textBox_KeyDown</c> </param>
        /// <returns> indicates if the keypress was a movement key (<c>true</c>) or not (<c>false</c>)
        /// </returns>
        public static bool KeyIsMovement(KeyEventArgs e)
        {
            bool ignore = true;

            // Only the key code is checked, so Shift or Control with an arrow or Home/End is still
            // treated as a movement key.
            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Home:
                case Keys.End:
                case Keys.Left:
                case Keys.Right:
                // Backspace and Delete sit in this list so that editing keys pass every filter
                // that calls this method before its character test.
                case Keys.Delete:
                    {     // allow all movement keys - no processing of digit, since not supposed to happen
                        break;
                    }

                default:
                    {     // remaining keys need special considerations
                        ignore = false;
                        break;
                    }
            }

            return (ignore);                   // indicate if the keypress event should be processed further on
        }

        /// <summary>
        /// Function to test whether key is suitable for a controls Text property.
        /// </summary>
        /// <param name="e"> event input parameter </param>
        /// <returns> indicates if valid </returns>
        internal static bool KeyIsSaveCharacter(KeyEventArgs e)
        {
            // Accepts every key; callers therefore get no filtering from this check.
            return (true);
        }

        /// <summary>
        /// Function that test whether the key is suitable for a network name.
        /// Valid keys are Movement, digit, letter, '-' and ignore when modifier such as alt, control or shift is pressend.
        /// </summary>
        /// <param name="e"> event input parameter </param>
        /// <returns> indicates if valid </returns>
        internal static bool KeyIsSaveNetworkNameCharacter(KeyEventArgs e)
        {
            bool ok = true;            

            if (!KeyIsMovement(e))     // Test all characters that are not movement keys
            {
                // Letters and Keys.Subtract, the numeric pad minus, are taken with Shift but not
                // with Alt or Control, while OemMinus is the main-keyboard minus, taken only
                // without a modifier because Shift turns it into an underscore on many layouts.
                ok = KeyIsDigit(e) || KeyIsLetter(e) || (e.KeyCode == Keys.Subtract && !e.Alt && !e.Control) || (e.KeyCode == Keys.OemMinus && !AnyModifier(e));
            }

            return (ok);                      // indicate if the keypress event should be processed further on
        }

        /// <summary>
        /// auxiliary function to test modifier keys.
        /// </summary>
        /// <param name="e">event input parameter</param>
        /// <returns>indicates if alt, control or shift was pressed</returns>
        private static bool AnyModifier(KeyEventArgs e)
        {            
            return (e.Alt || e.Control || e.Shift);
        }

        /// <summary>
        /// auxiliary function to test for letter.
        /// </summary>
        /// <param name="e">event input parameter</param>
        /// <returns>indicates if letter was pressed</returns>
        private static bool KeyIsLetter(KeyEventArgs e)
        {            
            // Shift is allowed here so that upper-case letters pass; only Alt and Control
            // combinations are refused.
            return (Keys.A <= e.KeyCode && Keys.Z >= e.KeyCode && !e.Alt && !e.Control);
        }

        /// <summary>
        /// Test if key is suitable for Hex input, plus also Movement.
        /// </summary>
        /// <param name="e"> event input parameter </param>
        /// <returns> indicates if valid </returns>
        internal static bool KeyIsSaveWLANHexPINCharacter(KeyEventArgs e)
        {
            bool ok = true;
                        
            if (!KeyIsMovement(e))     // Test all characters that are not movement keys
            {                        
                ok = KeyIsHexDigit(e);
            }

            return (ok);                      // indicate if the keypress event should be processed further on
        }

        /// <summary>
        /// Function to test for digit.
        /// </summary>
        /// <param name="e">event input parameter</param>
        /// <returns>indicates if a digit was pressed or not</returns>
        public static bool KeyIsDigit(KeyEventArgs e)
        {
            // Shift is refused because on many layouts Shift with a top-row digit gives a symbol
            // instead of the digit.
            bool top = e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9 && !AnyModifier(e);     // digits 0,...,9 at top line of keyboard
            bool pad = e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9 && !AnyModifier(e);
            return (top || pad);
        }

        /// <summary>
        /// auxiliary function to test key.
        /// </summary>
        /// <param name="e"> event input parameter </param>
        /// <returns> indicates if hex value was pressed </returns>
        public static bool KeyIsHexDigit(KeyEventArgs e)
        {            
            // Unlike the digit test, no modifier is checked, so Ctrl+A or Alt+F also counts as a
            // hex key.
            bool hex = e.KeyCode >= Keys.A && e.KeyCode <= Keys.F;  // letters for hex digits 10 to 15
                        
            return (KeyIsDigit(e) || hex);
        }

        /// <summary>
        /// Function that checks if letter is suitable for network name.
        /// </summary>        
        /// <returns> indicates if valid </returns>
        internal static bool CharIsSaveNetworkNameCharacter(Char p)
        {            
            // Returns false only when p is outside a-z, A-Z and 0-9 and is neither '-' nor
            // character 8, the backspace that KeyPress delivers while editing.
            return ((('a' > p || 'z' < p) && ('A' > p || 'Z' < p) && ('0' > p || '9' < p)) && ('-' != p && 8 != p ) ?  false : true);
        }

        /// <summary>
        /// Function to check if current application culture is german based (de-DE or de-AT).
        /// </summary>        
        /// <returns> indicates if current application culture TwoLetterISOLanguageName is "de" </returns>
        public static bool IsGermanLanguageBased()
        {
            // Compares only the language part of the culture, so every German-speaking region
            // counts, for example de-CH as well as de-DE.
            return  Application.CurrentCulture.TwoLetterISOLanguageName.Equals("de");
        }

        /// <summary>
        /// Function to check if paste key (Ctrl-V) was pressed.
        /// </summary>        
        /// <returns> indicates if paste key is typed, be aware that the paste action itself is needed in the key press handler </returns>
        internal static bool IsPaste(KeyEventArgs e)
        {
            // Exactly Control with no Alt or Shift; Ctrl+Shift+V and AltGr combinations, which
            // report both Control and Alt, are not treated as paste.
            if ( e.Control && !(e.Alt || e.Shift ) )  // control key is pressed..
            {
                return (e.KeyCode.Equals(Keys.V));    // try to read content of clipboard and insert it, do not forget "e.Handled = true"
            }
            else
            {
                return (false);
            }
        }
        #endregion
    }
}
