namespace ax
{
    public class AppState
    {
        public static object px;      // the main window
    }
}
