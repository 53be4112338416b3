namespace CS.Codes.Game
{
    /// <summary>
    /// The game's own error log, written through the engine's log.
    /// </summary>
    public class Debug
    {
        static Debug _inst;

        public static Debug GetInstance()
        {
            if (_inst == null)
            {
                _inst = new Debug();
            }
            return _inst;
        }

        public static void Error(string msg)
        {
            UnityEngine.Debug.LogError(msg);
        }
    }
}
