namespace ax
{
    public class AppState
    {
        /// <summary>
        /// Held as object. Main sets it to the main form before the message loop starts.
        /// </summary>
        public static object MainWindow;
    }
}
