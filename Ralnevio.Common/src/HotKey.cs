using System.Text;
using System.Windows.Input;

namespace Ralnevio.Common
{
    /// <summary>
    /// Represents a HotKey that is set in the application. Usually this is an object used for the commands
    /// </summary>
    public sealed class HotKey
    {
        /// <summary>
        /// Create a new global HotKey
        /// </summary>
        /// <param name="modifiers">Modifier keys of the combination</param>
        /// <param name="key">Key of the combination</param>
        public HotKey(ModifierKeys modifiers, Key key)
        {
            Key = key;
            Modifiers = modifiers;
        }

        /// <summary>
        /// Create a new global hot key that does not have modifiers to it
        /// </summary>
        /// <param name="key">Key of the combination</param>
        public HotKey(Key key) : this(ModifierKeys.None, key) { }

        /// <summary>
        /// Checks if this hotkey has been pressed
        /// </summary>
        public bool IsPressed
        {
            get
            {
                // Starts as pressed and is cleared by any failed check, so every test below runs
                // and none can set it back to true.
                bool pressed = true;
                // Only required modifiers are tested; extra held modifiers are ignored, so
                // Ctrl+Shift+S still counts as pressed for a Ctrl+S hotkey.
                if(Modifiers != ModifierKeys.None)
                {
                    if (Modifiers.HasFlag(ModifierKeys.Alt) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                        pressed = false;

                    if (Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                        pressed = false;

                    if (Modifiers.HasFlag(ModifierKeys.Shift) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                        pressed = false;

                    if (Modifiers.HasFlag(ModifierKeys.Windows) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Windows))
                        pressed = false;
                }

                // The main key is always required, even when modifiers are None.
                if (!Keyboard.IsKeyDown(this.Key))
                    pressed = false;

                return pressed;
            }
        }

        /// <summary>
        /// Gets or set the key used for the command to execute
        /// </summary>
        public Key Key { get; set; }

        /// <summary>
        /// Gets or sets the modifiers used in the key combination
        /// </summary>
        public ModifierKeys Modifiers { get; set; }

        /// <summary>
        /// Creates a string for the HotKey
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Modifiers print in a fixed order, Alt, Ctrl, Shift, Win, whatever the flag order,
            // e.g. Control|Alt with Key.S gives "Alt+Ctrl+S".
            if (Modifiers != ModifierKeys.None)
            {
                if (Modifiers.HasFlag(ModifierKeys.Alt))
                    sb.Append("Alt+");

                if (Modifiers.HasFlag(ModifierKeys.Control))
                    sb.Append("Ctrl+");

                if (Modifiers.HasFlag(ModifierKeys.Shift))
                    sb.Append("Shift+");

                if (Modifiers.HasFlag(ModifierKeys.Windows))
                    sb.Append("Win+");
            }

            // The key prints as the enum name, e.g. Key.D1 prints "D1", not "1".
            sb.Append(Key);

            return sb.ToString();
        }
    }
}
