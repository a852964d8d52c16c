/*
 * Restricts a TextBox to digits and backspace; call it from the KeyPress handler.
 */
using System.Windows.Forms;

internal class myClass_TextBox_Control
{
    public myClass_TextBox_Control()
    {
    }

    public void Numeric_Only_Input(TextBox textBox, KeyPressEventArgs e)
    {
        // Turning off the IME and shortcuts blocks non-digit input that does not arrive through
        // KeyPress, such as pasting.
        textBox.ImeMode = ImeMode.Disable;
        textBox.ShortcutsEnabled = false;
        if (e.KeyChar == '\b')
        {
            return;
        }
        if (e.KeyChar < '0' || '9' < e.KeyChar)
        {
            // Marking the key as handled stops the character from being inserted.
            e.Handled = true;
        }
    }
}
