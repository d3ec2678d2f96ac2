// Stand-in for Unity's UnityEngine.Input, KeyCode and Screen: a plain implementation so the game runs without the engine.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    // A key pressed through Engine.PressKey is down for one frame and up the next.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.KeysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.KeysUp.Contains(key);
        public static bool anyKey => Engine.KeysDown.Count > 0;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }
}
