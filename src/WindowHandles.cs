/*
 * Builds lists of window handles by calling the user32 enumeration functions with a callback that
 * appends each handle it receives and returns true so enumeration runs to the end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Magjector {
	/// <summary>
	/// トップレベル ウィンドウのハンドル一覧 (前面から順に)
	/// </summary>
	public class TopLevelWindowHandles : List<IntPtr> {
		/// <summary>
		/// EnumWindows で列挙して一覧を作る
		/// </summary>
		public TopLevelWindowHandles() {
			EnumWindowsProc proc = (hWnd, lParam) => { this.Add(hWnd); return true; };
			EnumWindows(proc, IntPtr.Zero);
			// Keeps the delegate reachable until the native call has returned, so the marshalled
			// callback stays valid while it is running.
			GC.KeepAlive(proc);
		}

		/// <summary>
		/// Declared once and reused by ChildWindowHandles.
		/// </summary>
		internal delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);
	}

	/// <summary>
	/// ウィンドウの子孫ウィンドウのハンドル一覧
	/// </summary>
	public class ChildWindowHandles : List<IntPtr> {
		/// <summary>
		/// EnumChildWindows で列挙して一覧を作る
		/// </summary>
		/// <param name="hWndParent">親ウィンドウのハンドル</param>
		public ChildWindowHandles(IntPtr hWndParent) {
			TopLevelWindowHandles.EnumWindowsProc proc = (hWnd, lParam) => { this.Add(hWnd); return true; };
			// EnumChildWindows also reaches the children of child windows, so the list holds all
			// descendants.
			EnumChildWindows(hWndParent, proc, IntPtr.Zero);
			GC.KeepAlive(proc);
		}

		[DllImport("user32.dll")]
		private static extern bool EnumChildWindows(IntPtr hWndParent, TopLevelWindowHandles.EnumWindowsProc lpEnumFunc, IntPtr lParam);
	}
}
