// Stand-in for UnityEngine: TouchScreenKeyboard, the on-screen keyboard. Open shows one; the host types
// into the last one opened (EngineHost.SetKeyboardText).
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default, ASCIICapable, EmailAddress }

    public sealed class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard last;
        public string text { get; internal set; }
        public bool done { get; internal set; }
        public bool active { get; internal set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false)
            => last = new TouchScreenKeyboard { text = text ?? "", active = true };
    }
}
