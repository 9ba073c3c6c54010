using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Elvezo.Platform.Windows;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Represents the System Keyboard.
	/// </summary>
	public sealed class Keyboard
	{
		private const uint InputTypeKeyboard = 1;
		private const uint KeyEventKeyUp = 2;

		private Keyboard() { }

		/// <summary>
		/// Gets keyboard repeat speed setting.
		/// </summary>
		public static int Speed
		{
			get
			{
				int retval = 0;
				// The raw SystemParametersInfo value is returned without being converted to a
				// rate. It stays 0 if the call fails.
				WindowsAPI.SystemParametersInfo(SystemParametersInfo.KeyboardSpeed, 0, ref retval, 0);
				return retval;
			}
		}

		/// <summary>
		/// Gets keyboard repeat-delay (before keys start repeating) setting.
		/// </summary>
		public static int Delay
		{
			get
			{
				int retval = 0;
				WindowsAPI.SystemParametersInfo(SystemParametersInfo.KeyboardDelay, 0, ref retval, 0);
				return retval;
			}
		}

		/// <summary>
		/// Gets whether or not the specified key is pressed.
		/// </summary>
		public static bool Pressed(Keys key)
		{
			// The high bit of GetKeyState is set while the key is down. For toggle keys this
			// reports the key being held, not whether the lock is on.
			ushort result = WindowsAPI.GetKeyState((int)key);
			return (result & 0x8000) != 0;
		}

		/// <summary>
		/// Gets whether or not the Shift key is pressed.
		/// </summary>
		public static bool Shift
		{ get { return Pressed(Keys.ShiftKey); } }

		/// <summary>
		/// Gets whether or not the Control key is pressed.
		/// </summary>
		public static bool Control
		{ get { return Pressed(Keys.ControlKey); } }

		/// <summary>
		/// Gets whether or not the Alt key is pressed.
		/// </summary>
		public static bool Alt
		{ get { return Pressed(Keys.Menu); } }

		/// <summary>
		/// Gets whether or not the NumLock key is pressed.
		/// </summary>
		public static bool NumLock
		{ get { return Pressed(Keys.NumLock); } }

		/// <summary>
		/// Gets whether or not the CapsLock key is pressed.
		/// </summary>
		public static bool CapsLock
		{ get { return Pressed(Keys.Capital); } }

		/// <summary>
		/// Gets whether or not the ScrollLock key is pressed.
		/// </summary>
		public static bool ScrollLock
		{ get { return Pressed(Keys.Scroll); } }

		/// <summary>
		/// Gets a combination of modifer keys being pressed (Shift, Control, Alt)
		/// </summary>
		public static Keys Modifiers
		{
			get
			{
				Keys result = Keys.None;
				// The left/right-neutral key codes are tested here, while the result uses the
				// modifier flags combined with key codes.
				if (Shift) result |= Keys.Shift;
				if (Control) result |= Keys.Control;
				if (Alt) result |= Keys.Alt;
				return result;
			}
		}

		/// <summary>
		/// Represents the Keyboard Layout of Windows.
		/// </summary>
		public class Layout
		{
			IntPtr _handle;

			private Layout(IntPtr handle)
			{
				_handle = handle;
			}

			/// <summary>
			/// Gets the System Default Keyboard Layout.
			/// </summary>
			public static Layout SystemDefault
			{
				get
				{
					IntPtr handle = IntPtr.Zero;
					// If the call fails, the handle stays IntPtr.Zero.
					WindowsAPI.SystemParametersInfo(SystemParametersInfo.KeyboardLayout, 0, ref handle, 0);
					return new Layout(handle);
				}
			}


			/// <summary>
			/// Gets whether or not this is the 
			/// currently active Keyboard Layout
			/// </summary>
			public bool Active
			{
				// GetKeyboardLayout(0) reads the layout of the calling thread, so Active and
				// FromActive refer to this thread only.
				get { return _handle == WindowsAPI.GetKeyboardLayout(0); }
			}

			/// <summary>
			/// Activates this layout.
			/// </summary>
			public void Activate()
			{
				WindowsAPI.ActivateKeyboardLayout(_handle, 0);
			}


			/// <summary>
			/// Gets the currently Active Layout
			/// </summary>
			public static Layout FromActive()
			{
				return new Layout(WindowsAPI.GetKeyboardLayout(0));
			}
		}


		/// <summary>
		/// Gets or sets the Currently Active Layout of Windows.
		/// </summary>
		public static Layout ActiveLayout
		{
			get { return Layout.FromActive(); }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				value.Activate();
			}
		}


		/// <summary>
		/// Sends a Virtual Key to the current input
		/// </summary>
		public static void Send(Keys key)
		{
			KeyboardInput input = new KeyboardInput();
			input.Type = (IntPtr)InputTypeKeyboard;
			// The key is pressed and released. Any modifier bits in the Keys value are cut off by
			// the ushort cast.
			input.VirtualKey = (ushort)key;
			KeyboardInput release = input;
			release.Flags = KeyEventKeyUp;
			WindowsAPI.SendInput(2, new[] { input, release }, Marshal.SizeOf(input));
		}
	}
}
